using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Configuration;
using Devart.Parallel;

namespace Devart.Foundation
{
  /// <summary>
  /// Represents a trace level for a trace writer.
  /// </summary>
  public enum TraceLevel
  {
    /// <summary>
    /// No output.
    /// </summary>
    Off = 0,
    /// <summary>
    /// Error trace messages only.
    /// </summary>
    Error,
    /// <summary>
    /// Errors and warnings  trace messages.
    /// </summary>
    Warning,
    /// <summary>
    /// All informational messages excluding verbose messages.
    /// </summary>
    Information,
    /// <summary>
    /// All messages.
    /// </summary>
    Verbose
  }

  /// <summary>
  /// Represents a thread-safe trace writer.
  /// </summary>
  /// <remarks>
  /// Tracer is a thread-safe trace writer that logs the operation of Devart Foundation components.
  /// The output format is optimized to express different message severity and record event time, 
  /// managed thread id and managed thread name.
  /// </remarks>
  public sealed class Tracer : ITracer, IDisposable
  {
    private const int s_defLastTracesLen = 524288;
    private const int s_minLastTracesLen = 1024;
    private const int s_maxLastTracesLen = 33554432;

    private TraceLevel m_traceLevel;
    private string m_fsOutDir;
    private string m_fsOutName;
    private string m_fsOutExt;
    private Encoding m_outEncoding;
    private string m_outFileName;
    private Stream m_outStream;
    private bool m_closeStream;
    private bool m_isMultiThreaded;
    private TextWriter m_outWriter;
    private bool m_OutputEventTime;
    private int m_ManagedThreadId;
    private IFileSystem m_fs;
    private StringBuilder m_LastTraces;
    private int m_LastTracesMaxLength;
    private bool m_OutputMessagePreamble = true;
    private bool m_OutputThreadInfo = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="Tracer"/> class.
    /// </summary>
    /// <param name="fs">A file system manager to use.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Tracer(IFileSystem fs)
    {
      if (fs == null)
        throw new ArgumentNullException("fs");
      m_fs = fs;
      m_isMultiThreaded = false;
      m_OutputEventTime = true;
      // This thread's id is stored so that messages from the creating thread are written without
      // the Thread# prefix.
      m_ManagedThreadId = Thread.CurrentThread.ManagedThreadId;
      m_LastTraces = new StringBuilder();
      m_LastTracesMaxLength = s_defLastTracesLen;
    }

    /// <summary>
    /// Initializes the tracing with the specified output stream.
    /// </summary>
    /// <param name="stream">An output stream.</param>
    /// <param name="closeStream"><see langword="true"/> to close the stream when the tracer is disposed.</param>
    /// <param name="encoding">An output stream encoding. If <see langword="null"/>, UTF-8 is used.</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is <see langword="null"/>.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="stream"/> is read-only.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(Stream stream, bool closeStream, Encoding encoding)
    {
      if (stream == null)
        throw new ArgumentNullException("stream");
      if (!stream.CanWrite)
        throw new ArgumentException("The stream must not be read-only.", "stream");
      m_outStream = stream;
      m_closeStream = closeStream;
      m_outEncoding = encoding;
      // When the caller passes a null encoding, the writer uses UTF-8. The field itself still
      // keeps null.
      m_outWriter = new StreamWriter(stream, encoding ?? DefaultFileEncoding, -1, !closeStream);
      // The level is read from config on every Initialize, so it overrides any TraceLevel set
      // before this call.
      LoadEnvConfig();
    }

