using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 列修改记录
    /// </summary>
    public class ColumnChangeRecord
    {
        public ColumnChangeRecord(string tableName, string name, ChangeType changeType)
        {
            // Empty table or column names are rejected when the record is made.
            Assert.IsNotEmpty(tableName);
            Assert.IsNotEmpty(name);
            TableName = tableName;
            Name = name;
            ChangeType = changeType;
        }

        public string TableName { get; private set; }

        public string Name { get; private set; }

        public ChangeType ChangeType { get; private set; }

        public bool IsDbTypeChanged { get; private set; }

        public bool IsRequiredChanged { get; private set; }

        /// <summary>
        /// The primary-key flag or the alias changed.
        /// </summary>
        public bool OtherThingChanged { get; private set; }

        public bool ForeignRelationChanged { get { return ForeignRelationChangeType.HasValue; } }

        /// <summary>
        /// Added or Removed when the column gained or lost its foreign key, Modified when the key
        /// references another table; null when the relation is unchanged.
        /// </summary>
        public ChangeType? ForeignRelationChangeType { get; private set; }

        /// <summary>
        /// 比较两个列之间的差异；相同时返回 null。
        /// </summary>
        public static ColumnChangeRecord Distinguish(Column newColumn, Column oldColumn)
        {
            Assert.IsNotNull(newColumn, oldColumn);
            // Equal columns give null, so a record exists only for a column that differs.
            if (newColumn.Equals(oldColumn)) return null;

            var record = new ColumnChangeRecord(newColumn.Table.Name, newColumn.Name, ChangeType.Modified);
            record.IsDbTypeChanged = newColumn.DataType != oldColumn.DataType;
            record.IsRequiredChanged = newColumn.IsRequired != oldColumn.IsRequired;
            // Aliases are compared ignoring case, so a change only in letter case does not count.
            record.OtherThingChanged = newColumn.IsPrimaryKey != oldColumn.IsPrimaryKey || !newColumn.Alias.EqualsIgnoreCase(oldColumn.Alias);
            if (newColumn.IsForeignKey && !oldColumn.IsForeignKey)
                record.ForeignRelationChangeType = ChangeType.Added;
            else if (!newColumn.IsForeignKey && oldColumn.IsForeignKey)
                record.ForeignRelationChangeType = ChangeType.Removed;
            else if (newColumn.IsForeignKey && newColumn.ForeignConstraint.PKTableName != oldColumn.ForeignConstraint.PKTableName)
                record.ForeignRelationChangeType = ChangeType.Modified;
            return record;
        }
    }
}
