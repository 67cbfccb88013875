using System;
using System.Data;

namespace DBCreator.Core.SQL2005
{
    /// <summary>
    /// SQL Server 2005 types and default literals of each DbType.
    /// </summary>
    public static class DbTypeHelper
    {
        public static string ConvertToDBType(DbType dbType)
        {
            switch (dbType)
            {
                // String types get a fixed length of 255, and Decimal gets precision 18 with scale
                // 4.
                case DbType.String: return "NVARCHAR(255)";
                case DbType.AnsiString: return "VARCHAR(255)";
                case DbType.StringFixedLength: return "NCHAR(255)";
                case DbType.AnsiStringFixedLength: return "CHAR(255)";
                case DbType.Guid: return "UNIQUEIDENTIFIER";
                case DbType.Boolean: return "BIT";
                case DbType.Byte: return "TINYINT";
                case DbType.Int16: return "SMALLINT";
                case DbType.Int32: return "INT";
                case DbType.Int64: return "BIGINT";
                case DbType.Single: return "REAL";
                case DbType.Double: return "FLOAT";
                case DbType.Decimal: return "DECIMAL(18, 4)";
                case DbType.Currency: return "MONEY";
                // Date also maps to DATETIME, since SQL Server 2005 has no DATE type.
                case DbType.Date:
                case DbType.DateTime: return "DATETIME";
                case DbType.Binary: return "VARBINARY(MAX)";
                case DbType.Xml: return "XML";
                // Any DbType not listed, such as DateTimeOffset or UInt32, is refused.
                default: throw new NotSupportedException("不支持的数据类型：" + dbType);
            }
        }

        /// <summary>
        /// The literal that fills NULLs before a column of the type becomes NOT NULL.
        /// </summary>
        public static string GetDefualtValue(DbType dbType)
        {
            switch (dbType)
            {
                case DbType.String:
                case DbType.AnsiString:
                case DbType.StringFixedLength:
                case DbType.AnsiStringFixedLength:
                // The results go into SQL text as they are, so string-like values carry their own
                // quotes.
                case DbType.Xml: return "''";
                case DbType.Guid: return "'00000000-0000-0000-0000-000000000000'";
                case DbType.Date:
                case DbType.DateTime: return "'1900-01-01'";
                // "0x" is an empty binary value.
                case DbType.Binary: return "0x";
                // All other types, Boolean included, get 0.
                default: return "0";
            }
        }
    }
}
