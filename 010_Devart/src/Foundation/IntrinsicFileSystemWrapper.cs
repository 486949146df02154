/*
 * Passes each IFileSystem call straight to the matching System.IO static method or constructor. It
 * adds no checks, caching or error handling, so paths are used as given and System.IO exceptions
 * reach the caller unchanged.
 */
using System;
using System.IO;

namespace Devart.Foundation
{
  /// <summary>
  /// An <see cref="IFileSystem"/> over the local file system (System.IO).
  /// </summary>
  public sealed class IntrinsicFileSystemWrapper : IFileSystem
  {
    public bool FileExists(string path)
    {
      return File.Exists(path);
    }

    public bool DirectoryExists(string path)
    {
      return Directory.Exists(path);
    }

    public void CreateDirectory(string path)
    {
      Directory.CreateDirectory(path);
    }

    public void DeleteFile(string path)
    {
      File.Delete(path);
    }

    public FileAttributes GetFileAttributes(string path)
    {
      return File.GetAttributes(path);
    }

    public long GetFileSize(string path)
    {
      // The size comes from FileInfo.Length, which throws FileNotFoundException when the path
      // names no existing file.
      return new FileInfo(path).Length;
    }

    public DateTime GetFileLastWriteTimeUtc(string path)
    {
      return File.GetLastWriteTimeUtc(path);
    }

    public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
    {
      return Directory.GetFiles(path, searchPattern, searchOption);
    }

    public Stream CreateFileStream(string path, FileMode mode, FileAccess access, FileShare share)
    {
      // The caller owns the returned stream and must dispose it to release the file handle and the
      // share mode it holds.
      return new FileStream(path, mode, access, share);
    }

    public Stream CreateFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize)
    {
      return new FileStream(path, mode, access, share, bufferSize);
    }
  }
}
