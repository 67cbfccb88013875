using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace lite.sqlserver
{
    /// <summary>
    /// The lite ORM in the SQL Server dialect: [bracketed] names, every value a parameter. The SQL
    /// generated for each type is kept in an LRU cache.
    /// </summary>
    public class SqlServerDb : IDb
    {
        /// <summary>
        /// One cache shared by every SqlServerDb instance, holding up to 100 statements. Keys are
        /// "KIND:TypeFullName", so the same type gets the same SQL on any connection.
        /// </summary>
        private static readonly LRUCache<string> SqlCache = new LRUCache<string>(100);
        private readonly IDbConnection _connection;

        public SqlServerDb(IDbConnection connection)
        {
            _connection = connection;
        }

        public Query Query()
        {
            return new Query();
        }

        public IList<T> Select<T>(Query query)
        {
            var mapping = new TableMapping(typeof(T));
            // The mapping is built on every call, but the SQL text only on a cache miss. Columns
            // are listed in mapping.Columns order, so reader index i is Columns[i] in the loop
            // below.
            string sql = CachedSql("SELECT", typeof(T), () => string.Format("SELECT {0} FROM [{1}]",
                string.Join(", ", mapping.Columns.Select(c => "[" + c.Name + "]")), mapping.Name));
            var result = new List<T>();
            using (var command = CreateCommand(sql, query))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The true argument allows a non-public parameterless constructor.
                    var obj = (T)Activator.CreateInstance(typeof(T), true);
                    for (int i = 0; i < mapping.Columns.Count; i++)
                        mapping.Columns[i].SetValue(obj, ReadValue(reader, i, mapping.Columns[i].PropertyType), null);
                    result.Add(obj);
                }
            }
            return result;
        }

        public int Insert(object obj)
        {
            var mapping = new TableMapping(obj.GetType());
            string sql = CachedSql("INSERT", obj.GetType(), () => string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", mapping.Name,
                string.Join(", ", mapping.Columns.Select(c => "[" + c.Name + "]")),
                string.Join(", ", mapping.Columns.Select(c => "@" + c.Name))));
            return Execute(sql, obj, mapping.Columns, null);
        }

        /// <summary>
        /// Writes every column of the row whose key is the object's key.
        /// </summary>
        public int Update(object obj)
        {
            var mapping = new TableMapping(obj.GetType());
            // The key is left out of SET but still bound. Execute adds a parameter for every
            // column, the key included, so @Key in the WHERE has a value.
            string sql = CachedSql("UPDATE", obj.GetType(), () => string.Format("UPDATE [{0}] SET {1} WHERE [{2}] = @{2}", mapping.Name,
                string.Join(", ", mapping.Columns.Where(c => c != mapping.Key).Select(c => "[" + c.Name + "] = @" + c.Name)), mapping.Key.Name));
            return Execute(sql, obj, mapping.Columns, null);
        }

        public int Delete(Type type, Query query)
        {
            var mapping = new TableMapping(type);
            string sql = CachedSql("DELETE", type, () => string.Format("DELETE FROM [{0}]", mapping.Name));
            // No column parameters here, only the query's WHERE parameters. A null query, or one
            // without conditions, adds no WHERE, and the statement deletes every row of the table.
            return Execute(sql, null, new System.Reflection.PropertyInfo[0], query);
        }

        private static string CachedSql(string kind, Type type, Func<string> generate)
        {
            // For example "SELECT:Shop.Customer". Different statement kinds of one type never
            // share an entry.
            string key = kind + ":" + type.FullName;
            // The WPF part loads lists off the UI thread, so the cache is shared by threads.
            lock (SqlCache)
            {
                string sql = SqlCache.Get(key);
                if (sql == null)
                {
                    sql = generate();
                    SqlCache.Put(key, sql);
                }
                return sql;
            }
        }

        private int Execute(string sql, object obj, IList<System.Reflection.PropertyInfo> columns, Query query)
        {
            using (var command = CreateCommand(sql, query))
            {
                foreach (var column in columns)
                    AddParameter(command, "@" + column.Name, column.GetValue(obj, null));
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The command for the SQL with the query's conditions as a WHERE clause of parameters.
        /// </summary>
        private IDbCommand CreateCommand(string sql, Query query)
        {
            var command = _connection.CreateCommand();
            if (query != null && query.Conditions.Count > 0)
            {
                var where = new List<string>();
                // Condition parameters are numbered: two conditions give " WHERE [A] = @w0 AND [B]
                // = @w1". The statement is cached without this clause and the clause is appended
                // per call.
                for (int i = 0; i < query.Conditions.Count; i++)
                {
                    where.Add(string.Format("[{0}] = @w{1}", query.Conditions[i].Key, i));
                    AddParameter(command, "@w" + i, query.Conditions[i].Value);
                }
                sql += " WHERE " + string.Join(" AND ", where);
            }
            command.CommandText = sql;
            return command;
        }

        private static void AddParameter(IDbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is sent as DBNull.Value, so the database receives SQL NULL.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        private static object ReadValue(IDataReader reader, int i, Type type)
        {
            if (reader.IsDBNull(i)) return null;
            // A Nullable<T> property is converted to its T. For example int? reads as int.
            var valueType = Nullable.GetUnderlyingType(type) ?? type;
            // Guid is read directly because Convert.ChangeType cannot convert to Guid.
            if (valueType == typeof(Guid)) return reader.GetGuid(i);
            return Convert.ChangeType(reader.GetValue(i), valueType);
        }
    }
}
