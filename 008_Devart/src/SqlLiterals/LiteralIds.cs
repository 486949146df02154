using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SqlLiterals
{
    internal static class LiteralIds
    {
        /// <summary>
        /// Names that stand for a value (niladic functions and @@ globals), stored as hash values
        /// from HashCalculator like the keyword names.
        /// </summary>
        internal static readonly HashSet<int> Ids;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LiteralIds()
        {
            Ids   = new HashSet<int>();

            FillIds();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillIds()
        {
            string[] names = { "CURRENT_TIMESTAMP", "CURRENT_USER", "SESSION_USER", "SYSTEM_USER", "USER",
                "@@ERROR", "@@IDENTITY", "@@ROWCOUNT", "@@SPID", "@@TRANCOUNT", "@@VERSION" };
            foreach (string name in names)
                Ids.Add(HashFunctions.HashCalculator.ComputeHash(name));
        }
    }
}
