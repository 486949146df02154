/*
 * Runs the script executors against a SqlServerStub, which records the text of each batch it
 * receives. ScriptExecutor works in the background and reports through its Progress, Error and
 * Complete events, so each test subscribes first and then calls the Execute helper, which blocks
 * until Complete fires. The tests check how GO lines split a script, how progress is reported, how
 * the Error handler's ref flag decides whether the run continues, and how Cancel and the two
 * dispose flags behave. The synchronous TSQLExecutor is tested for batch splitting and for the
 * error it returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Devart.Foundation.SQLServer;
using Stubs;
using Xunit;

namespace BackEnd.Tests.SqlScripts
{
	public class ExecutorTests
	{
		/// <summary>Hands out at most two bytes (one UTF-16 character) per read, as a slow stream may.</summary>
		sealed class TrickleStream : MemoryStream
		{
			public TrickleStream(byte[] bytes) : base(bytes) { }
			/// <summary>
			/// Passing at most two bytes per read means the executor must put each UTF-16 character
			/// together across several reads.
			/// </summary>
			public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 2)); }
			public override int Read(Span<byte> buffer) { return base.Read(buffer.Slice(0, Math.Min(buffer.Length, 2))); }
		}

		static (bool canceled, IList<Exception> errors) Execute(ScriptExecutor executor)
		{
			bool canceled = false;
			IList<Exception> errors = null;
			ManualResetEventSlim done = new ManualResetEventSlim();
			// The handler stores the results before calling Set, so they are ready once Wait
			// returns.
			executor.Complete += (c, e) => { canceled = c; errors = e; done.Set(); };
			executor.Start();
			// This fails after 20 seconds if Complete never fires, so the test does not hang.
			Assert.True(done.Wait(20000));
			return (canceled, errors);
		}

		static ScriptExecutor Create(SqlServerStub stub, string script)
		{
			// Both dispose flags are true, so disposing the executor also disposes the connection
			// and the stream.
			return new ScriptExecutor(new SqlConnection(stub.ConnectionString), true, new MemoryStream(Encoding.UTF8.GetBytes(script)), true, null);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ScriptExecutor_SendsGoSeparatedBatchesInOrderAndReaches100(bool trickle)
		{
			// The script is UTF-16 with its byte order mark. "GOTO x" is not a separator, but the
			// indented lowercase "  go" is. Each batch keeps the newline before its GO line and
			// any spaces that come before the GO.
			byte[] bytes = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("SELECT 1\r\nGO\r\nGOTO x\nx: SELECT 2\n  go\nSELECT 3")).ToArray();
			List<float> progress = new List<float>();
			using (SqlServerStub stub = new SqlServerStub())
			using (ScriptExecutor executor = new ScriptExecutor(new SqlConnection(stub.ConnectionString), true, trickle ? new TrickleStream(bytes) : new MemoryStream(bytes), true, null))
			{
				executor.Progress += p => progress.Add(p);
				var result = Execute(executor);
				Assert.Equal(new[] { "SELECT 1\r\n", "GOTO x\nx: SELECT 2\n  ", "SELECT 3" }, stub.Batches);
				Assert.False(result.canceled);
				Assert.Empty(result.errors);
				// There is one progress report per batch. The first equals 20 bytes of the total,
				// which is the UTF-16 size of "SELECT 1\r\n", and the last is exactly 100.
				Assert.Equal(3, progress.Count);
				Assert.Equal(100.0 * 20 / bytes.Length, progress[0], 3);
				Assert.Equal(100f, progress[2]);
				// Once the run is complete, WaitComplete(0) returns true right away, and it does
				// so again on a second call.
				Assert.True(executor.WaitComplete(0) && executor.WaitComplete(0));
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ScriptExecutor_RaisErrorRaisesErrorAndCanContinueDecides(bool canContinue)
		{
			using (SqlServerStub stub = new SqlServerStub())
			using (ScriptExecutor executor = Create(stub, "SELECT 1\nGO\nRAISERROR('bad', 16, 1)\nGO\nSELECT 3"))
			{
				string failed = null;
				// The handler receives the failing batch text and its exception, and the value it
				// writes to go decides whether the remaining batches run.
				executor.Error += (string script, Exception error, ref bool go) => { failed = script + error.Message; go = canContinue; };
				var result = Execute(executor);
				Assert.Equal("RAISERROR('bad', 16, 1)\nbad", failed);
				// When canContinue is false, "SELECT 3" is never sent, and the run reports itself
				// as canceled.
				Assert.Equal(canContinue ? 3 : 2, stub.Batches.Length);
				Assert.Equal(!canContinue, result.canceled);
				Assert.Equal("bad", Assert.Single(result.errors).Message);
			}
		}

		[Fact]
		public void ScriptExecutor_CancelStopsTheRun()
		{
			using (SqlServerStub stub = new SqlServerStub())
			using (ScriptExecutor executor = Create(stub, "SELECT 1\nGO\nSELECT 2\nGO\nSELECT 3"))
			{
				// Cancel is called from the first progress report, so only the first batch reaches
				// the server.
				executor.Progress += p => executor.Cancel();
				var result = Execute(executor);
				Assert.True(result.canceled);
				Assert.Equal(new[] { "SELECT 1\n" }, stub.Batches);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ScriptExecutor_DisposeFollowsItsFlags(bool dispose)
		{
			using (SqlServerStub stub = new SqlServerStub())
			using (SqlConnection connection = new SqlConnection(stub.ConnectionString))
			{
				MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes("SELECT 1"));
				// The same flag governs both the connection and the stream. When it is true, both
				// are disposed; when it is false, the stream stays readable and the connection
				// stays Open.
				ScriptExecutor executor = new ScriptExecutor(connection, dispose, stream, dispose, null);
				Execute(executor);
				executor.Dispose();
				Assert.Equal(!dispose, stream.CanRead);
				Assert.Equal(dispose ? ConnectionState.Closed : ConnectionState.Open, connection.State);
			}
		}

		[Fact]
		public void TSQLExecutor_SplitsAtGoLinesAndRunsEachBatch()
		{
			using (SqlServerStub stub = new SqlServerStub())
			using (SqlConnection connection = new SqlConnection(stub.ConnectionString))
			{
				Exception error;
				// A leading GO produces no empty batch. A GO inside a string, a line comment or a
				// block comment does not split the script, but a GO that follows a block comment
				// on the same line does.
				Assert.True(new TSQLExecutor(connection, "GO\nSELECT 1\nGO\nSELECT 'GO' -- GO\n/* GO */GO\nSELECT 3\n").Execute(out error), error?.Message);
				Assert.Equal(new[] { "\nSELECT 1\n", "\nSELECT 'GO' -- GO\n/* GO */", "\nSELECT 3\n" }, stub.Batches);
			}
		}

		[Fact]
		public void TSQLExecutor_ReturnsFalseWithTheServersError()
		{
			using (SqlServerStub stub = new SqlServerStub())
			using (SqlConnection connection = new SqlConnection(stub.ConnectionString))
			{
				Exception error;
				// Execution stops at the first failing batch, returns false, and hands back the
				// server's SqlException.
				Assert.False(new TSQLExecutor(connection, "RAISERROR('bad', 16, 1)\nGO\nSELECT 2").Execute(out error));
				Assert.Equal("bad", Assert.IsType<SqlException>(error).Message);
				Assert.Single(stub.Batches);
			}
		}
	}
}
