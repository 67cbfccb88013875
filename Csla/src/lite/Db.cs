using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace lite
{
    /// <summary>
    /// A database reached through the lite ORM: objects of [Table] classes are read and written by
    /// their [Column] properties, the [PK] property naming the row.
    /// </summary>
    public interface IDb
    {
        Query Query();

        IList<T> Select<T>(Query query);

        int Insert(object obj);

        int Update(object obj);

        int Delete(Type type, Query query);
    }

    /// <summary>
    /// Column conditions, all of which a row must meet.
    /// </summary>
    public class Query
    {
        private readonly List<KeyValuePair<string, object>> _conditions = new List<KeyValuePair<string, object>>();

        public IList<KeyValuePair<string, object>> Conditions { get { return _conditions; } }

        public Constraint Constrain(string column)
        {
            return new Constraint(this, column);
        }

        public class Constraint
        {
            private readonly Query _query;
            private readonly string _column;

            internal Constraint(Query query, string column)
            {
                _query = query;
                _column = column;
            }

            public Query Equal(object value)
            {
                _query._conditions.Add(new KeyValuePair<string, object>(_column, value));
                return _query;
            }
        }
    }

    /// <summary>
    /// The table and columns that a class maps to.
    /// </summary>
    public class TableMapping
    {
        public TableMapping(Type type)
        {
            var table = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute));
            if (table == null) throw new ArgumentException(type.FullName + " has no [lite.Table].");
            Name = table.Name ?? type.Name;
            Columns = type.GetProperties().Where(p => Attribute.IsDefined(p, typeof(ColumnAttribute))).ToList();
            Key = Columns.FirstOrDefault(p => Attribute.IsDefined(p, typeof(PKAttribute)));
        }

        public string Name { get; private set; }

        public IList<PropertyInfo> Columns { get; private set; }

        public PropertyInfo Key { get; private set; }
    }
}
