namespace brimebex.Common.Data.Providers
{
    internal class ODBCProvider : ISqlProvider
    {
        public string ConvertToSpecialDbSql(string commonSql)
        {
            // ODBC parameters are positional: every {n} becomes a question mark.
            return ConverterFactory.ReParameterName.Replace(commonSql, "?");
        }

        public string GetParameterName(int number)
        {
            return "?";
        }

        public string ProcudureReturnParameterName
        {
            get { return "ReturnValue"; }
        }
    }
}
