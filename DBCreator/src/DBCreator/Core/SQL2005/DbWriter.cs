/*
 * Builds a complete SQL Server script for a DataBase metadata tree and runs it batch by batch
 * through an IDBAccesser. Write clears the inherited buffer. GenerateSQL then emits a header that
 * creates and selects the database, orders the tables by their relations, emits drops for all
 * tables and finally one CREATE TABLE per table. ExecuteBatchSql logs the script, splits it on GO
 * lines and runs the pieces. The drop and table steps are virtual, and subclasses such as
 * DbUpdater narrow them to what changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DBCreator.Core.MetaData;
using brimebex.Common;
using brimebex.Common.Data;
using System.IO;
using System.Text;

namespace DBCreator.Core.SQL2005
{
    public class DbWriter : SqlGenerator, IDbWriter
    {
        private IDBAccesser _provider;
        /// <summary>
        /// Defaults to true, so a failing batch is skipped and the rest still run.
        /// </summary>
        private bool _continueOnDbError = true;

        /// <summary>
        /// 记log文件
        /// </summary>
        private static readonly string _logFileName = Path.Combine(Path.GetTempPath(), "DbWriter_Log.sql");

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="provider">一个IDBAccesser对象。不能为 null。</param>
        public DbWriter(IDBAccesser provider)
        {
            Assert.IsNotNull(provider);
            _provider = provider;
        }

        /// <summary>
        /// 当数据库执行过程中出现错误，是否同时继续执行其他命令。
        /// </summary>
        public bool ContinueOnDbError
        {
            get { return _continueOnDbError; }
            set { _continueOnDbError = value; }
        }

        /// <summary>
        /// <see cref="IDbWriter.Write"/>
        /// </summary>
        /// <param name="database">根据数据库元数据生成的数据库语句；不能为 null。</param>
        /// <returns>执行结果。</returns>
        public virtual Result Write(DataBase database)
        {
            Assert.IsNotNull(database);
            ClearSQL();
            // GenerateSQL fills the buffer, and ToString hands the finished script on for
            // execution.
            GenerateSQL(database);
            return ExecuteBatchSql(ToString());
        }

        /// <summary>
        /// 根据指定的数据库元数据生成并执行删除相关数据库对象的SQL语句。
        /// </summary>
        /// <param name="database">数据库元数据。不能为 null。</param>
        protected virtual void GenerateDropSQL(DataBase database)
        {
            Assert.IsNotNull(database);
            IList<Table> tables = database.Tables;
            // Walks backwards so tables are dropped in the reverse of the order in which they are
            // later created.
            for (int i = tables.Count - 1; i >= 0; i--)
            {
                Table table = tables[i];
                GenerateDropSQL(table.Name);
            }
        }

        /// <summary>
        /// 生成删除指定数据库表的SQL语句。
        /// </summary>
        /// <param name="tableName">指定要删除的数据库表名称。</param>
        protected virtual void GenerateDropSQL(string tableName)
        {
            Assert.IsNotEmpty(tableName);
            // The existence check keeps the drop from failing when the table is not there yet.
            this.SqlBuffer.AppendFormat("\r\nIF EXISTS (SELECT * FROM sysobjects WHERE type = N'U' AND name = N'{0}')\r\n\tBEGIN\r\n\t\tDROP Table [{0}]\r\n\tEND\r\nGO\r\n", tableName);
        }

        /// <summary>
        /// 生成为指定数据库表生成创建相应数据库对象的SQL语句。
        /// </summary>
        /// <param name="table">指定需要生成创建SQL语句的数据库表对象名称。不能为 null。</param>
        protected virtual void GenerateTableSQL(Table table)
        {
            Assert.IsNotNull(table);
            StringBuilder buffer = this.SqlBuffer;

            buffer.AppendFormat("\r\nCREATE TABLE [{0}]\r\n(", table.Name);
            // If several columns are marked primary key, the last one seen becomes the
            // NONCLUSTERED key.
            Column primaryKeyColumn = null;
            IList<Column> fks = new List<Column>();
            foreach (Column column in table.Columns)
            {
                buffer.AppendLine();
                buffer.Append("    ");
                GenerateColumnDeclaration(column);
                if (column.IsPrimaryKey)
                {
                    primaryKeyColumn = column;
                }
                if (column.IsForeignKey)
                {
                    fks.Add(column);
                }

                buffer.Append(',');

            }
            if (primaryKeyColumn != null)
            {
                buffer.AppendFormat("\r\n    PRIMARY KEY NONCLUSTERED ([{0}]),", primaryKeyColumn.Name);
            }
            foreach (Column column in fks)
            {
                ForeignConstraint fk = column.ForeignConstraint;
                // The reference targets the PK column's real name, as GenerateAddFK does.
                buffer.AppendFormat("\r\n    FOREIGN KEY ([{0}]) REFERENCES [{1}]([{2}])", column.Name, fk.PKTable.Name, fk.PKColumn.Name);
                if (fk.NeedDeleteCascade)
                {
                    buffer.Append(" ON DELETE CASCADE");
                }
                if (fk.NeedUpdateCascade)
                {
                    buffer.Append(" ON UPDATE CASCADE");
                }
                buffer.Append(',');
            }

            // Every column and constraint line above ends with a comma; this removes the final one
            // before the closing parenthesis.
            buffer.Remove(buffer.Length - 1, 1);
            buffer.Append("\r\n)\r\nGO\r\n");
        }

        private void GenerateSQL(DataBase database)
        {
            Assert.IsNotNull(database);
            StringBuilder sqlBuf = this.SqlBuffer;
            // The header runs in master, creates the database only if it is missing, then switches
            // to it, each step in its own batch.
            sqlBuf.AppendFormat("\r\nUSE MASTER\r\nGO\r\n\r\nIF NOT EXISTS (SELECT name FROM sys.databases WHERE name = N'{0}')\r\n\tBEGIN\r\n        CREATE DATABASE [{0}]\r\n\tEND\r\nGO\r\n\r\nUSE [{0}]\r\nGO\r\n", database.Name);
            // The table list is reordered in place before the drops and creates use it.
            database.OrderByRelations();
            GenerateDropSQL(database);
            foreach (Table table in database.Tables)
            {
                GenerateTableSQL(table);
            }
        }

        private Result ExecuteBatchSql(string sql)
        {
            // The script is logged before anything runs, even in debug mode, where nothing is
            // executed and success is still reported.
            File.WriteAllText(_logFileName, sql); //写sql语句到日志文件里面。
            if (!Program.IsDebugMode)
            {
                // Batches are split on GO surrounded by CRLF, so every generator must end a batch
                // with exactly that sequence; RemoveEmptyEntries drops the empty pieces between
                // consecutive separators.
                string[] batchCmdTexts = sql.Split(new string[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                IDbConnection conn = _provider.Connection;
                conn.Open();
                int num = 0;
                foreach (var item in batchCmdTexts)
                {
                    try
                    {
                        num += _provider.ExecuteTextNormal(item);
                    }
                    catch (Exception ex)
                    {
                        // With ContinueOnDbError true the exception is swallowed and the overall
                        // result stays successful.
                        if (!_continueOnDbError)
                        {
                            conn.Close();
                            return new Result(ex.Message);
                        }
                    }
                }
                conn.Close();
            }
            return new Result(true, "执行成功！");
        }
    }
}
