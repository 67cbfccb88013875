/*
 * Describes one table column: its data type, physical name, owning table, an optional display
 * alias, and required, primary-key and foreign-key flags. The IsRequired and IsPrimaryKey setters
 * keep each other in step, so that every primary key is also required. Equals compares columns by
 * their structure rather than by reference, and GetHashCode uses only the name, so columns can
 * serve as keys in hashed collections.
 */
using System;
using System.Data;
using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 表结构之列结构对象。
    /// </summary>
    public class Column
    {
        /// <summary>
        /// 初始化 <see cref="Column"/> 类型的新实例,指定列的信息。
        /// </summary>
        /// <param name="dataType">列的数据类型。</param>
        /// <param name="name">列的物理名称。</param>
        /// <param name="table"><see cref="Table"/> 对象，指示列所属的目标表。</param>
        public Column(DbType dataType, string name, Table table)
        {
            // Both checks run before any property is set, so a rejected argument leaves no partly
            // built column.
            Assert.IsNotNull(dataType, table);
            Assert.IsNotEmpty(name);

            this.DataType = dataType;
            this.Name = name;
            this.Table = table;
        }

        #region 属性

        /// <summary>
        /// 获取列的数据类型。
        /// </summary>
        public DbType DataType { get; private set; }

        /// <summary>
        /// 获取列的物理名称。
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// 获取当前列所属的表对象。
        /// </summary>
        public Table Table { get; private set; }

        private String _alias;
        /// <summary>
        /// 获取或设置列的逻辑名称。默认为物理名。
        /// </summary>
        public String Alias
        {
            get
            {
                // A null or empty alias falls back to Name. Setting Alias to "" therefore restores
                // the default, and Alias never returns empty unless Name is empty.
                if (String.IsNullOrEmpty(_alias))
                { return this.Name; }
                return _alias;
            }
            set { _alias = value; }
        }

        private bool _isRequired;
        /// <summary>
        /// 获取或设置一个值，该值指示该列是否必填。
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
            set
            {
                _isRequired = value;
                // Clearing the flag also drops primary-key status, which keeps the rule that a key
                // column is required. The chain ends because setting IsPrimaryKey to false calls
                // nothing back.
                if (!value) { this.IsPrimaryKey = false; }
            }
        }

        private bool _isPrimaryKey;
        /// <summary>
        /// 获取或设置一个值，该值指示该列是否是一个主键。请注意，主键列一定是必填列。
        /// </summary>
        public bool IsPrimaryKey
        {
            get { return _isPrimaryKey; }
            set
            {
                _isPrimaryKey = value;
                // Only true propagates. Setting IsPrimaryKey to false leaves IsRequired as it was.
                if (value) { this.IsRequired = true; }
            }
        }

        /// <summary>
        /// 获取一个值，该值指示该列是否是一个外键。
        /// </summary>
        public bool IsForeignKey
        {
            get
            {
                return this.ForeignConstraint != null;
            }
        }

        private ForeignConstraint fc;
        /// <summary>
        /// 获取或设置当前列的外键约束对象。
        /// </summary>
        public ForeignConstraint ForeignConstraint
        {
            get { return fc; }
            set { fc = value; }
        }

        #endregion

        #region 对象成员重写

        /// <summary>
        /// 获取一个值，该值指示目标对象是否是与当前的表字段结构是否相同。
        /// </summary>
        /// <param name="obj">用于比较的对象。</param>
        public override bool Equals(object obj)
        {
            if (this == obj) { return true; }
            Column column = obj as Column;
            // A non-Column object falls to the base reference check. The same-reference case was
            // already handled above, so this returns false.
            if (column == null) { return base.Equals(obj); }

            // Names and aliases are compared ignoring case. A column with no alias and one whose
            // alias equals its name compare as equal here.
            if (this.EqualsIgnoreCase(this.Table.Name, column.Table.Name)
                && this.DataType == column.DataType
                && this.EqualsIgnoreCase(this.Name, column.Name)
                && this.EqualsIgnoreCase(this.Alias, column.Alias)
                && this.IsRequired == column.IsRequired
                && this.IsForeignKey == column.IsForeignKey
                && this.IsPrimaryKey == column.IsPrimaryKey)
            {
                if (this.IsForeignKey)
                {
                    // For two foreign keys, only the referenced table name is compared, and that
                    // comparison uses Equals without ignoring case.
                    if (!this.ForeignConstraint.PKTableName.Equals(column.ForeignConstraint.PKTableName))
                    { return false; }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取哈希码。
        /// </summary>
        public override int GetHashCode()
        {
            // Only Name feeds the hash, ignoring case, so columns that Equals treats as equal
            // always hash alike.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Name ?? string.Empty);
        }

        /// <summary>
        /// 获取当前字段的字符表示形式。
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        private bool EqualsIgnoreCase(string a, string b)
        {
            return string.Compare(a, b, true) == 0;
        }
    }

}
