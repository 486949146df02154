using System;

namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// A failed update check or download, with the underlying failure as its inner exception.
  /// </summary>
  public class CheckUpdateException : Exception
  {
    public CheckUpdateException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
