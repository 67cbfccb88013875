/*
 * Restricts the filtered updater to one named table and checks, before writing, that a table name
 * is set. The actual drop, create and alter work is done by TableFilterUpdater and DbUpdater with
 * a one-element filter.
 */
using DBCreator.Core.MetaData;
using brimebex.Common.Data;
using brimebex.Common;

namespace DBCreator.Core.SQL2005
{
    /// <summary>
    /// 单表更新器
    /// </summary>
    public class SingleTableUpdater : TableFilterUpdater, IDbWriter
    {
        private DataBase _orginalDb;
        private string _tableName;
        private IDBAccesser _provider;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="orginalDb"></param>
        /// <param name="tableName"></param>
        /// <param name="provider"></param>
        public SingleTableUpdater(DataBase orginalDb, IDBAccesser provider, string tableName)
            : base(orginalDb, provider, new string[] { tableName })
        {
            // Only null is rejected here; an empty name passes and is reported by CouldUpdate
            // instead.
            Assert.IsNotNull(tableName);
            _orginalDb = orginalDb;
            _tableName = tableName;
            _provider = provider;
        }

        /// <summary>
        /// <see cref="IDbWriter.Write"/>
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public override Result Write(DataBase database)
        {
            Assert.IsNotNull(database);
            Result result = this.CouldUpdate(database);
            if (!result.Success)
            {
                return result;
            }
            return base.Write(database);
        }

        /// <summary>
        /// Computes its own change set, separate from the one cached in DbUpdater. Only a missing
        /// table name yields a failure; whether the table is unchanged, added, removed or modified,
        /// the result is success.
        /// </summary>
        private Result CouldUpdate(DataBase database)
        {
            if (string.IsNullOrEmpty(_tableName))
            {
                return new Result("没有指定表名！");
            }
            DatabaseChangeSet changeSet = DatabaseChangeSet.Distinguish(database, _orginalDb);
            TableChangeRecord record = changeSet.FindRecordByTableName(_tableName);
            if (record == null)
            {
                return new Result(true);
            }
            if (record.ChangeType != ChangeType.Modified)
            {
                return new Result(true);
            }
            return new Result(true);
        }
    }
}
