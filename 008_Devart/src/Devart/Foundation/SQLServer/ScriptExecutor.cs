/*
 * Runs a SQL script stream against a SqlConnection as batches split at GO lines, using two threads
 * started by Start: one reads and splits the text, the other executes. The reader hands batches
 * over through the single fScriptBatch slot, guarded by two auto-reset events, so at most one
 * batch waits while another runs. Progress is the share of stream bytes consumed up to each GO and
 * is reported as a percentage after each batch. Cancel, a read failure, or a batch error the
 * handler does not allow past stops both threads. The Complete event then reports cancellation and
 * the recorded errors, and WaitComplete lets callers block until that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Data;

namespace Devart.Foundation.SQLServer
{
	public sealed class ScriptExecutor : IDisposable
	{
		private SqlConnection fConnection;
		private SqlCommand fCommand;
		/// <summary>
		/// Dispose releases the connection, and the stream by fDisposeStream, only when these flags
		/// are true; otherwise the caller keeps ownership.
		/// </summary>
		private bool fDisposeConnection;
		private Stream fScriptStream;
		private bool fDisposeStream;
		private StreamReader fScriptReader;
		private Encoding fEncoding;
		/// <summary>
		/// Set by Cancel and read by both threads between steps; volatile so each thread sees the
		/// change without locks.
		/// </summary>
		private volatile bool fCancelRequested;
		private volatile float fCompletePercent = 0;
		private volatile bool fComplete = false;
		/// <summary>
		/// Set by the executing thread when it finishes, not by the reader; WaitComplete waits on
		/// it.
		/// </summary>
		private ManualResetEvent readThreadExitEvent;
		private volatile bool fIsLastBatch = false;
		/// <summary>
		/// The one batch handed from reader to executor; null means the slot is empty.
		/// </summary>
		private string fScriptBatch = null;
		private float fScriptBatchCompletePercent = 0;
		private AutoResetEvent fReadThreadBatchReadyEvent;
		private List<Exception> fErrors;
		private AutoResetEvent fBatchReleasedEvent;
		private PreExecBatchHandler fPreExecBatch;
		private ExecBatchErrorHandler fErrorHandler;
		private ScriptExecutorProgress fProgress;
		private ScriptExecutorComplete fComplited;
		private bool continueOnError;

		#region Constructor

		public ScriptExecutor(SqlConnection connection, bool disposeConnection, Stream scriptStream, bool disposeStream, Encoding encoding)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			if (scriptStream == null)
				throw new ArgumentNullException("scriptStream");
			fConnection = connection;
			fCommand = connection.CreateCommand();
			fDisposeConnection = disposeConnection;
			fScriptStream = scriptStream;
			fDisposeStream = disposeStream;
			if (encoding == null)
				fScriptReader = new StreamReader(scriptStream, true);
			else
				fScriptReader = new StreamReader(scriptStream, encoding);
			// With no encoding given, the reader detects it from a byte order mark on its first read;
			// the read thread then takes its encoding to turn character counts into byte counts for
			// progress.
			readThreadExitEvent = new ManualResetEvent(false);
			// Starts signaled so the reader can hand over its first batch without waiting;
			// afterwards the executor signals it each time it empties the slot.
			fBatchReleasedEvent = new AutoResetEvent(true);
			fReadThreadBatchReadyEvent = new AutoResetEvent(false);
			fErrors = new List<Exception>();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A batch may start only after a line break, optionally followed by spaces or tabs. The
		/// two characters G and O in that position, not followed by a letter, digit or '_', end the
		/// current batch.
		/// </summary>
		private void ReadScriptThreadProc()
		{
			// Both constants count characters, not bytes; the buffer grows by 4K only when
			// unscanned text would overflow it.
			const int bufSizeIncFactor = 512 * 1024;
			const int readMinBytes = 4 * 1024;
			try
			{
				char[] buffer = new char[bufSizeIncFactor];
				bool canStartBatch = true;
				bool skipNextNewLine = false;
				// Bytes of the stream consumed by batches already split off; the base for the
				// progress fraction.
				long charsRed = 0;
				int bufferLastIndex = 0;
				// Start of the current batch in buffer; moves past line breaks skipped after a GO.
				int batchStartIndex = 0;
				int chInd = 0;
				while (!fCancelRequested)
				{
					int availableSize = bufferLastIndex - chInd;
					// Keeps at least three characters ahead so the two characters after G can be
					// checked. Reading stops only when nothing is left to look at.
					if (availableSize < 3)
					{
						int newSize = bufferLastIndex + readMinBytes;
						if (buffer.Length < newSize)
							Array.Resize<char>(ref buffer, newSize);
						int red = fScriptReader.Read(buffer, bufferLastIndex, readMinBytes);
						fEncoding = fScriptReader.CurrentEncoding;
						// Stops only when the stream is exhausted and nothing is left to scan;
						// with one or two characters left, scanning goes on so a trailing GO still
						// counts.
						if (red == 0 && availableSize == 0)
							break;
						bufferLastIndex += red;
						availableSize += red;
						// Data arrived but not enough for the three-character look-ahead, so read
						// again.
						if (red > 0 && availableSize < 3)
							continue;
					}
					char c = buffer[chInd];
					// Line breaks right after a GO are kept out of the next batch by moving its
					// start past them.
					if (skipNextNewLine)
					{
						if (c == '\r' || c == '\n')
						{
							batchStartIndex++;
							chInd++;
							continue;
						}
						skipNextNewLine = false;
					}
					if (canStartBatch)
					{
						// availableSize is below 3 here only at end of stream, so availableSize ==
						// 2 accepts GO as the script's last two characters.
						if ((c == 'G' || c == 'g') && availableSize > 1)
						{
							char c2 = buffer[chInd + 1];
							// For example, "GO;" or "GO" followed by a space ends a batch, while
							// "GOTO" and "GO_1" do not.
							if ((c2 == 'O' || c2 == 'o') && (availableSize == 2 || !char.IsLetterOrDigit(buffer[chInd + 2]) && buffer[chInd + 2] != '_'))
							{
								int batchEndIndex = chInd;
								string script = new string(buffer, batchStartIndex, batchEndIndex - batchStartIndex);
								// Bytes from buffer start up to GO in the reader's encoding. With
								// a 1000-byte single-byte script, charsRed 0 and GO at index 250,
								// the fraction is 0.25, later shown as 25.
								int byteCount = fEncoding.GetByteCount(buffer, 0, batchEndIndex);
								float scriptBatchCompletePercent;
								try { scriptBatchCompletePercent = (float)(charsRed + (float)byteCount) / (float)fScriptStream.Length; }
								catch { scriptBatchCompletePercent = 1; }
								ExecScriptBatch(script, scriptBatchCompletePercent);
								// Cancel releases ExecScriptBatch without storing the batch, so
								// stop before touching buffer state.
								if (fCancelRequested)
									break;
								charsRed += byteCount;
								skipNextNewLine = true;
								// Moves the unscanned text after GO to the buffer start, so the
								// buffer holds only the next batch and never fills with finished
								// ones.
								Array.Copy(buffer, batchEndIndex + 2, buffer, 0, availableSize - 2);
								bufferLastIndex -= batchEndIndex + 2;
								chInd = 0;
								batchStartIndex = 0;
								continue;
							}
						}
						else
							canStartBatch = c == ' ' || c == '\t';
					}
					if (!canStartBatch)
						canStartBatch = c == '\r' || c == '\n';
					chInd++;
				}
				// Whatever follows the last GO runs as the final batch at fraction 1.
				if (bufferLastIndex > 0 && !fCancelRequested)
					ExecScriptBatch(new string(buffer, batchStartIndex, bufferLastIndex - batchStartIndex), 1.0f);
			}
			catch (Exception e)
			{
				fErrors.Add(e);
				// A read failure always cancels; the handler gets a null script and its answer is
				// ignored.
				bool continueOnError = false;
				if (fErrorHandler != null)
					fErrorHandler(null, e, ref continueOnError);
				Cancel();
			}
			finally
			{
				// Marks the end and wakes the executor even after failure or cancel, so it never
				// waits for a batch that will not come.
				fIsLastBatch = true;
				fReadThreadBatchReadyEvent.Set();
			}
		}

		private void ExecScriptBatch(string script, float completePercent)
		{
			// Blocks until the executor has taken the previous batch, so the slot never holds two.
			fBatchReleasedEvent.WaitOne();
			if (fCancelRequested)
				return;
			fScriptBatch = script;
			fScriptBatchCompletePercent = completePercent;
			fReadThreadBatchReadyEvent.Set();
		}

		private void ExecScriptThreadProc()
		{
			try
			{
				while (true)
				{
					// Checked before waiting because the reader's final Set can merge with the Set
					// for the last batch on the auto-reset event; waiting again would then block
					// forever.
					if (fIsLastBatch && fScriptBatch == null)
						break;
					fReadThreadBatchReadyEvent.WaitOne();
					if (fCancelRequested || (fIsLastBatch && fScriptBatch == null))
						break;
					string script = fScriptBatch;
					float completePercent = fScriptBatchCompletePercent;
					// Empties and releases the slot before running, so the reader can split the
					// next batch during execution.
					fScriptBatch = null;
					fBatchReleasedEvent.Set();
					// A handler may rewrite the script; making it null or empty skips execution
					// but still advances progress.
					if (fPreExecBatch != null)
						fPreExecBatch(ref script);
					if (!string.IsNullOrEmpty(script))
					{
						try
						{
							// Opens the connection lazily, on the first batch that has text to
							// run.
							if ((fConnection.State & ConnectionState.Open) != ConnectionState.Open)
								fConnection.Open();
							fCommand.CommandText = script;
							// Reads through every row of every result set so that errors raised
							// later in the batch come through and the cancel flag is checked
							// between rows.
							using (var reader = fCommand.ExecuteReader())
								do
									if (reader.IsClosed)
										break;
								while ((reader.Read() || reader.NextResult()) && !fCancelRequested);
						}
						catch (Exception e)
						{
							// Errors after Cancel come from the cancelled command and are not
							// recorded.
							if (fCancelRequested)
								break;
							fErrors.Add(e);
							// The handler starts from ContinueOnError and may change it for this
							// error.
							bool continueOnError = ContinueOnError;
							if (fErrorHandler != null)
								fErrorHandler(script, e, ref continueOnError);
							if (!continueOnError)
							{
								Cancel();
								break;
							}
						}
					}
					if (fCancelRequested)
						break;
					// Scales the 0..1 fraction to a 0..100 percent.
					fCompletePercent = completePercent * 100;
					if (fProgress != null)
						fProgress(fCompletePercent);
				}
			}
			finally
			{
				// A normal finish reports 100 even when the last fraction was lower; a cancelled
				// run keeps its last value.
				if (!fCancelRequested)
					fCompletePercent = 100;
				fComplete = true;
				readThreadExitEvent.Set();
				// Complete runs on the executing thread after the wait event is set, so
				// WaitComplete can return before the handlers finish.
				if (fComplited != null)
					fComplited(fCancelRequested, fErrors);
			}
		}

		#endregion

		#region Public Methods

		public void Dispose()
		{
			if (fDisposeConnection)
				fConnection.Dispose();
			if (fDisposeStream)
				fScriptStream.Dispose();
		}

		public void Start()
		{
			// The two threads coordinate only through the slot fields, the two auto-reset events
			// and the cancel flag.
			Thread readThread = new Thread(ReadScriptThreadProc);
			Thread execThread = new Thread(ExecScriptThreadProc);
			readThread.Start();
			execThread.Start();
		}

		/// <summary>
		/// Returns true once the executor has finished; the event stays set, so every waiter sees it.
		/// </summary>
		public bool WaitComplete(int milliseconds)
		{
			return readThreadExitEvent.WaitOne(milliseconds);
		}

		public void Cancel()
		{
			// The flag is set first so threads woken by the Sets below see it and exit; both
			// events are set to free a reader blocked on the slot and an executor waiting for a
			// batch.
			fCancelRequested = true;
			try { fCommand.Cancel(); }
			catch { }
			fBatchReleasedEvent.Set();
			fReadThreadBatchReadyEvent.Set();
		}

		#endregion

		#region Properties
		
		public bool ContinueOnError { get { return continueOnError; } set { continueOnError = value; } }

		/// <summary>
		/// One command is reused for every batch, so this timeout applies to each batch separately.
		/// </summary>
		public int CommandTimeout { get { return fCommand.CommandTimeout; } set { fCommand.CommandTimeout = value; } }

		public float CompletePercent { get { return fCompletePercent; } }

		public bool IsComplete { get { return fComplete; } }

		/// <summary>
		/// Each accessor stores the combined delegate only if the field still holds the value it
		/// read, and otherwise retries with the fresh value, so concurrent adds and removes are not
		/// lost; the other events use the same loop.
		/// </summary>
		public event PreExecBatchHandler PreExecBatch
		{
			add
			{
				PreExecBatchHandler currValue = fPreExecBatch;
				PreExecBatchHandler tmpValue;
				do
				{
					tmpValue = currValue;
					PreExecBatchHandler newValue = (PreExecBatchHandler)Delegate.Combine(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fPreExecBatch, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
			remove
			{
				PreExecBatchHandler currValue = fPreExecBatch;
				PreExecBatchHandler tmpValue;
				do
				{
					tmpValue = currValue;
					PreExecBatchHandler newValue = (PreExecBatchHandler)Delegate.Remove(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fPreExecBatch, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
		}

		public event ExecBatchErrorHandler Error
		{
			add
			{
				ExecBatchErrorHandler currValue = fErrorHandler;
				ExecBatchErrorHandler tmpValue;
				do
				{
					tmpValue = currValue;
					ExecBatchErrorHandler newValue = (ExecBatchErrorHandler)Delegate.Combine(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fErrorHandler, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
			remove
			{
				ExecBatchErrorHandler currValue = fErrorHandler;
				ExecBatchErrorHandler tmpValue;
				do
				{
					tmpValue = currValue;
					ExecBatchErrorHandler newValue = (ExecBatchErrorHandler)Delegate.Remove(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fErrorHandler, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
		}

		public event ScriptExecutorProgress Progress
		{
			add
			{
				ScriptExecutorProgress currValue = fProgress;
				ScriptExecutorProgress tmpValue;
				do
				{
					tmpValue = currValue;
					ScriptExecutorProgress newValue = (ScriptExecutorProgress)Delegate.Combine(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fProgress, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
			remove
			{
				ScriptExecutorProgress currValue = fProgress;
				ScriptExecutorProgress tmpValue;
				do
				{
					tmpValue = currValue;
					ScriptExecutorProgress newValue = (ScriptExecutorProgress)Delegate.Remove(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fProgress, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
		}

		public event ScriptExecutorComplete Complete
		{
			add
			{
				ScriptExecutorComplete currValue = fComplited;
				ScriptExecutorComplete tmpValue;
				do
				{
					tmpValue = currValue;
					ScriptExecutorComplete newValue = (ScriptExecutorComplete)Delegate.Combine(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fComplited, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
			remove
			{
				ScriptExecutorComplete currValue = fComplited;
				ScriptExecutorComplete tmpValue;
				do
				{
					tmpValue = currValue;
					ScriptExecutorComplete newValue = (ScriptExecutorComplete)Delegate.Remove(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fComplited, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
		}

		#endregion
	}

	public delegate void PreExecBatchHandler(ref string script);

	/// <summary>
	/// script is null for read failures, where canContinue is ignored.
	/// </summary>
	public delegate void ExecBatchErrorHandler(string script, Exception error, ref bool canContinue);

	public delegate void ScriptExecutorProgress(float completePercent);

	/// <summary>
	/// errors is the executor's own list of every exception recorded during the run.
	/// </summary>
	public delegate void ScriptExecutorComplete(bool isCanceled, IList<Exception> errors);
}
