/*
 * Adapts the shared {n} placeholder syntax to Oracle bind parameters named :param followed by the
 * number.
 */
namespace brimebex.Common.Data.Providers
{
    internal class OracleProvider : ISqlProvider
    {
        #region 接口实现
        public string ConvertToSpecialDbSql(string commonSql)
        {
            // For example "id = {2}" becomes "id = :param2".
            return ConverterFactory.ReParameterName.Replace(commonSql, ":param${number}");
        }
        #region GetParameterName(int number)
        /// <summary>
        /// Produces the same name the conversion writes, so parameter 2 binds to :param2 in the
        /// converted SQL.
        /// </summary>
        public string GetParameterName(int number)
        {
            return ":param" + number;
        }
        #endregion GetParameterName(int number)

        public string ProcudureReturnParameterName
        {
            get { return "ReturnValue"; }
        }
        #endregion 接口实现
    }
}
