/*
 * Pairs each model type from the types storage with a Table built from its lite.TableAttribute,
 * all against one DataBase. The pairs are built lazily: every public member reads the private
 * Pairs property, which runs Load on first use. Lookups in either direction scan the list and
 * return the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBCreator.Core.MetaData;
using brimebex.Common;

namespace DBCreator.Core.CSLA
{
    public class Mapper
    {
        public class Pair
        {
            public Type ClassType {get; private set;}

            public Table Table { get; private set; }

            public Pair(Type classType, Table table)
            {
                Assert.IsNotNull(classType, table);
                ClassType = classType;
                Table = table;
            }
        }

        ITypesStorage _typeFinder;
        DataBase _db;
        IList<Pair> _pairs;

        public Mapper(ITypesStorage typeFinder, DataBase db)
        {
            Assert.IsNotNull(db, typeFinder);
            _db = db;
            _typeFinder = typeFinder;
        }

        public IList<Type> ModelClasses
        {
            // A new list is built on each call, in the same order as Tables.
            get { return Pairs.Select(p => p.ClassType).ToList(); }
        }

        public IList<Table> Tables
        {
            get { return Pairs.Select(p => p.Table).ToList(); }
        }

        public Type FindType(Table table)
        {
            // Returns null when the table was never paired; with duplicates the earliest pair
            // wins.
            var pair = Pairs.FirstOrDefault(p => p.Table == table);
            return pair != null ? pair.ClassType : null;
        }

        public Table FindTable(Type classType)
        {
            var pair = Pairs.FirstOrDefault(p => p.ClassType == classType);
            return pair != null ? pair.Table : null;
        }

        void Load()
        {
            var pairs = new List<Pair>();
            foreach (var type in _typeFinder.GetTypes())
            {
                // The attribute must sit on the type itself, since inheritance is not searched; a
                // type without it leaves an empty array and indexing it throws.
                var attr = type.GetCustomAttributes(typeof(lite.TableAttribute), false)[0] as lite.TableAttribute;
                // A missing attribute Name falls back to the type name and a missing Schema to an
                // empty string, e.g. a type named Order with no Name yields table Order.
                var table = new Table(attr.Name ?? type.Name, attr.Schema ?? string.Empty, _db);
                pairs.Add(new Pair(type, table));
            }
            // Set only once every type has its table, so a failed load is tried again.
            _pairs = pairs;
        }

        IList<Pair> Pairs
        {
            get
            {
                if (_pairs == null)
                    Load();
                return _pairs;
            }
        }
    }
}
