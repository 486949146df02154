/*
 * Tests Tracer's file logging: messages below TraceLevel are dropped, files are named after the
 * log name and the current date, an existing file is appended to, and a file that cannot be opened
 * is passed over for a numbered one. A denied folder makes the log fall back to TEMP, and a
 * caller's stream stays open on Dispose. DenyingFileSystem wraps the real file system so refused
 * access can be simulated without changing rights.
 */
using System;
using System.IO;
using System.Text;
using Devart.Foundation;
using Xunit;

namespace BackEnd.Tests.Foundation
{
  public class TracerTests
  {
    /// <summary>
    /// A new folder under the temp path on each call, so tests never see each other's logs.
    /// </summary>
    static string NewDir()
    {
      string dir = Path.Combine(Path.GetTempPath(), "tracer-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>
    /// Builds the expected name from today's local date, with month and day zero-padded to two
    /// digits.
    /// </summary>
    static string LogName(string name)
    {
      DateTime dt = DateTime.Now;
      return String.Format("{0}-{1}-{2:d2}-{3:d2}.log", name, dt.Year, dt.Month, dt.Day);
    }

    [Fact]
    public void WritesMessagesAtOrAboveLevelToDatedFileAndKeepsLastEvents()
    {
      string dir = NewDir();
      var tracer = new Tracer(new IntrinsicFileSystemWrapper());
      tracer.Initialize(dir, "app", ".log", null);
      // Warning admits Error and Warning only; Information and Write are filtered.
      tracer.TraceLevel = TraceLevel.Warning;

      tracer.Error("first failure");
      // A null format argument is written as <null>.
      tracer.Warning("value is {0}", new object[] { null });
      tracer.Information("not written");
      tracer.Write("not written either");
      string path = tracer.FilePath;
      // LastEvents keeps the written events in memory and excludes filtered ones too.
      string events = tracer.LastEvents;
      tracer.Dispose();

      Assert.Equal(Path.Combine(dir, LogName("app")), path);
      string text = File.ReadAllText(path);
      Assert.Contains("ERROR: first failure", text);
      Assert.Contains("WARNING: value is <null>", text);
      Assert.DoesNotContain("not written", text);
      Assert.Contains("ERROR: first failure", events);
      Assert.DoesNotContain("not written", events);
    }

    [Fact]
    public void AppendsToExistingFileAndSkipsReadOnlyOne()
    {
      string dir = NewDir();
      string first = Path.Combine(dir, LogName("trace"));
      // Written with a UTF-8 byte order mark; the tracer must append after the existing text.
      File.WriteAllText(first, "old\r\n", new UTF8Encoding(true));

      var tracer = new Tracer(new IntrinsicFileSystemWrapper());
      // With null name and extension the file is the one LogName("trace") builds.
      tracer.Initialize(dir, null, null, null);
      tracer.TraceLevel = TraceLevel.Error;
      tracer.Error("appended");
      tracer.Dispose();
      string text = File.ReadAllText(first);
      Assert.StartsWith("old\r\n", text);
      Assert.Contains("ERROR: appended", text);

      // A read-only file cannot be opened for writing, so the tracer moves on to the name ending
      // in [2].log.
      File.SetAttributes(first, FileAttributes.ReadOnly);
      tracer = new Tracer(new IntrinsicFileSystemWrapper());
      tracer.Initialize(dir, null, null, null);
      tracer.TraceLevel = TraceLevel.Error;
      tracer.Error("second");
      string path = tracer.FilePath;
      tracer.Dispose();
      File.SetAttributes(first, FileAttributes.Normal);

      Assert.EndsWith("[2].log", path);
      Assert.Contains("ERROR: second", File.ReadAllText(path));

      // A file that denies access without being read-only is skipped as well.
      tracer = new Tracer(new DenyingFileSystem(first));
      // Only the dated file itself is refused; the tracer again settles on the [2] file written by
      // the previous run.
      tracer.Initialize(dir, null, null, null);
      tracer.TraceLevel = TraceLevel.Error;
      tracer.Error("third");
      Assert.Equal(path, tracer.FilePath);
      tracer.Dispose();
    }

    [Fact]
    public void DisposeLeavesCallersStreamOpen()
    {
      var stream = new MemoryStream();
      var tracer = new Tracer(new IntrinsicFileSystemWrapper());
      tracer.Initialize(stream, false, Encoding.UTF8);
      // Verbose admits Write, which the Warning level in the first test filtered.
      tracer.TraceLevel = TraceLevel.Verbose;
      tracer.Write("kept");
      tracer.Dispose();

      Assert.True(stream.CanWrite);
      Assert.Contains("kept", Encoding.UTF8.GetString(stream.ToArray()));
    }

    [Fact]
    public void FallsBackToTempWhenDirectoryDeniesAccess()
    {
      string locked = NewDir();
      string temp = NewDir();
      // TEMP is changed for the process and restored in finally; the fallback log is expected in
      // the folder TEMP names.
      string oldTemp = Environment.GetEnvironmentVariable("TEMP");
      Environment.SetEnvironmentVariable("TEMP", temp);
      try
      {
        // Every file created directly in the locked folder is refused, so the log must land
        // elsewhere.
        var tracer = new Tracer(new DenyingFileSystem(locked));
        tracer.Initialize(locked, "t", ".log", null);
        tracer.TraceLevel = TraceLevel.Error;
        tracer.Error("moved");
        string path = tracer.FilePath;
        tracer.Dispose();

        Assert.Equal(temp, Path.GetDirectoryName(path));
        Assert.Contains("moved", File.ReadAllText(path));
      }
      finally
      {
        Environment.SetEnvironmentVariable("TEMP", oldTemp);
      }
    }

    // Refuses to open one file or to create files in one directory, as access rights do for a
    // normal user.
    sealed class DenyingFileSystem : IFileSystem
    {
      /// <summary>
      /// Every member except file creation passes straight to the real file system.
      /// </summary>
      readonly IFileSystem fs = new IntrinsicFileSystemWrapper();
      readonly string denied;

      public DenyingFileSystem(string denied) { this.denied = denied; }

      public bool FileExists(string path) => fs.FileExists(path);
      public bool DirectoryExists(string path) => fs.DirectoryExists(path);
      public void CreateDirectory(string path) => fs.CreateDirectory(path);
      public void DeleteFile(string path) => fs.DeleteFile(path);
      public FileAttributes GetFileAttributes(string path) => fs.GetFileAttributes(path);
      public long GetFileSize(string path) => fs.GetFileSize(path);
      public DateTime GetFileLastWriteTimeUtc(string path) => fs.GetFileLastWriteTimeUtc(path);
      public string[] GetFiles(string path, string pattern, SearchOption option) => fs.GetFiles(path, pattern, option);
      public Stream CreateFileStream(string path, FileMode mode, FileAccess access, FileShare share) => CreateFileStream(path, mode, access, share, 4096);

      public Stream CreateFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize)
      {
        // Refuses the exact denied path or any file directly inside it; deeper paths pass, and
        // both CreateFileStream overloads end here.
        if (path == denied || Path.GetDirectoryName(path) == denied)
          throw new UnauthorizedAccessException("Access to the path is denied.");
        return fs.CreateFileStream(path, mode, access, share, bufferSize);
      }
    }
  }
}
