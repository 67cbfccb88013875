using brimebex.Common.Data;


namespace brimebex.Common.Data.Providers

{
    public class SqlServer2005Backuper : SqlServerBackuper
    {
        public SqlServer2005Backuper(IDBAccesser masterDBAccesser)
            : base(masterDBAccesser)
        {

        }

        /// <summary>
        /// Supplies "dbid" as the database id column name for the base backuper.
        /// </summary>
        protected override string DatabaseIdColumnName
        {
            get { return "dbid"; }
        }
    }
}
