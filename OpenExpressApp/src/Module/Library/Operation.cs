/*
 * Wraps a command as a business object whose identity is the Guid parsed from the command's Id,
 * whose name is the command's label, and whose equality compares only that Guid.
 */
using System;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Command;

namespace OpenExpressApp.Module.Library
{
    [Serializable]
    [LabelAttribute("功能")]
    [BusinessObjectAttribute("04180FB9-DA6C-4824-89DD-D9E61E4FF564")]
    public class Operation : Csla.GBusinessBase<Operation>
    {
        /// <summary>
        /// 创建操作实体
        /// </summary>
        /// <param name="cmd">命令。</param>
        public Operation(CommandBase cmd)
        {
            // The Id string must be in Guid format, or new Guid throws and the object is never
            // built.
            this.Id = new Guid(cmd.Id);
            this.Command = cmd;
        }

        #region 属性
        private CommandBase _cmd = null;
        public CommandBase Command
        {
            get { return _cmd; }
            set { _cmd = value; }
        }

        private Guid _id;
        /// <summary>
        /// 标识对象的ID。
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        [EntityProperty]
        [Label("名称")]
        public String Name
        {
            get
            {
                // The label is read through Command on each call, so assigning a new Command
                // changes the name, and a null Command makes this throw.
                return this.Command.Label;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 名称。
        /// </summary>
        /// <returns>返回名称。</returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region 比较与哈希
        public override bool Equals(object obj)
        {
            var other = obj as Operation;
            // Operations whose Ids match are equal even when their Command objects differ.
            return other != null && Id == other.Id;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
