namespace brimebex.Common.Data
{
    /// <summary>
    /// A database's parameter syntax: common SQL writes parameters as {0}, {1}, ...
    /// </summary>
    public interface ISqlProvider
    {
        string ConvertToSpecialDbSql(string commonSql);

        string GetParameterName(int number);

        string ProcudureReturnParameterName { get; }
    }
}
