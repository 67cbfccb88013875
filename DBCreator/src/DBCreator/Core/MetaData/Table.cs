/*
 * Holds one table's schema: its name, owner schema, owning database and columns. Key information
 * is derived from the columns on each read, so the primary-key and foreign-table views always
 * reflect the current Columns contents. Column lookup by name uses a case-ignoring comparison.
 * Equality compares name and schema ignoring case, then matches columns one by one, while the hash
 * uses only the name so that tables equal by Equals hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 表架构
    /// </summary>
    public class Table
    {
        #region construct
        public Table(string name, string schema, DataBase dataBase)
        {
            // The name must be non-empty, and schema and database non-null; the column collection
            // starts empty.
            Assert.IsNotEmpty(name);
            Assert.IsNotNull(schema, dataBase);

            Columns = new HashList<Column>();
            Name = name;
            Schema = schema;
            DataBase = dataBase;
        }
        #endregion

        #region properties
        /// <summary>
        /// 列集合
        /// </summary>
        public IList<Column> Columns { get; private set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 所有者
        /// </summary>
        public string Schema { get; private set; }
        /// <summary>
        /// 所属数据库(库架构，只读)
        /// </summary>
        public DataBase DataBase { get; private set; }
        /// <summary>
        /// 主键
        /// </summary>
        public Column PrimaryColumn { get { return Columns.FirstOrDefault(c => c.IsPrimaryKey); } }
        /// <summary>
        /// 组合主键字集合
        /// </summary>
        public IList<Column> PrimaryColumns { get { return Columns.Where(c => c.IsPrimaryKey).ToList(); } }
        /// <summary>
        /// 外键(引用表)
        /// </summary>
        public IList<Table> ForeignTables
        {
            get
            {
                // Builds a new collection on every read by scanning all columns in order.
                IList<Table> result = new HashList<Table>();

                foreach (var col in Columns)
                {
                    if (col.IsForeignKey)
                    {
                        // Adds the primary-key table named by each foreign-key column's
                        // constraint.
                        result.Add(col.ForeignConstraint.PKTable);
                    }
                }

                return result;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// 根据名称获得列
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Column FindColumnByName(string name)
        {
            // Compares with EqualsIgnoreCase and returns the first matching column, or null when
            // none matches.
            return Columns.FirstOrDefault(c => c.Name.EqualsIgnoreCase(name));
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            var table = obj as Table;
            // Any non-Table argument defers to object equality.
            if (table == null)
                return base.Equals(obj);

            // 表名、外部名称相同
            if (String.Compare(Name, table.Name, true) == 0 && String.Compare(Schema, table.Schema, true) == 0 && Columns.Count == table.Columns.Count)
            {
                // Counts columns of this table that find an equal column in the other. With both
                // counts at 3, all 3 must find a match for the tables to be equal.
                int equCount = 0;

                foreach (var col1 in Columns)
                {
                    foreach (var col2 in table.Columns)
                    {
                        if (col1.Equals(col2))
                        {
                            equCount++;
                            break;
                        }
                    }
                }

                return equCount == Columns.Count;
            }

            return false;
        }


        public override int GetHashCode()
        {
            // Only the name feeds the hash, ignoring case, so two tables that pass Equals (which
            // needs matching names ignoring case) get the same hash.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name ?? string.Empty);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