    /// <summary>
    /// Initializes the tracing with the specified output file.
    /// </summary>
    /// <param name="directory">The trace file directory.</param>
    /// <param name="fileName">The trace file name.</param>
    /// <param name="fileExtension">The trace file extension.</param>
    /// <param name="encoding">An output stream encoding.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize(string directory, string fileName, string fileExtension, Encoding encoding)
    {
      m_fsOutDir = directory;
      m_fsOutName = fileName;
      m_fsOutExt = fileExtension;
      m_outEncoding = encoding;
      LoadEnvConfig();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadEnvConfig()
    {
      try
      {
        // The app settings key is TraceLevel, and its value is parsed without regard to case, for
        // example "warning" or "Verbose".
        string val = ConfigurationManager.AppSettings.Get("TraceLevel");
        if (!String.IsNullOrEmpty(val))
        {
          // An unknown name makes Enum.Parse throw. The empty catch below then leaves the current
          // level unchanged. A numeric string is accepted even if it names no defined level.
          TraceLevel tl = (TraceLevel)Enum.Parse(typeof(TraceLevel), val, true);
          TraceLevel = tl;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Closes the output stream and releases all used resources.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
      if (m_outWriter != null)
      {
        // The writer is closed before the stream. Closing the writer flushes its buffered text,
        // and it also closes the underlying stream unless the caller asked to keep it open.
        m_outWriter.Close();
        m_outWriter.Dispose();
        m_outWriter = null;
      }
      if (m_outStream != null)
      {
        // A stream the caller supplied with closeStream false is left open. Only the tracer's
        // reference to it is cleared.
        if (m_closeStream)
        {
          m_outStream.Close();
          m_outStream.Dispose();
        }
        m_outStream = null;
      }
      m_outFileName = null;
      // After Dispose, m_fs is null. Any later message that tries to open a file will fail.
      m_fs = null;
    }

    /// <summary>
    /// Gets the output trace file name.
    /// </summary>
    /// <value>A string representing the output trace file name. Returns <see langword="null"/> if
    /// output is not associated with a file.</value>
    public string FilePath
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return m_outFileName; }
    }

    /// <summary>
    /// Gets or sets a value indicating the message severity level to output.
    /// </summary>
    /// <value>A <see cref="TraceLevel"/> instance.</value>
    public TraceLevel TraceLevel
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return m_traceLevel;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        m_traceLevel = value;
      }
    }

