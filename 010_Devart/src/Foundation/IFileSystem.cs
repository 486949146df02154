/*
 * Declares the file and directory operations used through this interface: existence checks,
 * directory creation, file deletion, attribute, size and UTC last-write queries, pattern-based
 * file listing, and opening streams with or without a given buffer size.
 */
using System;
using System.IO;

namespace Devart.Foundation
{
  /// <summary>
  /// Represents a file system manager.
  /// </summary>
  public interface IFileSystem
  {
    bool FileExists(string path);

    bool DirectoryExists(string path);

    void CreateDirectory(string path);

    void DeleteFile(string path);

    FileAttributes GetFileAttributes(string path);

    long GetFileSize(string path);

    DateTime GetFileLastWriteTimeUtc(string path);

    string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

    Stream CreateFileStream(string path, FileMode mode, FileAccess access, FileShare share);

    Stream CreateFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize);
  }
}
