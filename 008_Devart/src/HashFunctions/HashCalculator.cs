/*
 * Turns words into 32-bit hashes using two running values, each updated as value * 33 plus the
 * value shifted right by 27, then XORed with two 16-bit characters packed into one int. Character
 * pairs alternate between the two values, and the result is hash1 + hash2 * 1566083941 with normal
 * integer wraparound. ComputeHash hashes a string as given; TryHashIdentifier hashes a char range
 * after uppercasing a to z and rejects any other character than letters, '_' and '@', and the
 * lexer uses it to look words up in its id sets. For an uppercase string of those characters both
 * methods return the same value.
 */
using System.Runtime.CompilerServices;

namespace HashFunctions
{
    /// <summary>
    /// A quite fast hash function.
    /// Hashes ansi test to integer. Can be cast by (uint).
    /// Internal use only.
    /// </summary>
    static internal class HashCalculator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal int ComputeHash(string keyWord)
        {
            // The seed 5381 is placed in both 16-bit halves, and both running values start from
            // it.
            int hash1 = (5381 << 16) + 5381;
            int hash2 = hash1;
            int s;
            int i = 0;
            // Length rounded down to a multiple of 4: each full round puts characters 0 and 1 into
            // hash1 and characters 2 and 3 into hash2.
            int len = keyWord.Length & ~3;

            while (i < len)
            {
                s = keyWord[i] | (keyWord[i + 1] << 16);
                hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ s;

                s = keyWord[i + 2] | (keyWord[i + 3] << 16);
                hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ s;
                
                i += 4;
            }

            // Example: "SELECT" has one full round (S,E into hash1, L,E into hash2) and a tail
            // "CT" mixed into hash1 as one pair; a three-character tail also mixes its last
            // character alone into hash2.
            len = keyWord.Length & 3;
            if (len > 0)
            {
                s = keyWord[i];
                if (len > 1)
                    s |= keyWord[i + 1] << 16;

                hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ s;

                if (len > 2)
                {
                    s = keyWord[i + 2];
                    hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ s;
                }
            }

            return hash1 + (hash2 * 1566083941);
        }

        /// <summary>
        /// Hashes case-insensitive string. Returns false if contains invalid characters.
        /// Supported characters are: letters, '_', '@'
        /// Can also be used for determining if the string is an identifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal bool TryHashIdentifier(char[] str, int ofs, int len, out int result)
        {
            // split word into two blocks to improve identifier recognition
            int hash1 = (5381 << 16) + 5381;
            int hash2 = hash1;
            int current = 0;
            int pos = 0;
            bool block1 = true; // alternate beetween hash1 and hash2
            char ch;

            result = -1;

            // Digits fail this check, so "COL1" returns false and the lexer leaves it a Text
            // token.
            for (int i = 0; i < len; i++)
            {
                ch = str[ofs + i];
                if (ch >= 'a' && ch <= 'z')
                {
                    // a-z - ASCII uppercasing
                    ch = (char)(ch - 'a' + 'A');
                }
                else if (ch < 'A' || ch > 'Z')
                {
                    // '_' or '@'
                    if (ch != '_' && ch != '@')
                        return false;
                }

                // Each pair fills the low then the high 16 bits and is mixed into the current
                // half, after which the next pair goes to the other half, in the same order as
                // ComputeHash.
                if (block1)
                {
                    current |= ch << pos;
                    pos += 16;
                    if (pos == 32)
                    {
                        hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ current;

                        current = 0;
                        pos = 0;
                        block1 = false;
                    }
                }
                else
                {
                    current |= ch << pos;
                    pos += 16;
                    if (pos == 32)
                    {
                        hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ current;

                        current = 0;
                        pos = 0;
                        block1 = true;
                    }
                }
            }

            // Mixes a leftover character or pair into the half that was next; an empty range
            // returns true with the seed-only result.
            if (pos > 0)
            {
                if (block1)
                    hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ current;
                else
                    hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ current;
            }

            result = hash1 + (hash2 * 1566083941);

            return true;
        }
    }
}
