namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// A downloadable file as the update server describes it: its name and its size in megabytes.
  /// </summary>
  public struct HttpFileInfo
  {
    public readonly string FileName;
    public readonly double Size;

    public HttpFileInfo(string fileName, double size)
    {
      this.FileName = fileName;
      this.Size = size;
    }
  }
}
