/*
 * Turns the difference between a stored original schema and a new DataBase into an upgrade script,
 * instead of dropping and recreating every table as the base DbWriter does. The base Write flow
 * calls the two overrides. GenerateDropSQL emits drops only for tables the change set marks
 * Removed. GenerateTableSQL emits CREATE TABLE for Added tables and hands Modified tables to the
 * nested TableAlterSqlGenerator. The change set comes from DatabaseChangeSet.Distinguish and is
 * cached per new database instance, and the nested generator writes into the same SqlBuffer, so
 * its ALTER statements land in the one script that Write executes.
 */
using System;
using DBCreator.Core.MetaData;
using brimebex.Common;
using brimebex.Common.Data;
using System.Text;
using System.Linq;

namespace DBCreator.Core.SQL2005
{
    /// <summary>
    /// 升级数据库更新器。当数据库发生改变时，提供升级数据库的方法。
    /// </summary>
    public class DbUpdater : DbWriter
    {
        /// <summary>
        /// Schema the target database is taken to have now; every change is measured against it,
        /// and Modified tables look up their old definition here.
        /// </summary>
        private DataBase _orginalDb;
        /// <summary>
        /// Cache of the last Distinguish result and of the DataBase instance it was computed for;
        /// see GetChangeSet.
        /// </summary>
        private DatabaseChangeSet _changeSet;
        private DataBase _lastNewDatabase;
        private TableAlterSqlGenerator _alterGenerator;
        /// <summary>
        /// When false, which is the default, removed tables produce no DROP statements.
        /// </summary>
        private bool _enableDropingTable;
        /// <summary>
        /// Gates column drops in the alter generator; see AlterGenerator for when the value is
        /// read.
        /// </summary>
        private bool _enableDropingColumn;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="orginalDb">原始数据库</param>
        /// <param name="provider">数据库操作器。</param>
        public DbUpdater(DataBase orginalDb, IDBAccesser provider)
            : base(provider)
        {
            Assert.IsNotNull(orginalDb);
            _orginalDb = orginalDb;
        }

        /// <summary>
        /// 是否允许删除表。
        /// </summary>
        public bool EnableDropingTable
        {
            get { return _enableDropingTable; }
            set { _enableDropingTable = value; }
        }

        /// <summary>
        /// 是否允许删除列。
        /// </summary>
        public bool EnableDropingColumn
        {
            get { return _enableDropingColumn; }
            set { _enableDropingColumn = value; }
        }

        /// <summary>
        /// 原来的数据库。
        /// </summary>
        public DataBase OrignalDatabase
        {
            get
            {
                return _orginalDb;
            }
        }

        /// <summary>
        /// Lazily built generator that shares this writer's SqlBuffer, so every ALTER it emits goes
        /// into the same script that Write splits and runs.
        /// </summary>
        private TableAlterSqlGenerator AlterGenerator
        {
            get
            {
                if (_alterGenerator == null)
                {
                    _alterGenerator = new TableAlterSqlGenerator(SqlBuffer);
                    // The flag is copied only here, so changing EnableDropingColumn after the
                    // first modified table has been processed has no effect on this instance.
                    _alterGenerator.EnableDropingColumn = this.EnableDropingColumn;
                }
                return _alterGenerator;
            }
        }

        /// <summary>
        /// <see cref="DbWriter.GenerateDropSQL(DataBase)"/>
        /// </summary>
        /// <param name="database"></param>
        protected override void GenerateDropSQL(DataBase database)
        {
            if (EnableDropingTable)
            {
                DatabaseChangeSet changeSet = GetChangeSet(database);
                // Removed tables are dropped last-first, the same order the base class uses over
                // its table list. Each name goes through the virtual GenerateDropSQL(string), so a
                // subclass filter still applies.
                foreach (TableChangeRecord record in Enumerable.Reverse(changeSet.Removed))
                {
                    GenerateDropSQL(record.Name);
                }
            }
        }

