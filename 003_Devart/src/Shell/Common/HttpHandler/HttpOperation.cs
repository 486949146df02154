namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// The request a web client makes, which decides how its reply is parsed.
  /// </summary>
  public enum HttpOperation
  {
    GetLatestVersionExtra,
    GetFileInfo,
    GetRestrictedFileInfo
  }
}
