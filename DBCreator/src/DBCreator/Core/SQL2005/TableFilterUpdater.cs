/*
 * Limits DbUpdater to a given list of table names. The two per-table generation hooks skip any
 * name not in the list, while the database header and change detection still cover the whole
 * schema. Because DbUpdater's drop loop calls the virtual GenerateDropSQL(string), removed tables
 * are filtered here as well.
 */
using System;
using System.Linq;
using DBCreator.Core.MetaData;
using brimebex.Common.Data;
using brimebex.Common;

namespace DBCreator.Core.SQL2005
{
    /// <summary>
    /// 表更新器
    /// </summary>
    public class TableFilterUpdater : DbUpdater
    {
        private string[] _tables;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="orginalDb"></param>
        /// <param name="provider"></param>
        /// <param name="tables"></param>
        public TableFilterUpdater(DataBase orginalDb, IDBAccesser provider, params string[] tables) : base(orginalDb, provider)
        {
            // Names are compared with the default string equality, so matching is case-sensitive.
            _tables = tables;
        }

        /// <summary>
        /// <see cref="IDbWriter.Write"/>
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public override Result Write(DataBase database)
        {
            // An empty list returns success at once, without generating, logging or executing any
            // script.
            if (this._tables.Length <= 0)
            {
                return new Result(true, "更新成功！");
            }
            return base.Write(database);
        }

        /// <summary>
        /// <see cref="DbWriter.GenerateDropSQL(string)"/>
        /// </summary>
        /// <param name="tableName"></param>
        protected override void GenerateDropSQL(string tableName)
        {
            if (this._tables.Contains(tableName) == false)
            {
                return;
            }
            base.GenerateDropSQL(tableName);
        }

        /// <summary>
        /// <see cref="DbWriter.GenerateTableSQL(Table)"/>
        /// </summary>
        /// <param name="table"></param>
        protected override void GenerateTableSQL(Table table)
        {
            if (this._tables.Contains(table.Name) == false)
            {
                return;
            }
            base.GenerateTableSQL(table);
        }
    }
}
