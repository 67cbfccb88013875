using System.Data;

namespace brimebex.Common.Data
{
    /// <summary>
    /// Runs SQL text on a database connection.
    /// </summary>
    public interface IDBAccesser
    {
        IDbConnection Connection { get; }

        /// <summary>
        /// Runs the text on the open connection and returns the rows affected.
        /// </summary>
        int ExecuteTextNormal(string sql);
    }

    public class DBAccesser : IDBAccesser
    {
        public DBAccesser(IDbConnection connection)
        {
            Assert.IsNotNull(connection);
            Connection = connection;
        }

        public IDbConnection Connection { get; private set; }

        public int ExecuteTextNormal(string sql)
        {
            using (var command = Connection.CreateCommand())
            {
                command.CommandText = sql;
                command.CommandType = CommandType.Text;
                return command.ExecuteNonQuery();
            }
        }
    }
}
