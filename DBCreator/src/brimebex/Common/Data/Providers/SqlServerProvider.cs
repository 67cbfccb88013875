namespace brimebex.Common.Data.Providers
{
    internal class SqlServerProvider : ISqlProvider
    {
        public string ConvertToSpecialDbSql(string commonSql)
        {
            // Rewrites {3} to @param3, the same name GetParameterName(3) returns.
            return ConverterFactory.ReParameterName.Replace(commonSql, "@param${number}");
        }

        public string GetParameterName(int number)
        {
            return "@param" + number;
        }

        /// <summary>
        /// The name of the parameter that receives a stored procedure's return value.
        /// </summary>
        public string ProcudureReturnParameterName
        {
            get { return "@ReturnValue"; }
        }
    }
}
