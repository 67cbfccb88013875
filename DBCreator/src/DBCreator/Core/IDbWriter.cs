using brimebex.Common;
using DBCreator.Core.MetaData;

namespace DBCreator.Core
{
    /// <summary>
    /// Writes a database schema to the server.
    /// </summary>
    public interface IDbWriter
    {
        Result Write(DataBase database);
    }
}
