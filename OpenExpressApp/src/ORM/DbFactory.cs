using System.Data;

namespace OpenExpressApp.ORM
{
    /// <summary>
    /// Hands out the lite ORM database for an open connection.
    /// </summary>
    public class DbFactory
    {
        public static readonly DbFactory Instance = new DbFactory();

        public lite.IDb GetDb(IDbConnection connection)
        {
            return new lite.sqlserver.SqlServerDb(connection);
        }
    }
}
