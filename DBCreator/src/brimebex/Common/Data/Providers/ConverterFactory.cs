/*
 * Picks an ISqlProvider from a provider invariant name, compared in lower case, so any casing
 * matches. Unknown names fall back to the SQL Server provider, and a null name throws from
 * ToLower.
 */
using System;
using System.Text.RegularExpressions;

namespace brimebex.Common.Data.Providers
{
    internal class ConverterFactory
    {
        /// <summary>
        /// Matches placeholders such as {3}, capturing the digits in the group named number for
        /// providers to reuse.
        /// </summary>
        internal static readonly Regex ReParameterName = new Regex("{(?<number>\\d+)}", RegexOptions.Compiled);

        public static ISqlProvider Create(string provider)
        {
            switch (provider.ToLower())
            {
                case "system.data.sqlclient":
                    return new SqlServerProvider();
                case "system.data.oracleclient":
                    return new OracleProvider();
                case "system.data.odbc":
                    return new ODBCProvider();
                default:
                    return new SqlServerProvider();
            }
        }
    }
}
