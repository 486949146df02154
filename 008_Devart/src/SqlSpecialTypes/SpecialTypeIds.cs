using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SqlSpecialTypes
{
    internal static class SpecialTypeIds
    {
        /// <summary>
        /// Names of the server's system data types, stored as hash values from HashCalculator like
        /// the keyword names. Names holding digits are left out, since the Lexer hashes letters only.
        /// </summary>
        internal static readonly HashSet<int> Ids;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static SpecialTypeIds()
        {
            Ids   = new HashSet<int>();

            FillIds();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillIds()
        {
            string[] names = { "BIGINT", "BINARY", "BIT", "CHAR", "CURSOR", "DATE", "DATETIME", "DATETIMEOFFSET",
                "DECIMAL", "FLOAT", "GEOGRAPHY", "GEOMETRY", "HIERARCHYID", "IMAGE", "INT", "MONEY", "NCHAR", "NTEXT",
                "NUMERIC", "NVARCHAR", "REAL", "SMALLDATETIME", "SMALLINT", "SMALLMONEY", "SQL_VARIANT", "SYSNAME",
                "TABLE", "TEXT", "TIME", "TIMESTAMP", "TINYINT", "UNIQUEIDENTIFIER", "VARBINARY", "VARCHAR", "XML" };
            foreach (string name in names)
                Ids.Add(HashFunctions.HashCalculator.ComputeHash(name));
        }
    }
}
