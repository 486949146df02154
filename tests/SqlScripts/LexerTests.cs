/*
 * Checks that the Lexer reports each token's kind, text, start offset, and zero-based line and
 * column. It also checks that a stream without a byte order mark loses none of its first
 * characters.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Devart.Foundation.SQLServer;
using Xunit;

namespace BackEnd.Tests.SqlScripts
{
	public class LexerTests
	{
		static List<string> Tokens(Lexer lexer)
		{
			List<string> tokens = new List<string>();
			while (lexer.GetNextToken())
				tokens.Add(lexer.Token + " " + lexer.TokenString + " " + lexer.PosStart + " " + lexer.LineStart + ":" + lexer.ColStart);
			return tokens;
		}

		[Fact]
		public void Lexer_GivesKeywordsTextStringsCommentsAndNumbersWithPositions()
		{
			// This one script covers a doubled quote inside a string, a line comment ended by
			// \r\n, and a nested block comment that spans lines. Strings and comments come back
			// with empty text, and GO starts at offset 21 because \r\n counts as two characters.
			string script = "select 'a''b' -- go\r\nGO\n/* c/\n /* d */ */ 12.5 and @@rowcount int";
			using (Lexer lexer = new Lexer(new Devart.Foundation.SQLServer.StringReader(script)))
				Assert.Equal(new[] {
					"Text select 0 0:0", "String  7 0:7", "LineComment  14 0:14",
					"Keyword GO 21 1:0",
					"BlockComment  24 2:0",
					"Number  42 3:12", "Keyword and 47 3:17", "Literal @@rowcount 51 3:21", "SpecialType int 62 3:32" }, Tokens(lexer));
		}

		[Fact]
		public void EncodingStreamReader_WithoutByteOrderMark_KeepsFirstCharacters()
		{
			MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes("GO x"));
			using (Lexer lexer = new Lexer(new EncodingReaders.EncodingStreamReader(stream)))
				Assert.Equal(new[] { "Keyword GO 0 0:0", "Text x 3 0:3" }, Tokens(lexer));
		}
	}
}
