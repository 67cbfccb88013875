namespace brimebex.Common.Data.Providers
{
    /// <summary>
    /// The base of the SQL Server backupers: it works through the master database's accesser.
    /// </summary>
    public abstract class SqlServerBackuper
    {
        protected SqlServerBackuper(IDBAccesser masterDBAccesser)
        {
            Assert.IsNotNull(masterDBAccesser);
            MasterDBAccesser = masterDBAccesser;
        }

        protected IDBAccesser MasterDBAccesser { get; private set; }

        /// <summary>
        /// The column of sysdatabases that holds a database's id.
        /// </summary>
        protected virtual string DatabaseIdColumnName
        {
            get { return "dbid"; }
        }
    }
}
