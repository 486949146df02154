using System;
using System.Runtime.CompilerServices;

namespace Devart.Foundation.SQLServer
{
    /// <summary>
    /// StringReader extension for Lexer class.
    /// </summary>
    public sealed class StringReader : IStringReader, IDisposable
    {
        private string _string;
        private int _position;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader(string str)
        {
            _string = str;
            _position = 0;
        }

        /// <summary>
        /// Reads a character returning its code and advances position pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ReadChar()
        {
            // Returns -1 past the end instead of throwing, which the Lexer uses as end of input.
            return (_position >= _string.Length ? -1 : _string[_position++]);
        }

        /// <summary>
        /// Reads a character returning its code and does not change position pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int PeekChar()
        {
            return (_position >= _string.Length ? -1 : _string[_position]);
        }

        /// <summary>
        /// Reads a character with shift=1 to _position returning its code and does not change position pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int PeekChar2()
        {
            // -1 when fewer than two characters remain, so a trailing "N" or "-" is never mistaken
            // for a two-character prefix.
            return (_position >= _string.Length - 1 ? -1 : _string[_position + 1]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Any call after Dispose throws, because _string is dereferenced.
            _string = null;
        }
    }
}
