using System.Collections.Generic;
using System.Linq;
using brimebex.Common;

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// 数据库架构
    /// </summary>
    public class DataBase
    {
        public DataBase(string name)
        {
            Assert.IsNotEmpty(name);
            Name = name;
            Tables = new List<Table>();
        }

        public string Name { get; private set; }

        public IList<Table> Tables { get; private set; }

        public Table FindTableByName(string name)
        {
            // Exact, case-sensitive name match; the first match wins.
            return Tables.FirstOrDefault(t => t.Name == name);
        }

        /// <summary>
        /// Reorders the tables so that a table comes after every table it references.
        /// </summary>
        public void OrderByRelations()
        {
            var ordered = new List<Table>();
            foreach (var table in Tables)
                AddAfterReferenced(table, ordered, new HashSet<Table>());
            Tables = ordered;
        }

        private void AddAfterReferenced(Table table, List<Table> ordered, HashSet<Table> visiting)
        {
            // A table already placed is skipped. One already on the current walk (a cycle) returns
            // at once. Example: A references B and B references A. Walking from A visits B, B's
            // reference back to A returns, and the order is B, A.
            if (ordered.Contains(table) || !visiting.Add(table)) return;
            foreach (var referenced in table.ForeignTables)
            {
                // Self-references and tables outside this database play no part in the order.
                if (referenced != table && Tables.Contains(referenced))
                    AddAfterReferenced(referenced, ordered, visiting);
            }
            ordered.Add(table);
        }
    }
}
