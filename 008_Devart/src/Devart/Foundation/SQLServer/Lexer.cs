/*
 * Splits SQL text, read one character at a time through IStringReader, into tokens: numbers,
 * quoted strings, bracketed identifiers, line and block comments, single operator characters, and
 * words, which are classed as keywords, special types or literals by hash lookup. GetNextToken
 * either continues the token kind held in _toState or calls ReadNextChar, which skips blanks and
 * line breaks and picks a Process method from the first one or two characters. Every consumed
 * character goes through SkipChar or SkipReturn, which keep the end line, column and position
 * counters that the next token starts from. Scanning stops once the column passes the break index
 * given to Reset, and a cut-off token can be continued by passing its State back to Reset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using HashFunctions;

namespace Devart.Foundation.SQLServer
{
    /// <summary>
    /// Identifier lexer. Can also be used to split SQL code by delimiters.
    /// 
    /// Usage:
    ///   1. Create lexer instance and set all required parameters - break function, etc...
    ///   2. Use GetNextToken(), Token, TokenString, etc to extract tokens from input stream.
    /// </summary>
    public sealed class Lexer : IDisposable
    {
        /// <summary>
        /// Source of characters; the lexer only peeks one or two characters ahead and reads
        /// forward, never moving back.
        /// </summary>
        private IStringReader _reader;
        /// <summary>
        /// Besides digits, the one character ProcessNumber accepts, so "3.14" is one Number token.
        /// </summary>
        private char _disposeChar = '.';
        private char _dataTypeCharStart = '[';
        private char _dataTypeCharEnd = ']';
        /// <summary>
        /// Opens and closes String tokens; a doubled quote inside a string stays part of it.
        /// </summary>
        private char _textDelimiter = '\'';
        /// <summary>
        /// ReadNextChar uses these two characters as the start of a LineComment token, which runs
        /// to the end of the line.
        /// </summary>
        private string _blockComment = "--";
        /// <summary>
        /// ReadNextChar uses these two characters as the start of a BlockComment token, and
        /// ProcessBlockCommentNextChar uses them to count nested openings.
        /// </summary>
        private string _lineCommentStart = "/*";
        /// <summary>
        /// Two characters that close a BlockComment token, or one nesting level of it.
        /// </summary>
        private string _lineCommentEnd = "*/";

        /// <summary>
        /// Word id sets; ProcessText checks them in this order, so a hash found in more than one
        /// set takes the first match.
        /// </summary>
        private HashSet<int> _keywordHash;
        private HashSet<int> _specialTypeKeywordHash;
        private HashSet<int> _literalKeywordHash;
        /// <summary>
        /// Holds at most the first _maxStringLength characters of a Text token; other token kinds
        /// leave _textLen at 0.
        /// </summary>
        private char[] _text;
        private int _textLen;
        /// <summary>
        /// Low 8 bits hold the TokenState; bits 8 to 15 hold the block comment nesting depth.
        /// </summary>
        private int _state;
        /// <summary>
        /// Line and column of the current token's start and end; columns go back to 0 after each
        /// line break.
        /// </summary>
        private int _lineStart;
        private int _lineEnd;
        private int _colStart;
        private int _colEnd;
        /// <summary>
        /// Character offsets counted since Reset; unlike columns they include line break
        /// characters, so "\r\n" adds 2.
        /// </summary>
        private int _posStart;
        private int _posEnd;
        /// <summary>
        /// Capacity of _text; a longer word is cut short in TokenString and is never matched as a
        /// keyword.
        /// </summary>
        private const int _maxStringLength = 34;
        /// <summary>
        /// Column after which every scanning loop stops, or -1 for no limit.
        /// </summary>
        private int _breakCharIndex;
        /// <summary>
        /// Token kind the next GetNextToken call continues; it is used once, then set to Invalid.
        /// </summary>
        private int _toState;
        private NewLineFoundEventHandler _newLineFoundEvent;

        /// <summary>
        /// This event is called when end-of-line detected.
        /// </summary>
        public event NewLineFoundEventHandler NewLineFound
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Compare-and-swap loop: if another thread replaced the delegate between the read
                // and the swap, the combine is redone on the new value.
                NewLineFoundEventHandler original;
                NewLineFoundEventHandler combined;
                do
                {
                    original = _newLineFoundEvent;
                    combined = (NewLineFoundEventHandler)Delegate.Combine(original, value);
                }
                while (Interlocked.CompareExchange(ref _newLineFoundEvent, combined, original) != original);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                NewLineFoundEventHandler original;
                NewLineFoundEventHandler combined;
                do
                {
                    original = _newLineFoundEvent;
                    combined = (NewLineFoundEventHandler)Delegate.Remove(original, value);
                }
                while (Interlocked.CompareExchange(ref _newLineFoundEvent, combined, original) != original);
            }
        }

        /// <summary>
        /// Current Token.
        /// </summary>
        public TokenState Token
        {
            // Masks off the nesting depth kept in the upper bits of _state.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (TokenState)(_state & 0xff); }
        }

        /// <summary>
        /// Current Token string.
        /// </summary>
        public string TokenString
        {
            // Only Text tokens fill _text, so numbers, strings, identifiers and comments give null
            // here; their extent comes from PosStart and PosEnd.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _textLen > 0 ? new string(_text, 0, _textLen) : null; }
        }

        /// <summary>
        /// Full state including the block comment depth, suitable for passing to Reset to continue
        /// a cut-off comment.
        /// </summary>
        public int State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _state; }
        }

        public int LineStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lineStart; }
        }

        public int LineEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lineEnd; }
        }

        public int ColStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _colStart; }
        }

        public int ColEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _colEnd; }
        }

        public int PosStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _posStart; }
        }

        public int PosEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _posEnd; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reader">Text stream reader.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Lexer(IStringReader reader)
        {
            // The id sets come from static holders; Dispose only drops these references.
            _keywordHash = SqlKeywords.KeywordIds.Ids;
            _specialTypeKeywordHash = SqlSpecialTypes.SpecialTypeIds.Ids;
            _literalKeywordHash = SqlLiterals.LiteralIds.Ids;

            _lineCommentStart = "/*";
            _lineCommentEnd = "*/";

            // Allocated once and reused for every token.
            _text = new char[_maxStringLength];
            _reader = reader;
            Reset();
        }

        /// <summary>
        /// Disposer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // With the reader and buffer set to null, later GetNextToken calls throw
            // NullReferenceException.
            _reader = null;

            _keywordHash = null;
            _specialTypeKeywordHash = null;
            _literalKeywordHash = null;
            _text = null;
        }

        /// <summary>
        /// Resets lexer to the start state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            Reset(0, -1);
        }

        /// <summary>
        /// Resets lexer.
        /// </summary>
        /// <param name="toState"></param>
        /// <param name="breakCharIndex">Position at which GetNextToken() function exits. Can be -1 to read whole source.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset(int toState, int breakCharIndex)
        {
            // Counters restart at zero here, but the reader is not moved, so lines and columns
            // count from wherever the reader now is.
            _breakCharIndex = breakCharIndex;
            _toState = toState;
            _state = 0;
            _lineStart = 0;
            _colStart = 0;
            _lineEnd = 0;
            _colEnd = 0;
            _textLen = 0;
            _posStart = 0;
            _posEnd = 0;
        }

        /// <summary>
        /// Advance to next token.
        /// </summary>
        /// <returns>False on EOF.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetNextToken()
        {
            // The new token starts where the previous one ended.
            _lineStart = _lineEnd;
            _colStart = _colEnd;
            _textLen = 0;
            // Takes the pending state once; setting Invalid sends the following call through
            // ReadNextChar unless Reset sets a state again.
            _state = _toState;
            _toState = (int)TokenState.Invalid;
            _posStart = _posEnd;

            // A continued token is read without its opening marker, e.g. a BlockComment continued
            // on a new line still takes its nesting depth from the state given to Reset.
            switch (Token)
            {
                case TokenState.Number:
                    ProcessNumber();
                    break;
                case TokenState.String:
                    ProcessStringNextChar();
                    break;
                case TokenState.Text:
                    ProcessText();
                    break;
                case TokenState.Identifier:
                    ProcessIdentifierNextChar();
                    break;
                case TokenState.LineComment:
                    ProcessLineComment();
                    break;
                case TokenState.BlockComment:
                    ProcessBlockCommentNextChar();
                    break;
                default:
                    ReadNextChar();
                    break;
            }

            // False only when no token was found and the reader is empty, so a token ending at the
            // very end of input still returns true and the next call returns false. The new-line
            // event fires once more so the last line's length is reported.
            if (Token == TokenState.Invalid && _reader.PeekChar() == -1)
            {
                if (_newLineFoundEvent != null)
                    _newLineFoundEvent(_colEnd);

                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadNextChar()
        {
            int ch;
            char chx;

            for (; ; )
            {
                // Moves the token start past each skipped blank so the column points at the first
                // real character.
                _colStart = _colEnd;

                ch = _reader.PeekChar();
                if (ch == -1)
                    return;

                // Returning here leaves the state as it was on entry, with no token read.
                if (_breakCharIndex != -1 && _colEnd > _breakCharIndex)
                    return;

                chx = (char)ch;

                if (IsSpace(chx))
                {
                    SkipChar();
                    _posStart = _posEnd;
                    continue;
                }

                if (IsReturn(chx))
                {
                    SkipReturn();
                    _lineStart = _lineEnd;
                    _posStart = _posEnd;
                    continue;
                }

                break;
            }

            if (IsDigit(chx))
            {
                _state = (int)TokenState.Number;
                ProcessNumber();
                return;
            }

            if (chx == _textDelimiter)
            {
                _state = (int)TokenState.String;
                SkipChar();
                ProcessStringNextChar();
                return;
            }
            else if ((chx == 'N') && (_reader.PeekChar2() == _textDelimiter))
            {
                // Reached for N followed by the quote, as in N'abc'; both are skipped so the
                // string body starts after the quote.
                _state = (int)TokenState.String;
                SkipChar();
                SkipChar();
                ProcessStringNextChar();
                return;
            }

            // The opening bracket is skipped here; ProcessIdentifierNextChar consumes up to and
            // including the closing one.
            if (chx == _dataTypeCharStart)
            {
                _state = (int)TokenState.Identifier;
                SkipChar();
                ProcessIdentifierNextChar();
                return;
            }

            if (chx == _blockComment[0] && _reader.PeekChar2() == _blockComment[1])
            {
                _state = (int)TokenState.LineComment;

                SkipChar();
                SkipChar();

                ProcessLineComment();
                return;
            }

            if (chx == _lineCommentStart[0] && _reader.PeekChar2() == _lineCommentStart[1])
            {
                _state = (int)TokenState.BlockComment;

                SkipChar();
                SkipChar();

                ProcessBlockCommentNextChar();
                return;
            }

            // Each operator character is a one-character Text token, so ">=" yields two tokens.
            if (IsSpecialCharacter(chx))
            {
                SkipChar();

                if (_colEnd - _colStart < _maxStringLength)
                    _text[_textLen++] = chx;

                _state = (int)TokenState.Text;
                return;
            }

            // Anything else, such as a letter, '_', '@' or '.', starts a word read by ProcessText.
            _state = (int)TokenState.Text;
            ProcessText();
        }

        /// <summary>
        /// Consumes digits and '.' only, so "1.2.3" is one Number, while "12abc" gives a Number
        /// "12" followed by a word "abc". A leading '.' never starts a number, since ReadNextChar
        /// tests only IsDigit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessNumber()
        {
            for (; ; )
            {
                int ch = _reader.PeekChar();
                if (ch == -1)
                    break;

                if (_breakCharIndex != -1 && _colEnd > _breakCharIndex)
                    return;

                char chx = (char)ch;

                if (!IsDigit(chx) && chx != _disposeChar)
                    return;

                SkipChar();
            }
        }

        /// <summary>
        /// Consumes a string body through its closing quote, line breaks included, and runs to the
        /// end of input if none comes. For a doubled quote the first is skipped at the check and
        /// the second by the SkipChar below, so 'it''s' ends only at its last quote.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessStringNextChar()
        {
            for (; ; )
            {
                int ch = _reader.PeekChar();
                if (ch == -1)
                    break;

                if (_breakCharIndex != -1 && _colEnd > _breakCharIndex)
                    return;

                char chx = (char)ch;

                if (IsReturn(chx))
                {
                    SkipReturn();
                    continue;
                }

                if (chx == _textDelimiter)
                {
                    SkipChar();

                    // Need to skip next Quote character
                    if (_reader.PeekChar() != _textDelimiter)
                        return;
                }

                SkipChar();
            }
        }

        /// <summary>
        /// Same scheme for bracketed names: "]]" stays inside the identifier, so [a]]b] is one
        /// token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessIdentifierNextChar()
        {
            for (; ; )
            {
                int ch = _reader.PeekChar();
                if (ch == -1)
                    break;

                if (_breakCharIndex != -1 && _colEnd > _breakCharIndex)
                    return;

                char chx = (char)ch;

                if (IsReturn(chx))
                {
                    SkipReturn();
                    continue;
                }

                if (chx == _dataTypeCharEnd)
                {
                    SkipChar();

                    if (_reader.PeekChar() != _dataTypeCharEnd)
                        return;
                }

                SkipChar();
            }
        }

        /// <summary>
        /// Collects a word until a blank, line break, operator, quote, '[' or comment start, then
        /// looks up its hash. Words of 34 or more characters skip the lookup, and TryHashIdentifier
        /// fails for any word holding digits or characters other than letters, '_' and '@', so such
        /// words stay Text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessText()
        {
            int hash, ch;
            char ch2;

            for (; ; )
            {
                ch = _reader.PeekChar();
                if (ch == -1 || _breakCharIndex != -1 && _colEnd > _breakCharIndex)
                {
                    break;
                }

                ch2 = (char)ch;

                if ((ch2 == _blockComment[0] && _reader.PeekChar2() == _blockComment[1]) ||
                    (ch2 == _lineCommentStart[0] && _reader.PeekChar2() == _lineCommentEnd[1]) ||
                    IsSpace(ch2) || IsReturn(ch2) || IsSpecialCharacter(ch2) || ch2 == _textDelimiter || ch2 == _dataTypeCharStart)
                    break;
                
                if (_colEnd - _colStart < _maxStringLength)
                    _text[_textLen++] = ch2;

                SkipChar();
            }

            // Case does not matter, since TryHashIdentifier uppercases a to z: "select" and
            // "SELECT" both become Keyword if that id is in the set.
            if ((_colEnd - _colStart < _maxStringLength) &&
                HashCalculator.TryHashIdentifier(_text, 0, _textLen, out hash))
            {
                if (_keywordHash.Contains(hash))
                    _state = (int)TokenState.Keyword;
                else if (_specialTypeKeywordHash.Contains(hash))
                    _state = (int)TokenState.SpecialType;
                else if (_literalKeywordHash.Contains(hash))
                    _state = (int)TokenState.Literal;
            }
        }

        /// <summary>
        /// Stops before the line break without consuming it, so the next ReadNextChar handles it
        /// and fires the new-line event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessLineComment()
        {
            for (; ; )
            {
                int ch = _reader.PeekChar();
                if (ch == -1)
                    break;

                if (_breakCharIndex != -1 && _colEnd > _breakCharIndex)
                    return;

                char chx = (char)ch;

                if (IsReturn(chx))
                    return;

                SkipChar();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessBlockCommentNextChar()
        {
            for (; ; )
            {
                int ch = _reader.PeekChar();
                if (ch == -1)
                    break;

                if (_breakCharIndex != -1 && _colEnd > _breakCharIndex)
                    return;

                char chx = (char)ch;

                if (IsReturn(chx))
                {
                    SkipReturn();
                    continue;
                }

                // The '/' is skipped here; if '*' follows, depth rises and the SkipChar at the
                // loop's end consumes the '*', otherwise the loop continues without a second skip.
                if (chx == _lineCommentStart[0])
                {
                    SkipChar();

                    if (_reader.PeekChar() == _lineCommentStart[1])
                    {
                        int current = ((_state) >> 8) & 0xff;
                        current++;
                        // Depth is masked to 8 bits, so a 256th nested opening wraps it back to 0.
                        _state = ((current & 0xff) << 8) | (int)TokenState.BlockComment;
                    }
                    else
                        continue;
                }
                else if (chx == _lineCommentEnd[0] && _reader.PeekChar2() == _lineCommentEnd[1])
                {
                    // Skips the '*'; the '/' is skipped just below on return, or by the SkipChar
                    // at the loop's end.
                    SkipChar();

                    int nc = ((_state >> 8) & 0xff);
                    if (nc == 0)
                    {
                        SkipChar();
                        return;
                    }

                    nc--;
                    _state = ((nc & 0xff) << 8) | (int)TokenState.BlockComment;
                }

                SkipChar();
            }
        }

        /// <summary>
        /// Moves one character along the current line; line breaks go through SkipReturn instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SkipChar()
        {
            _reader.ReadChar();
            _posEnd++;
            _colEnd++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDigit(char ch)
        {
            return (ch >= '0' && ch <= '9');
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsReturn(char ch)
        {
            return (ch == '\n' || ch == '\r');
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSpecialCharacter(char ch)
        {
            switch (ch)
            {
                case '(':
                case ')':
                case '*':
                case '=':
                case ':':
                case ',':
                case ';':
                case '+':
                case '-':
                case '/':
                case '<':
                case '>':
                case '!':
                case '~':
                case '^':
                case '|':
                case '%':
                case '&':
                    return true;

                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSpace(char ch)
        {
            // Only space and tab count as blanks; other whitespace characters reach ProcessText as
            // part of a word.
            return (ch == ' ' || ch == '\t');
        }

        /// <summary>
        /// Consumes one line break, treating "\r\n" as a single break. The event receives the
        /// column where the line ended, before the column resets to 0 and the line count rises.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SkipReturn()
        {
            char ch = (char)_reader.ReadChar();
            _posEnd++;

            if (ch == '\r' && _reader.PeekChar() == '\n')
            {
                _reader.ReadChar();
                _posEnd++;
            }

            if (_newLineFoundEvent != null)
                _newLineFoundEvent(_colEnd);

            _lineEnd++;
            _colEnd = 0;
        }
    }
}
