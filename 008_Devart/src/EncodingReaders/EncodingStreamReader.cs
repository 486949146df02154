/*
 * Supplies characters to the lexer from a byte stream, choosing the text encoding from a byte
 * order mark and decoding bytes in small chunks into an 8192-character buffer. ReadChar, PeekChar
 * and PeekChar2 refill that buffer on demand, while _bufferStartPosition records the stream byte
 * offset where the buffered characters begin, so GetPosition can turn a character index back into
 * a byte offset. SetPosition seeks the stream and empties the buffer, and Reset uses it to return
 * to the first byte after the mark. The stream must support Length and setting Position.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace EncodingReaders
{
    /// <summary>
    /// Custom StreamReader implementation.
    /// Internal use only.
    /// </summary>
    internal sealed class EncodingStreamReader : Devart.Foundation.SQLServer.IStringReader, IDisposable
    {
        /// <summary>
        /// Keeps state between calls, so a multi-byte character split across two 128-byte reads
        /// still decodes; SetPosition resets it.
        /// </summary>
        private Decoder _decoder;

        private System.IO.Stream _stream;

        private System.Text.Encoding _encoding;
        /// <summary>
        /// UTF-16 needs two bytes per character, which ReadBuffer uses to size each read.
        /// </summary>
        private bool _isUnicode;

        /// <summary>
        /// Created on the first ReadBuffer call with 128 bytes.
        /// </summary>
        private byte[] _byteBuffer;

        private char[] _charBuffer;
        /// <summary>
        /// Count of valid characters in _charBuffer and index of the next one to return.
        /// </summary>
        private int _charLength;
        private int _charPos;
        private long _bufferStartPosition;

        /// <summary>
        /// Byte length of the detected mark, 0 when none matched.
        /// </summary>
        private int _preambleLength;

        /// <summary>
        /// Opens the file read-only; the reader closes the stream in Dispose.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal EncodingStreamReader(string path)
            : this(new FileStream(path, FileMode.Open, FileAccess.Read))
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal EncodingStreamReader(Stream stream)
        {
            _stream = stream;
            // Reads up to 4 bytes from the start of the stream; Reset below moves back to just past
            // the mark.
            _encoding = DetectStreamEncoding(out _preambleLength);
            // The decoder is created before Reset, which calls SetPosition and resets it.
            _decoder = _encoding.GetDecoder();
            _isUnicode = _encoding is UnicodeEncoding;
            _byteBuffer = null;
            _charBuffer = new char[8192];
            _bufferStartPosition = 0;
            Reset();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetPosition(long newPosition)
        {
            // Buffered characters are dropped, so the next read decodes from newPosition.
            _stream.Position = newPosition;
            _bufferStartPosition = newPosition;
            _decoder.Reset();
            _charPos = _charLength = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long GetPosition()
        {
            // Example: UTF-16 text with the buffer starting at byte 2 and 10 characters consumed
            // gives 2 + 20 = 22.
            if (_charPos > 0)
            {
                return _bufferStartPosition + _encoding.GetByteCount(_charBuffer, 0, _charPos);
            }
            return _bufferStartPosition;
        }

        /// <summary>
        /// Reset reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Reset()
        {
            SetPosition(_preambleLength);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Close()
        {
            Dispose(true);
        }

        /// <summary>
        /// Reads a character from reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ReadChar()
        {
            // At end of stream this returns -1 and leaves _charLength at 0, so each later call
            // tries the stream again.
            if (_charLength == 0 || _charPos >= _charLength)
            {
                _bufferStartPosition = _stream.Position;
                _charLength = ReadBuffer(_charBuffer, 0, _charBuffer.Length);
                if (_charLength == 0)
                    return -1;
                _charPos = 0;
            }

            return _charBuffer[_charPos++];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int PeekChar()
        {
            // Same refill as ReadChar, but _charPos is not advanced.
            if (_charLength == 0 || _charPos == _charLength)
            {
                _bufferStartPosition = _stream.Position;
                _charLength = ReadBuffer(_charBuffer, 0, _charBuffer.Length);
                if (_charLength == 0)
                    return -1;
                _charPos = 0;
            }
            return _charBuffer[_charPos];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int PeekChar2()
        {
            // When the current character is the last in the buffer, it moves to slot 0 and the
            // rest of the buffer is refilled after it; _bufferStartPosition is pulled back by that
            // character's byte size so GetPosition still counts from it. Example: at _charPos 8191
            // of 8192, n new characters go into slots 1 to 8191 and _charLength becomes n + 1.
            if (_charLength > 0 && _charPos == _charLength - 1)
            {
                _bufferStartPosition = _stream.Position - _encoding.GetByteCount(_charBuffer, _charPos, 1);
                _charBuffer[0] = _charBuffer[_charPos];
                _charLength = ReadBuffer(_charBuffer, 1, _charBuffer.Length - 1) + 1;
                _charPos = 0;
            }
            else if (_charLength == 0 || _charPos == _charLength)
            {
                _bufferStartPosition = _stream.Position;
                _charLength = ReadBuffer(_charBuffer, 0, _charBuffer.Length);
                if (_charLength == 0)
                    return -1;
                _charPos = 0;
            }

            // Returns -1 when no character follows the current one, including when the refill read
            // nothing.
            if (_charPos + 1 >= _charLength)
                return -1;

            return _charBuffer[_charPos + 1];
        }

        #region private methods

        /// <summary>
        /// Checks the arguments, copies any buffered characters, then decodes the rest straight
        /// into the caller's array. Example: with 5 characters buffered and count 8, 5 are copied
        /// and up to 3 more are decoded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int Read(char[] buffer, int index, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer", "Buffer cannot be null");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "Non-negative number required.");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", "Non-negative number required.");
            }

            if (buffer.Length - index < count)
            {
                throw new ArgumentException("Offset and length were out of bounds for the array or count is greater than the number of elements from index to the end of the source collection.");
            }

            if (_stream == null)
            {
                throw new ObjectDisposedException("Cannot access a closed file.");
            }

            int result = 0;
            if (_charLength > 0 && _charPos < _charLength)
            {
                int buffered = Math.Min(_charLength - _charPos, count);
                Array.Copy(_charBuffer, _charPos, buffer, index, buffered);
                _charPos += buffered;

                if (buffered == count)
                    return buffered;

                index += buffered;
                count -= buffered;
                result = buffered;
            }

            result += ReadBuffer(buffer, index, count);
            // Only reached after the buffer is used up, so resetting it here loses no characters
            // and later ReadChar calls start at the current stream position.
            SetPosition(_stream.Position);
            return result;
        }

        /// <summary>
        /// Decodes up to count characters into buffer from index, reading at most 128 bytes per
        /// stream read: one byte per wanted character, two for UTF-16. Returns count when filled,
        /// fewer at end of stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ReadBuffer(char[] buffer, int index, int count)
        {
            int chars = 0;
            int byteCount = 0;
            int charsLeft = count;

            if (_byteBuffer == null)
            {
                _byteBuffer = new byte[128];
            }

            while (charsLeft > 0)
            {
                byteCount = charsLeft;
                if (_isUnicode)
                    byteCount <<= 1;

                if (byteCount > 128)
                    byteCount = 128;

                byteCount = _stream.Read(_byteBuffer, 0, byteCount);
                // A zero-byte read means end of stream; the result is the number of characters
                // decoded so far.
                if (byteCount == 0)
                    return count - charsLeft;

                chars = _decoder.GetChars(_byteBuffer, 0, byteCount, buffer, index);
                charsLeft -= chars;
                index += chars;
            }

            return count;
        }

        /// <summary>
        /// Streams shorter than 2 bytes are treated as UTF-8 without reading. Otherwise up to 4
        /// bytes are read, any unfilled ones staying zero, and the stream is left after them; the
        /// constructor's Reset seeks back to just after the mark.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Encoding DetectStreamEncoding(out int prefixLen)
        {
            prefixLen = 0;

            if (_stream.Length >= 2)
            {
                byte[] bom = new byte[4];
                _stream.Read(bom, 0, 4);

                return DetectEncoding(bom, out prefixLen);
            }

            return Encoding.UTF8;
        }

        /// <summary>
        /// Order matters: the four-byte little-endian UTF-32 mark is tested before the two-byte
        /// UTF-16 mark it begins with. Example: FF FE 41 00 fails the UTF-32 test and gives
        /// Encoding.Unicode with prefixLen 2. With no match the result is UTF-8 with prefix 0, so
        /// the first bytes are decoded as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Encoding DetectEncoding(byte[] bom, out int prefixLen)
        {
            if (bom == null)
            {
                throw new ArgumentNullException("bom");
            }

            if (bom.Length < 4)
            {
                throw new ArgumentException("BOM must be a 4-bytes array.", "bom");
            }

            prefixLen = 0;

            //                    search sequence                                          in little endian
            // UTF-8             EF BB BF
            // UTF-32(LE)        FF FE 00 00
            // UTF-32(BE)        00 00 FE FF                                              0xFFFE0000
            // UTF-7             2B 2F 76 { 38 | 39 | 2B | 2F }                          { 0x2F||0x2B||0x39||0x38 }76002f2b
            // UTF-16/UCS-2(LE)  FF FE
            // UTF-16/UCS-2(BE)  FE FF
            // GB(2000)          84 31 95 33                                              0x33953184
            
            if (bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF)
            {
                prefixLen = 3;
                return Encoding.UTF8;
            }
            else if (bom[0] == 0xFF && bom[1] == 0xFE && bom[2] == 0 && bom[3] == 0)
            {
                prefixLen = 4;
                return Encoding.UTF32;
            }
            else if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xFE && bom[3] == 0xFF)
            {
                prefixLen = 4;
                return Encoding.GetEncoding(12001);
            }
            else if (bom[0] == 0x2B && bom[1] == 0x2F && bom[2] == 0x76
                && (bom[3] == 0x38 || bom[3] == 0x39 || bom[3] == 0x2B || bom[3] == 0x2F))
            {
                prefixLen = 4;
                return Encoding.UTF7;
            }
            else if (bom[0] == 0x84 && bom[1] == 0x31 && bom[2] == 0x95 && bom[3] == 0x33)
            {
                prefixLen = 4;
                return Encoding.GetEncoding(54936);
            }
            else if (bom[0] == 0xFF && bom[1] == 0xFE)
            {
                prefixLen = 2;
                return Encoding.Unicode;
            }
            else if (bom[0] == 0xFE && bom[1] == 0xFF)
            {
                prefixLen = 2;
                return Encoding.BigEndianUnicode;
            }

            return Encoding.UTF8; // default
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Close and this method both lead to Dispose(true).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dispose(bool disposing)
        {
            // The stream is closed only when disposing; afterwards Read throws
            // ObjectDisposedException because _stream is null.
            if (disposing)
            {
                Stream sm = _stream;
                _stream = null;
                if (sm != null)
                    sm.Close();
            }
            _stream = null;
            _decoder = null;
            _byteBuffer = null;
            _encoding = null;
            _charBuffer = null;
        }

        #endregion
    }
}