    /// <summary>
    /// Gets the last output messages.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The value of property does not depend on the value of the <see cref="Tracer.TraceLevel"/> property.
    /// </para>
    /// </remarks>
    public string LastEvents
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        string s;
        // The lock keeps a reader from seeing the builder while a writer appends to it or trims
        // it.
        lock (m_syncRoot)
        {
          s = m_LastTraces.ToString();
        }
        return s;
      }
    }

    /// <summary>
    /// Gets ot sets a value indicating a size in chars of a buffer that holds last traced messages.
    /// </summary>
    /// <value>
    /// This value is used to calcuted the <see cref="Tracer.LastEvents"/>.
    /// This value must be in the range between 1KB to 32MB.
    /// The default is <b>512KB</b> (524288).
    /// </value>
    public int LastEventsBufferSize
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return m_LastTracesMaxLength;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The allowed range is 1024 to 33554432 chars. Values outside it throw and leave the
        // current size unchanged.
        if (value < s_minLastTracesLen)
          throw new ArgumentException("The specified buffer size it too small.");
        if (value > s_maxLastTracesLen)
          throw new ArgumentException("The specified buffer size it too big.");
        lock (m_syncRoot)
        {
          m_LastTracesMaxLength = value;
          // The buffer is trimmed at once under the lock, so a smaller size takes effect before
          // the next message arrives.
          TruncateTrace();
        }
      }
    }

    /// <summary>
    /// This lock guards the output stream, the writer and the in-memory buffer. Every write and
    /// every buffer access takes it.
    /// </summary>
    private object m_syncRoot = new object();

    /// <summary>
    /// Output an error message. 
    /// </summary>
    /// <param name="text">The message text.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Error(string text)
    {
      // The level is read before the lock is taken, so a level change made while a message is
      // being written may let through, or drop, one message.
      if (m_traceLevel < TraceLevel.Error)
        return;
      lock (m_syncRoot)
      {
        // The file is opened lazily on the first message that passes the level check. No file is
        // created while the level filters out every message.
        if (m_outStream == null)
          OpenOutputFile();
        // The writer stays null when no writable directory was found. In that case the message is
        // dropped, and the file open is tried again on the next call.
        if (m_outWriter != null)
          OutputMessage("ERROR: ", text);
      }
    }

    /// <summary>
    /// Output an error message. 
    /// </summary>
    /// <param name="format">Message template.</param>
    /// <param name="args">Message arguments.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Error(string format, params object[] args)
    {
      if (m_traceLevel < TraceLevel.Error)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
        {
          // Null arguments are replaced in the caller's array itself, so the array passed to the
          // method is changed.
          PrepareArgumentsForTraceFormatting(args);
          OutputMessage("ERROR: ", String.Format(format, args));
        }
      }
    }

    /// <summary>
    /// Output a warning message. 
    /// </summary>
    /// <param name="text">The message text.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Warning(string text)
    {
      if (m_traceLevel < TraceLevel.Warning)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
          OutputMessage("WARNING: ", text);
      }
    }

    /// <summary>
    /// Output a warning message. 
    /// </summary>
    /// <param name="format">Message template.</param>
    /// <param name="args">Message arguments.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Warning(string format, params object[] args)
    {
      if (m_traceLevel < TraceLevel.Warning)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
        {
          PrepareArgumentsForTraceFormatting(args);
          OutputMessage("WARNING: ", String.Format(format, args));
        }
      }
    }

    /// <summary>
    /// Output an informational  message. 
    /// </summary>
    /// <param name="text">The message text.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Information(string text)
    {
      if (m_traceLevel < TraceLevel.Information)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
          OutputMessage("INFO: ", text);
      }
    }

    /// <summary>
    /// Output an informational  message. 
    /// </summary>
    /// <param name="format">Message template.</param>
    /// <param name="args">Message arguments.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Information(string format, params object[] args)
    {
      if (m_traceLevel < TraceLevel.Information)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
        {
          PrepareArgumentsForTraceFormatting(args);
          OutputMessage("INFO: ", String.Format(format, args));
        }
      }
    }

    /// <summary>
    /// Output a verbose message. 
    /// </summary>
    /// <param name="text">The message text.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Write(string text)
    {
      if (m_traceLevel < TraceLevel.Verbose)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
          OutputMessage(null, text);
      }
    }

    /// <summary>
    /// Output a verbose message. 
    /// </summary>
    /// <param name="format">Message template.</param>
    /// <param name="args">Message arguments.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Write(string format, params object[] args)
    {
      if (m_traceLevel < TraceLevel.Verbose)
        return;
      lock (m_syncRoot)
      {
        if (m_outStream == null)
          OpenOutputFile();
        if (m_outWriter != null)
        {
          PrepareArgumentsForTraceFormatting(args);
          OutputMessage(null, String.Format(format, args));
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating wether to output a time of the event when writeng trace messages
    /// </summary>
    public bool OutputEventTime
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return m_OutputEventTime; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { m_OutputEventTime = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating wether to output managed thread info when writeng trace messages.
    /// </summary>
    public bool OutputThreadInfo
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return m_OutputThreadInfo; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { m_OutputThreadInfo = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating wether to output a preamble that identify message severity when writeng trace messages.
    /// </summary>
    public bool OutputMessagePreamble
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return m_OutputMessagePreamble; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { m_OutputMessagePreamble = value; }
    }

    /// <summary>
    /// Gets a default output stream encoding.
    /// </summary>
    private Encoding DefaultFileEncoding
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return Encoding.UTF8; }
    }

    // The custom trace output format
    // 
    // [EventTime ": "]
    // [ManagedThreadInfo ": "]
    // [MessagePreamble]
    // MessageText
    // <EOL>

    // EventTime:
    // HH ":" mm ":" ss "." fff

    // ManagedThreadInfo: 
    // "Thread#" thread-id ["-" thread-name]
    // ManagedThreadInfo = empty, if the thread-id == thread-id of the thread that created the tracer

    // MessagePreamble:
    // "ERROR: " | "WARNING: " | "INFO: " | empty

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void TruncateTrace()
    {
      // The in-memory buffer is kept at half the configured size, so with the default 524288 the
      // buffer holds at most 262144 chars. Oldest text is dropped from the front, which can cut a
      // message in the middle.
      int avail = m_LastTracesMaxLength >> 1;//Half
      int len = m_LastTraces.Length;
      // Nothing is removed while the buffer is at or under the limit. An empty buffer is left
      // alone.
      if (len > avail)
        m_LastTraces.Remove(0, len - avail);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SaveToTrace(string trace)
    {
      // The text is appended first and then trimmed, so a single message longer than the limit
      // keeps only its last part.
      m_LastTraces.Append(trace);
      TruncateTrace();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OutputMessage(string preamble, string message)
    {
      var b = new StringBuilder();
      if (m_OutputEventTime)
      {
        // The time is local and carries no date, because the date is in the file name, for example
        // 09:05:03.042.
        DateTime dt = DateTime.Now;
        b.Append(
          dt.Hour.ToString().PadLeft(2, '0') + ":"
          + dt.Minute.ToString().PadLeft(2, '0') + ":"
          + dt.Second.ToString().PadLeft(2, '0') + "."
          + dt.Millisecond.ToString().PadLeft(3, '0')
        );
        b.Append(": ");
      }
      if (m_OutputThreadInfo)
      {
        var thr = Thread.CurrentThread;
        // Thread info is written only for threads other than the one that created the tracer.
        if (thr.ManagedThreadId != m_ManagedThreadId)
        {
          b.Append("Thread#" + thr.ManagedThreadId.ToString());
          string name = thr.Name;
          if (!String.IsNullOrEmpty(name))
            b.Append('-' + name);
          b.Append(": ");
        }
      }
      if (m_OutputMessagePreamble && preamble != null)
        b.Append(preamble);
      b.AppendLine(message);
      string s = b.ToString();
      // Setting the length to zero here does not affect s, since s was already copied out by
      // ToString.
      b.Length = 0;
      // Every message goes into the in-memory buffer before it is written, whatever the output
      // does.
      SaveToTrace(s);
      m_outWriter.Write(s);
      // m_isMultiThreaded is only ever set to false in the code shown, so every message is flushed
      // through to the stream at once.
      if (!m_isMultiThreaded)
      {
        m_outWriter.Flush();
        m_outStream.Flush();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void PrepareArgumentsForTraceFormatting(object[] args)
    {
      if (args != null)
        for (int i = 0; i < args.Length; i++)
        {
          if (args[i] == null)
            args[i] = "<null>";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OpenOutputFile()
    {
      // Callers check m_outStream before calling, so this throw only guards against misuse.
      if (m_outStream != null)
        throw new InvalidOperationException("The output stream is already defined.");
      string outDir = m_fsOutDir ?? string.Empty;
      // Writability is tested by creating a probe file. When the configured directory cannot be
      // written to, the TEMP variable is used instead.
      bool useTmpDir = !DirExists(outDir);
      if (useTmpDir)
      {
        outDir = GetTempDirectory();
        // When TEMP is not set or cannot be written to either, no file is opened and messages are
        // dropped.
        if (outDir == null || !DirExists(outDir))
          return;
      }
      string name = m_fsOutName;
      if (String.IsNullOrEmpty(name))
        name = "trace";
      string ext = m_fsOutExt;
      if (String.IsNullOrEmpty(ext))
        ext = ".log";

      Encoding encoding = m_outEncoding ?? DefaultFileEncoding;

      string fspath;
      string suffix = string.Empty;
      int dupNo = 1;

      // The date is taken once, so every candidate name uses the same day even if the search
      // crosses midnight.
      DateTime dt = DateTime.Now;//Date part

      while (true)
      {
        // This produces, for example, trace-2024-03-07.log for the first candidate, then
        // trace-2024-03-07[2].log, [3] and so on. The loop ends at the first name that is free or
        // that can be appended to.
        fspath = Path.Combine(outDir, String.Format("{0}-{1}-{2:d2}-{3:d2}{4}{5}", name, dt.Year, dt.Month, dt.Day, suffix, ext));
        if (!m_fs.FileExists(fspath))
          break;
        // Create a new output file if the previous file is read only, otherwise,
        // open an existing one.
        if ((m_fs.GetFileAttributes(fspath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
        {
          Stream stream = null;
          try
          {
            // An existing file is opened with ReadWrite so that its first bytes can be read to
            // pick the encoding. Writing then goes on at the end of the file.
            stream = m_fs.CreateFileStream(fspath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            byte[] preamble = new byte[4];
            // A file shorter than 4 bytes leaves the unread bytes at zero. A 0-byte file therefore
            // gets the system default encoding, not UTF-8.
            stream.Read(preamble, 0, 4);
            encoding = GetEncodingFromPreamble(preamble);
            stream.Seek(0, SeekOrigin.End);
          }
          catch (IOException)
          {
            // When opening fails, for example because another process holds the file, the next
            // suffixed name is tried.
            if (stream != null)
            {
              stream.Close();
              stream = null;
            }
          }
          catch (UnauthorizedAccessException)
          {
            if (stream != null)
            {
              stream.Close();
              stream = null;
            }
          }
          catch (System.Security.SecurityException)
          {
            if (stream != null)
            {
              stream.Close();
              stream = null;
            }
          }
          if (stream != null)
          {
            m_outStream = stream;
            break;
          }
        }
        dupNo++;
        suffix = "[" + dupNo + "]";
      }

      if (m_outStream == null)
      {
        // CreateNew fails rather than overwriting a file that appeared after the existence check.
        m_outStream = m_fs.CreateFileStream(fspath, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
        m_closeStream = true;
        // The byte-order mark is written only for new files. Files that are appended to keep the
        // mark they already have.
        byte[] preamble = encoding.GetPreamble();
        if (preamble != null && preamble.Length > 0)
          m_outStream.Write(preamble, 0, preamble.Length);
      }

      m_outWriter = new StreamWriter(m_outStream, encoding);
      m_outFileName = fspath;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool DirExists(string path)
    {
      // The probe file uses a random GUID name, so it does not clash with any existing file. It is
      // deleted once the probe succeeds.
      var file = Path.Combine(path, Guid.NewGuid().ToString("N"));
      try
      {
        using (var f = m_fs.CreateFileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read, 512))
        {
          f.WriteByte(0);
          f.Flush();
        }
        // If the delete throws an IOException, the directory is treated as not writable, even
        // though the probe write worked.
        m_fs.DeleteFile(file);
      }
      catch (IOException)
      {
        return false;
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
      catch (System.Security.SecurityException)
      {
        return false;
      }
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string GetTempDirectory()
    {
      // Returns %TEMP%
      try
      {
        // This returns null when TEMP is not set. The caller treats null as no usable directory.
        return Environment.GetEnvironmentVariable("TEMP");
      }
      catch (ArgumentException)
      {
        return null;
      }
      catch (System.Security.SecurityException)
      {
        return null;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Encoding GetEncodingFromPreamble(byte[] bom)
    {
      if (bom == null)
        throw new ArgumentNullException("bom");
      // The array must be at least 4 bytes long, because the longest marks checked are 4 bytes.
      if (bom.Length < 4)
        throw new ArgumentException("BOM must be a 4-bytes array.", "bom");

      // UTF-8, 3-bytes
      if (bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF)
        return Encoding.UTF8;

      // UTF-32, 4-bytes
      if (bom[0] == 0xFF && bom[1] == 0xFE && bom[2] == 0x00 && bom[3] == 0x00)
        return Encoding.UTF32;

      // UTF-32, BIG-ENDIAN, 4-bytes
      if (bom[0] == 0x00 && bom[1] == 0x00 && bom[2] == 0xFE && bom[3] == 0xFF)
        return Encoding.GetEncoding(12001);

      // UTF-7, 4-bytes
      if (bom[0] == 0x2B && bom[1] == 0x2F && bom[2] == 0x76 && (bom[3] == 0x38 || bom[3] == 0x39 || bom[3] == 0x2B || bom[3] == 0x2F))
        return Encoding.UTF7;

      // GB18030, 4-bytes
      if (bom[0] == 0x84 && bom[1] == 0x31 && bom[2] == 0x95 && bom[3] == 0x33)
        return Encoding.GetEncoding(54936);

      // UTF-16, LITTLE-ENDIAN, 2-bytes
      if (bom[0] == 0xFF && bom[1] == 0xFE)
        return Encoding.Unicode;

      // UTF-16, BIG-ENDIAN, 2-bytes
      if (bom[0] == 0xFE && bom[1] == 0xFF)
        return Encoding.BigEndianUnicode;

      // When no known mark is found, the system ANSI code page is used, and text after it is
      // appended in that encoding.
      return Encoding.Default;
    }
  }

}

namespace Devart.Streams
{
  /// <summary>
  /// Defines a set of methods used to read and write character data from and to a stream.
  /// </summary>
  public interface ICharStream
  {
    /// <summary>
    /// Reads a number of characters from the current stream and writes to the <paramref name="buffer"/>.
    /// </summary>
    /// <param name="buffer">The array of characters.</param>
    /// <param name="offset">The zero-based character index in the buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of characters to read.</param>
    /// <returns>The number of characters that have been read.</returns>
    int ReadChars(char[] buffer, int offset, int count);

    /// <summary>
    /// Reads <paramref name="charCount"/> characters.
    /// </summary>
    /// <param name="charCount">The maximum number of characters to read.</param>
    /// <returns>
    /// A string read.
    /// </returns>
    string ReadString(int charCount);
  }
}

namespace Devart.Parallel
{
  /// <summary>
  ///   Specifies state an <see cref="IAsyncTask"/>.
  /// </summary>
  public enum TaskState
  {
    /// <summary>
    /// The task is schedule for execution.
    /// </summary>
    Scheduled,
    /// <summary>
    /// The task is starting.
    /// </summary>
    Starting,
    /// <summary>
    /// The task is in progress.
    /// </summary>
    InProgress,
    /// <summary>
    /// The task is cancelling.
    /// </summary>
    Cancelling,
    /// <summary>
    /// The task is completed successfully.
    /// </summary>
    Succeeded,
    /// <summary>
    /// The task is completed with an exception.
    /// </summary>
    Failed,
    /// <summary>
    /// The task is cancelled by the user.
    /// </summary>
    Canceled
  }

  /// <summary>
  /// Represents an asynchronous task that could accept parameters, 
  /// produce result, raise events, cancel and provide its status.
  /// </summary>
  public interface IAsyncTask : IAsyncResult
  {
    /// <summary>
    /// Gets the status of the task.
    /// </summary>
    TaskState State { get; }

    /// <summary>
    /// Gets the result of an executed task.
    /// </summary>
    object Result { get; }

    /// <summary>
    /// Gets the exception associated with last execution.
    /// </summary>
    Exception Error { get; }

    /// <summary>
    /// Gets a user defined state data.
    /// </summary>
    IDictionary Data { get; }

    /// <summary>
    /// Gets a synchronization object associated with this IAsyncTask.
    /// </summary>
    ISynchronizeInvoke SyncInvoke { get; }

    /// <summary>
    /// Requests cancellation of a pending asynchronous operation.
    /// </summary>
    void Cancel();

    /// <summary>
    /// Notifies subscribers about task completion, exception or cancelation.
    /// </summary>
    event EventHandler Completed;
  }

}

namespace ICSharpCode.SharpZipLib.Core
{
  /// <summary>
  /// Transforms names, converting paths for use as file names.
  /// </summary>
  public interface INameTransform
  {
    /// <summary>
    /// Given a file name determine the transformed value.
    /// </summary>
    /// <param name="name">The name to transform.</param>
    /// <returns>Returns the transformed file name.</returns>
    string TransformFile(string name);

    /// <summary>
    /// Given a directory name determine the transformed value.
    /// </summary>
    /// <param name="name">The name to transform.</param>
    /// <returns>Returns the transformed directory name.</returns>
    string TransformDirectory(string name);
  }

  /// <summary>
  /// Scanning filters support
  /// </summary>
  public interface IScanFilter
  {
    /// <summary>
    /// Match a name to a filter.
    /// </summary>
    /// <param name="name">The name to test.</param>
    /// <returns>True if the name matches, false otherwise.</returns>
    bool IsMatch(string name);
  }

  /// <summary>
  /// Scanning failure handling delegate
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e">Event arguments.</param>
  public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);

  /// <summary>
  /// Scanning failure handling delegate
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e">Event arguments.</param>
  public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);

  /// <summary>
  /// Scanning completed file handler delegate.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e">Event arguments.</param>
  public delegate void CompletedFileHandler(object sender, ScanEventArgs e);

  /// <summary>
  /// Scanning directory handling delegate.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e">Event arguments.</param>
  public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);

  /// <summary>
  /// Scanning file handling delegate.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e">Event arguments.</param>
  public delegate void ProcessFileHandler(object sender, ScanEventArgs e);

  /// <summary>
  /// Handles processing of data and notifying the user of the progress made.
  /// </summary>
  /// <param name="sender">The source of this event</param>
  /// <param name="e">The <see cref="ProgressEventArgs"/> containing event data</param>
  public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}

namespace ICSharpCode.SharpZipLib.Tar
{
  #region Delegates
  /// <summary>
  /// Standard progress handler delegate for Tar archives 
  /// </summary>
  public delegate void ProgressMessageHandler(TarArchive archive, TarEntry entry, string message);
  #endregion
}

namespace ICSharpCode.SharpZipLib.Zip
{
  using System;

  /// <summary>
  /// Defines the contract for implementation types to be used as temporary storage when
  /// updating zip archives.
  /// </summary>
  public interface IArchiveStorage
  {
    /// <summary>
    /// Gets the update mode applicable.
    /// </summary>
    /// <value>The update mode.</value>
    FileUpdateMode UpdateMode { get; }

    /// <summary>
    /// Gets a stream to use for bufering while performing updates.
    /// </summary>
    /// <returns>The temporary storage stream to use.</returns>
    Stream GetTemporaryOutput();

    /// <summary>
    /// Convert the temporary storage into its final form.
    /// </summary>
    /// <returns>A <see cref="Stream"/> that can be used to read
    /// the final storage for the archive.</returns>
    Stream ConvertTemporaryToFinal();

    /// <summary>
    /// Open returns a stream suitable for reading only that contains
    /// the same data as the stream parameter.
    /// </summary>
    /// <param name="stream">The stream to create a result stream from.</param>
    /// <returns>A <see cref="Stream"/> representing the same data as the input stream but 
    /// guaranteeing that the latter can't be modified; another benefit is that  
    /// concurrent read operations may be performed on the returned stream.
    /// In some cases, this function may return the original stream.</returns>
    Stream MakeTemporaryCopy(Stream stream);

    /// <summary>
    /// Opens a <see cref="Stream"/> that can be used to write to the original location of a zip archive, 
    /// thus updating the archive. If the stream returned is the same as the parameter
    /// operations may only be performed at the end of the stream.
    /// </summary>
    /// <param name="stream">The stream currently in use.</param>
    /// <returns>A <see cref="Stream"/> suitable for updating the original location of the zip archive.</returns>
    Stream OpenForDirectUpdate(Stream stream);

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    void Dispose();
  }

  #region Enumerations

  /// <summary>
  /// Defines the desired handling when updating and compressing archive entries.
  /// </summary>
  public enum FileUpdateMode
  {
    /// <summary>
    /// Perform all updates on temporary files ensuring that the original file is saved.
    /// </summary>
    Safe,

    /// <summary>
    /// Update the archive directly, which is faster but less safe.
    /// </summary>
    Direct,
  }
  /// <summary>
  /// The kind of compression used for an entry in an archive
  /// </summary>
  /// <seealso cref="ZipEntry"/>
  public enum CompressionMethod
  {
    /// <summary>
    /// A direct copy of the file contents is held in the archive
    /// </summary>
    Stored = 0,

    /// <summary>
    /// Common Zip compression method using a sliding dictionary 
    /// of up to 32KB and secondary compression from Huffman/Shannon-Fano trees
    /// </summary>
    Deflated = 8,

    /// <summary>
    /// An extension to Deflate with a 64KB dictionary
    /// </summary>
    Deflate64 = 9,

    /// <summary>
    /// BZip2 compression.
    /// </summary>
    BZip2 = 11,

    /// <summary>
    /// WinZip special for AES encryption.
    /// </summary>
    WinZipAES = 99
  };
  #endregion

  /// <summary>
  /// This interface is implemented by classes that wish to provide data
  /// for a <see cref="ZipEntry"/> dynamically.
  /// </summary>
  /// <remarks>
  /// Using a dynamic data source implementation an input <see cref="Stream"/> can
  /// be supplied o demand for an <see cref="ZipEntry"/> without storing it directly
  /// in a file.
  /// </remarks>
  public interface IDynamicDataSource
  {
    /// <summary>
    /// Get a <see cref="Stream"/> for the specified <see cref="ZipEntry"/>
    /// </summary>
    /// <param name="entry">The <see cref="ZipEntry"/> to return a source for.</param>
    /// <param name="name">The name.</param>
    /// <returns>An <see cref="Stream"/> that can be read to obtain the data for the entry.</returns>
    Stream GetSource(ZipEntry entry, string name);
  }
}
