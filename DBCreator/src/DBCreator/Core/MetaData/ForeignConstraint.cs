using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 外键约束：引用的主键列及级联选项。
    /// </summary>
    public class ForeignConstraint
    {
        public ForeignConstraint(Column pkColumn)
        {
            Assert.IsNotNull(pkColumn);
            PKColumn = pkColumn;
        }

        public Column PKColumn { get; private set; }

        public Table PKTable { get { return PKColumn.Table; } }

        public string PKTableName { get { return PKTable.Name; } }

        /// <summary>
        /// The constraint's name on the server, needed to drop it.
        /// </summary>
        public string ConstraintName { get; set; }

        public bool NeedDeleteCascade { get; set; }

        public bool NeedUpdateCascade { get; set; }
    }
}
