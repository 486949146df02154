namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// The code that leads the update server's reply; any code not listed means success.
  /// </summary>
  public enum ResultCode
  {
    FileNotFound = 1,
    InvalidUrl = 2,
    IncorrectSecurity = 3,
    ProductNotFound = 4,
    NoPermissions = 5
  }
}
