/*
 * Runs a T-SQL script on a SqlConnection synchronously, splitting it at GO keywords found by the
 * Lexer and executing each piece with ExecuteNonQuery on one command with a 3600-second timeout.
 * Any exception stops execution at that piece and is returned through the out parameter instead of
 * being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Devart.Foundation.SQLServer
{
	public sealed class TSQLExecutor : IDisposable
	{
		#region Fields
		// ---------------------------------------------------------------------------------

		private SqlConnection fConnection;
		private string fScript;

		// ---------------------------------------------------------------------------------
		#endregion

		#region Constructor
		// ---------------------------------------------------------------------------------

		public TSQLExecutor(SqlConnection connection, string script)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			// An empty script is rejected with ArgumentNullException as well.
			if (string.IsNullOrEmpty(script))
				throw new ArgumentNullException("script");
			fConnection = connection;
			fScript = script;
		}

		// ---------------------------------------------------------------------------------
		#endregion

		#region Execution
		// ---------------------------------------------------------------------------------

		public bool Execute(out Exception error)
		{
			error = null;
			try
			{
				// Opens only a Closed connection; nothing here closes it afterwards.
				if (fConnection.State == ConnectionState.Closed)
					fConnection.Open();
				int idx = 0;
				using (SqlCommand cmd = fConnection.CreateCommand())
				{
					cmd.CommandTimeout = 3600;
					using (Lexer lexer = new Lexer(new StringReader(fScript)))
						while (lexer.GetNextToken())
						{
							// Uses the lexer so "GO" inside strings or comments does not split the
							// script. The position check skips running a GO with no text before it
							// since the previous one.
							if (lexer.Token == TokenState.Keyword && string.Equals(lexer.TokenString, "GO", StringComparison.OrdinalIgnoreCase))
							{
								// For "A\nGO\nB" with GO at PosStart 2, "A\n" runs, idx moves to
								// PosEnd, and "\nB" runs after the loop.
								cmd.CommandText = fScript.Substring(idx, lexer.PosStart - idx);
								if (idx < lexer.PosStart)
									cmd.ExecuteNonQuery();
								idx = lexer.PosEnd;
							}
						}
					// A whitespace-only tail is skipped, while pieces before a GO run whenever
					// they are non-empty.
					if (idx < fScript.Length)
					{
						string tail = fScript.Substring(idx);
						if (!string.IsNullOrWhiteSpace(tail))
						{
							cmd.CommandText = tail;
							cmd.ExecuteNonQuery();
						}
					}
				}
			}
			catch (Exception e) { error = e; }
			// True only when no exception was caught.
			return error == null;
		}

		// ---------------------------------------------------------------------------------
		#endregion

		#region Public methods
		// ---------------------------------------------------------------------------------

		public void Dispose()
		{
			// Only drops the references; the connection is not closed or disposed.
			fConnection = null;
			fScript = null;
		}

		// ---------------------------------------------------------------------------------
		#endregion
	}
}
