/*
 * Base for the SQL Server script builders. It owns a StringBuilder and appends statement fragments
 * to it: column declarations, foreign key adds and drops, column drops and GO separators. None of
 * the fragment helpers ends a batch, so callers append GenerateGO wherever a batch must end,
 * because DbWriter later splits the text on those separators. Passing one builder to several
 * generators, as DbUpdater does for its alter generator, lets them all write into one script.
 */
using System;
using System.Text;
using DBCreator.Core.MetaData;
using brimebex.Common;

namespace DBCreator.Core.SQL2005
{
    /// <summary>
    /// 用于生成SQL语句用的生成器基类。
    /// </summary>
    public abstract class SqlGenerator
    {
        private StringBuilder _buffer;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="buffer">指定一个 StringBuilder对象用于在生成SQL过程中保存生成语句。如果为 null将会抛出异常。</param>
        public SqlGenerator(StringBuilder buffer)
        {
            Assert.IsNotNull(buffer);
            // The builder is held, not copied, so writes from any generator sharing it appear in
            // the same text.
            _buffer = buffer;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public SqlGenerator()
            : this(new StringBuilder())
        {
        }

        /// <summary>
        /// 获取内建SQL语句的构造器
        /// </summary>
        protected StringBuilder SqlBuffer
        {
            get { return _buffer; }
        }

        /// <summary>
        /// 生成一个列的定义。
        /// </summary>
        /// <param name="column">要生成的列</param>
        protected void GenerateColumnDeclaration(Column column)
        {
            GenerateColumnDeclaration(column, true);
        }

        /// <summary>
        /// 生成一个列的定义。
        /// </summary>
        /// <param name="column">要生成的列定义。</param>
        /// <param name="generateNullDeclaration">如果此参数为 true将会生成该列是否为空的定义；否则，则不生成列是否为空的定义。</param>
        protected void GenerateColumnDeclaration(Column column, bool generateNullDeclaration)
        {
            Assert.IsNotNull(column);
            string dbType = string.Empty;
            // String columns named description, in any letter case, become VARCHAR(MAX); every
            // other column takes the type that DbTypeHelper maps its DbType to.
            if (column.DataType == System.Data.DbType.String && string.Compare(column.Name, "description", true) == 0)
            {
                dbType = "VARCHAR(MAX)";
            }
            else
            {
                dbType = DbTypeHelper.ConvertToDBType(column.DataType);
            }
            _buffer.AppendFormat("[{0}] {1}", column.Name, dbType);
            // Only NOT NULL is ever written; a nullable column gets no NULL keyword.
            if (generateNullDeclaration)
            {
                if (column.IsRequired)
                {
                    _buffer.Append(" NOT NULL");
                }
            }
        }

        /// <summary>
        /// 生成删除指定外键声明。
        /// </summary>
        /// <param name="fkColumn">要删除列。</param>
        protected void GenerateDropFK(Column fkColumn)
        {
            Assert.IsNotNull(fkColumn);
            // The constraint name comes from the column's ForeignConstraint, so the column passed
            // must be one that still carries the constraint.
            _buffer.AppendFormat("\r\nALTER TABLE [{0}]\r\n    DROP CONSTRAINT [{1}]", fkColumn.Table.Name, fkColumn.ForeignConstraint.ConstraintName);
        }

        /// <summary>
        /// 生成在指定列上增加外键SQL语句。
        /// </summary>
        /// <param name="fkColumn">指定的需要增加外键列。</param>
        protected void GenerateAddFK(Column fkColumn)
        {
            Assert.IsNotNull(fkColumn);
            Assert.IsTrue(fkColumn.IsForeignKey);
            Column pkColumn = fkColumn.ForeignConstraint.PKColumn;
            Assert.IsNotNull(pkColumn);
            string fkTable = fkColumn.Table.Name;
            string fkColumnName = fkColumn.Name;
            string pkTable = pkColumn.Table.Name;
            string pkColumnName = pkColumn.Name;
            // No constraint name is given, so SQL Server generates one. No cascade clause is added
            // either, unlike the inline foreign keys in CREATE TABLE.
            _buffer.AppendFormat("\r\nALTER TABLE [{0}]\r\n    ADD\tFOREIGN KEY\r\n    ([{1}]) REFERENCES [{2}]([{3}])", fkTable, fkColumnName, pkTable, pkColumnName);
        }

        /// <summary>
        /// 生成删除列SQL语句
        /// </summary>
        /// <param name="column"></param>
        protected void GenerateDropColumn(Column column)
        {
            Assert.IsNotNull(column);
            _buffer.AppendFormat("\r\nALTER TABLE [{0}]\r\n    DROP COLUMN [{1}]", column.Table.Name, column.Name);
        }

        /// <summary>
        /// 生成一个GO指令
        /// </summary>
        protected void GenerateGO()
        {
            _buffer.Append("\r\nGO\r\n");
        }

        /// <summary>
        /// 清除已生成的SQL语句。
        /// </summary>
        protected void ClearSQL()
        {
            // Empties the shared builder, which also discards text written by any other generator
            // using it.
            _buffer.Remove(0, _buffer.Length);
        }

        /// <summary>
        /// 返回已生成的SQL语句。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _buffer.ToString();
        }
    }
}
