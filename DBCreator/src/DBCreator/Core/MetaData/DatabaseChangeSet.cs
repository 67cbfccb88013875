using System.Collections.Generic;
using System.Linq;
using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 数据库修改记录：新增、删除与修改的表。
    /// </summary>
    public class DatabaseChangeSet
    {
        private readonly List<TableChangeRecord> _records = new List<TableChangeRecord>();

        public IList<TableChangeRecord> Removed
        {
            // A new list on each read; changing it does not change the set.
            get { return _records.Where(r => r.ChangeType == ChangeType.Removed).ToList(); }
        }

        public TableChangeRecord FindRecordByTableName(string name)
        {
            return _records.FirstOrDefault(r => r.Name == name);
        }

        /// <summary>
        /// 比较两个数据库之间的差异
        /// </summary>
        /// <param name="newDb">开发库架构</param>
        /// <param name="oldDb">已发布库架构</param>
        public static DatabaseChangeSet Distinguish(DataBase newDb, DataBase oldDb)
        {
            Assert.IsNotNull(newDb, oldDb);
            var result = new DatabaseChangeSet();
            foreach (var table in newDb.Tables)
            {
                var oldTable = oldDb.FindTableByName(table.Name);
                // A table only in newDb gets the name-only record. An unchanged table gives null
                // and is left out.
                var record = oldTable == null ? new TableChangeRecord(table.Name) : TableChangeRecord.Distinguish(table, oldTable);
                if (record != null) result._records.Add(record);
            }
            // Tables are matched by name only, so a renamed table shows up as one removed and one
            // new record.
            foreach (var table in oldDb.Tables)
            {
                if (newDb.FindTableByName(table.Name) == null)
                    result._records.Add(new TableChangeRecord(table.Name) { ChangeType = ChangeType.Removed });
            }
            return result;
        }
    }
}
