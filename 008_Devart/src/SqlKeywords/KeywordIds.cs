/*
 * Builds a static set of HashCalculator.ComputeHash values for 16 fixed SQL words, filled once
 * when the class is first used, so code can test whether a word is among them by hashing it and
 * checking membership.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SqlKeywords
{
    internal static class KeywordIds
    {
        internal static readonly HashSet<int> Ids;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static KeywordIds()
        {
            // The set must exist before FillIds adds to it; both run once in the static
            // constructor.
            Ids   = new HashSet<int>();

            FillIds();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillIds()
        {
            // Membership depends only on the hash, so any word with the same hash value as a
            // listed one also tests as present.
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("ALL"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("AND"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("ANY"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("BETWEEN"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("EXISTS"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("IN"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("IS"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("LEFT"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("LIKE"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("NOT"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("OR"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("RIGHT"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("SOME"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("GO"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("NULL"));
            Ids.Add(HashFunctions.HashCalculator.ComputeHash("RESEED"));
        }
    }
}