        /// <summary>
        /// <see cref="DbWriter.GenerateTableSQL(Table)"/>
        /// </summary>
        /// <param name="table"></param>
        protected override void GenerateTableSQL(Table table)
        {
            DatabaseChangeSet changeSet = GetChangeSet(table.DataBase);
            TableChangeRecord tableChangeRecord = changeSet.FindRecordByTableName(table.Name);
            // A table with no change record is the same in both schemas and emits nothing.
            if (tableChangeRecord == null)
            {//没有改变
                return;
            }
            switch (tableChangeRecord.ChangeType)
            {
                case ChangeType.Added:
                    // New tables get the base writer's full CREATE TABLE, including inline keys.
                    base.GenerateTableSQL(table);
                    break;
                case ChangeType.Modified:
                    // A Modified record implies the table exists in the original schema; the
                    // assert stops generation if it does not.
                    Table orignalTable = _orginalDb.FindTableByName(table.Name);
                    Assert.IsNotNull(orignalTable);
                    // SetTable must come before Generate; it replaces the state left over from the
                    // previous table.
                    AlterGenerator.SetTable(table, orignalTable, tableChangeRecord);
                    AlterGenerator.Generate();
                    break;
                case ChangeType.Removed:
                    // Removed tables were already handled by GenerateDropSQL, which runs before
                    // any table SQL.
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Recomputes the change set only when a different DataBase instance is passed. The
        /// comparison is by reference, so edits made to the same instance after the first call
        /// reuse the earlier result. This lets GenerateDropSQL and each GenerateTableSQL call in
        /// one Write share a single computation.
        /// </summary>
        private DatabaseChangeSet GetChangeSet(DataBase newDb)
        {
            if (_lastNewDatabase != newDb)
            {
                _lastNewDatabase = newDb;
                _changeSet = DatabaseChangeSet.Distinguish(_lastNewDatabase, _orginalDb);
            }
            return _changeSet;
        }

        /// <summary>
        /// 表更新器
        /// </summary>
        private class TableAlterSqlGenerator : SqlGenerator
        {
            /// <summary>
            /// Per-table state set by SetTable and read by Generate and its helpers; new and
            /// modified columns are looked up in _newTable, dropped ones in _oldTable.
            /// </summary>
            private Table _newTable;
            private Table _oldTable;
            private TableChangeRecord _tableChangeRecord;
            private bool _enableDropingColumn;

            public TableAlterSqlGenerator(StringBuilder buffer)
                : base(buffer)
            {
            }

            public bool EnableDropingColumn
            {
                get { return this._enableDropingColumn; }
                set { this._enableDropingColumn = value; }
            }

            public void SetTable(Table newTable, Table oldTable, TableChangeRecord tableChangeRecord)
            {
                Assert.IsNotNull(newTable, oldTable, tableChangeRecord);
                // Only a modified table with the same name in both schemas is accepted.
                Assert.IsTrue(newTable.Name == oldTable.Name && tableChangeRecord.ChangeType == ChangeType.Modified);
                _newTable = newTable;
                _oldTable = oldTable;
                _tableChangeRecord = tableChangeRecord;
            }

            public void Generate()
            {
                Assert.IsNotNull(_newTable, _oldTable, _tableChangeRecord);
                // Emits one group of statements per column change record, each ending with its own
                // GO so that ExecuteBatchSql runs them as separate batches.
                foreach (ColumnChangeRecord columnChanged in _tableChangeRecord.ColumnsChanged)
                {
                    switch (columnChanged.ChangeType)
                    {
                        case ChangeType.Added:
                            AddAColumn(columnChanged);
                            break;
                        case ChangeType.Removed:
                            DeleteAColumn(columnChanged);
                            break;
                        case ChangeType.Modified:
                            ModifyAColumn(columnChanged);
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            private void AddAColumn(ColumnChangeRecord columnChanged)
            {
                Column column = _newTable.FindColumnByName(columnChanged.Name);
                this.SqlBuffer.AppendFormat("\r\nALTER TABLE [{0}]\r\n    ADD ", this._newTable.Name);
                // Nullability is left off here because DealwithNotNullClause decides how NOT NULL
                // is applied.
                GenerateColumnDeclaration(column, false);

                DealwithNotNullClause(column, columnChanged);

                GenerateGO();
                // The foreign key is added in a later batch, after the column exists.
                if (column.IsForeignKey)
                {
                    GenerateAddFK(column);
                    GenerateGO();
                }
            }

            private void DeleteAColumn(ColumnChangeRecord columnChanged)
            {
                // With column dropping disabled, removed columns stay in the table and nothing is
                // emitted.
                if (EnableDropingColumn)
                {
                    Column column = _oldTable.FindColumnByName(columnChanged.Name);
                    if (column.IsPrimaryKey)
                    {
                        throw new NotSupportedException("主键列，暂时不允许删除。");
                    }
                    if (column.IsForeignKey)
                    {
                        GenerateDropFK(column);
                        GenerateGO();
                    }
                    GenerateDropColumn(column);
                    GenerateGO();
                }
            }

            private void ModifyAColumn(ColumnChangeRecord columnChanged)
            {
                Column column = _newTable.FindColumnByName(columnChanged.Name);
                // Primary key columns emit nothing at all, even when other properties changed.
                if (column.IsPrimaryKey)
                {
                    //目前不用支持主键改变
                }
                else
                {
                    bool onlyFKChanged = false;
                    // When neither the type, the nullability nor anything else changed, the record
                    // exists only for a foreign key change, so the ALTER COLUMN is skipped.
                    if (!columnChanged.IsDbTypeChanged && !columnChanged.IsRequiredChanged && !columnChanged.OtherThingChanged)
                    {//只有外键发生了改变。说明数据库型是不可能改变
                        onlyFKChanged = true;
                    }
                    if (!onlyFKChanged)
                    {
                        this.SqlBuffer.AppendFormat("\r\nALTER TABLE [{0}]\r\n    ALTER COLUMN ", this._newTable.Name);
                        GenerateColumnDeclaration(column, false);

                        DealwithNotNullClause(column, columnChanged);

                        GenerateGO();
                    }
                    if (columnChanged.ForeignRelationChanged)
                    {
                        // Value throws if ForeignRelationChanged is true but no change type is
                        // set.
                        switch (columnChanged.ForeignRelationChangeType.Value)
                        {
                            case ChangeType.Added:
                                GenerateAddFK(column);
                                GenerateGO();
                                break;
                            case ChangeType.Removed:
                                // The drop reads the constraint name from the old table's column,
                                // the one that had the foreign key.
                                Column oldColumn = _oldTable.FindColumnByName(column.Name);
                                GenerateDropFK(oldColumn);
                                GenerateGO();
                                break;
                            case ChangeType.Modified:
                                // A changed relation is replaced. The constraint named by the new
                                // column's ForeignConstraint is dropped, then a new one is added
                                // that points at its current primary key column.
                                GenerateDropFK(column);
                                GenerateGO();
                                GenerateAddFK(column);
                                GenerateGO();
                                break;
                            default:
                                throw new NotSupportedException();
                        }
                    }
                }
            }

            /// <summary>
            /// 处理非空语句
            /// </summary>
            /// <param name="column"></param>
            /// <param name="columnChangeRecord"></param>
            private void DealwithNotNullClause(Column column, ColumnChangeRecord columnChangeRecord)
            {
                // Completes the column declaration the caller just began. A required new column,
                // or an existing column that became required, cannot be declared NOT NULL at once
                // while rows hold NULLs. So the statement is ended as nullable, NULLs are filled
                // with the type's default from DbTypeHelper, and the column is then altered to its
                // full NOT NULL declaration. Example for an added required column C on table T:
                // ALTER TABLE [T] ADD [C] type; GO; UPDATE [T] SET [C]= default WHERE [C] IS NULL;
                // GO; ALTER TABLE [T] ALTER COLUMN [C] type NOT NULL, followed by the caller's GO.
                bool shouldModifyNotNull = false;
                if (column.IsRequired)
                {
                    if (columnChangeRecord.ChangeType == ChangeType.Added)
                    {
                        shouldModifyNotNull = true;
                    }
                    else
                    {
                        // A foreign key column that becomes required is refused with an exception
                        // instead of being altered.
                        if (column.IsForeignKey && column.IsRequired && columnChangeRecord.IsRequiredChanged)
                        {
                            string message = string.Format("暂时不支持把一个外键由可空改为不可空！表：{0}，列：{1}。", column.Table.Name, column.Name);
                            throw new NotSupportedException(message);
                        }
                        shouldModifyNotNull = columnChangeRecord.IsRequiredChanged;
                    }
                }
                if (shouldModifyNotNull)
                {
                    GenerateGO();
                    string tableName = column.Table.Name;
                    string columnName = column.Name;
                    string defValue = DbTypeHelper.GetDefualtValue(column.DataType);
                    this.SqlBuffer.AppendFormat("\r\nUPDATE [{0}] SET [{1}]= {2} WHERE [{1}] IS NULL", tableName, columnName, defValue);
                    this.GenerateGO();
                    this.SqlBuffer.AppendFormat("\r\nALTER TABLE [{0}]\r\n    ALTER COLUMN ", column.Table.Name);
                    GenerateColumnDeclaration(column);
                }
                else
                {
                    // Otherwise a required column whose nullability did not change just gets NOT
                    // NULL appended, and a nullable one gets no clause.
                    if (column.IsRequired)
                    {
                        this.SqlBuffer.Append(" NOT NULL");
                    }
                }
            }
        }
    }
}
