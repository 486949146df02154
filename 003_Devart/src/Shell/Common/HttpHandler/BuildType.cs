namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// The kind of build whose latest version is asked for.
  /// </summary>
  public enum BuildType
  {
    Release,
    Beta
  }
}
