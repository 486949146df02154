/*
 * Shared lexer types: token categories, a reader that reads one character or peeks one or two
 * ahead, and a new-line callback taking a character count.
 */
using System;

namespace Devart.Foundation.SQLServer
{
	#region --- Enums ---

	public enum TokenState
	{
		Invalid,
		Number,
		String,
		Identifier,
		Operator,
		Text,
		Keyword,
		Function,
		LineComment,
		BlockComment,
		SpecialType,
		Literal,
	}

	#endregion

	#region --- IStringReader.cs ----------------------------------------------

	public interface IStringReader: IDisposable
	{
		int ReadChar();
		int PeekChar();
		int PeekChar2();
	}

	#endregion

	public delegate void NewLineFoundEventHandler(int charCount);
}
