/*
 * Records how one table differs between a newer and an older schema, as a list of column change
 * records plus an overall change type. Distinguish builds the record in three steps. It first
 * lists columns found only in the old table as removed, then columns found only in the new table
 * as added, then column-level differences from ColumnChangeRecord.Distinguish. The ChangeType
 * getter recomputes from the column list, so a record holding column changes always reports
 * Modified.
 */
using System.Collections.Generic;
using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 表修改记录
    /// </summary>
    public class TableChangeRecord
    {
        /// <summary>
        /// Stored type that the getter may overwrite, so read it through ChangeType.
        /// </summary>
        private ChangeType _changeType;

        #region construct
        /// <summary>
        /// 表修改记录
        /// </summary>
        /// <param name="name">表名</param>
        public TableChangeRecord(string name)
        {
            Assert.IsNotEmpty(name);

            ColumnsChanged = new List<ColumnChangeRecord>();
            // A new record starts as Added until column changes or an explicit set say otherwise.
            _changeType = ChangeType.Added;
            Name = name;
        }
        #endregion

        #region properties
        /// <summary>
        /// 修改了的列
        /// </summary>
        public IList<ColumnChangeRecord> ColumnsChanged { get; private set; }
        /// <summary>
        /// 更改类型
        /// </summary>
        public ChangeType ChangeType
        {
            get
            {
                int count = this.ColumnsChanged.Count;
                // A stored Modified with no column changes left falls back to Added. Other stored
                // values, such as Removed, are returned unchanged when the list is empty.
                if (count == 0 && _changeType == ChangeType.Modified)
                {
                    _changeType = ChangeType.Added;
                }
                if (count > 0)
                {
                    _changeType = ChangeType.Modified;
                }
                return _changeType;
            }
            set
            {
                // Setting any type other than Modified empties the column list, since otherwise
                // the getter would report Modified again on the next read.
                if (value != ChangeType.Modified)
                {
                    ColumnsChanged.Clear();
                }
                _changeType = value;
            }
        }
        public string Name { get; private set; }
        #endregion


        public override string ToString()
        {
            return this.Name;
        }

        #region static methods
        /// <summary>
        /// 比较两个表之间的差异
        /// </summary>
        /// <param name="newTable">开发库表架构</param>
        /// <param name="oldTable">已发布库表架构</param>
        public static TableChangeRecord Distinguish(Table newTable, Table oldTable)
        {
            Assert.IsNotNull(newTable, oldTable);
            // Table names must match exactly with ==, while the column lookups below ignore case.
            Assert.IsTrue(newTable.Name == oldTable.Name);

            var result = new TableChangeRecord(newTable.Name);

            //找出删除的列
            foreach (var col in oldTable.Columns)
            {
                // Removed entries are listed before added and modified ones.
                if (newTable.FindColumnByName(col.Name) == null)
                {
                    result.ColumnsChanged.Add(
                        new ColumnChangeRecord(newTable.Name, col.Name, ChangeType.Removed)
                        );
                }
            }

            //找出新增与修改的列 差异点
            foreach (var col in newTable.Columns)
            {
                var oldCol = oldTable.FindColumnByName(col.Name);
                ColumnChangeRecord cr = null;
                if (oldCol == null)
                {
                    cr = new ColumnChangeRecord(newTable.Name, col.Name, ChangeType.Added);
                    result.ColumnsChanged.Add(cr);
                }
                else
                {
                    // A null result means the column is unchanged and adds nothing.
                    cr = ColumnChangeRecord.Distinguish(col, oldCol);
                    if (cr != null)
                    {
                        result.ColumnsChanged.Add(cr);
                    }
                }
            }
            if (result.ColumnsChanged.Count > 0)
            {
                // The collected list is replaced by an ImmutableList before the record is
                // returned.
                result.ColumnsChanged = new ImmutableList<ColumnChangeRecord>(result.ColumnsChanged);
                return result;
            }
            // Null means no column differs, so callers get no record for matching tables.
            return null;
        }
        #endregion
    }
}
