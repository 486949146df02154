using System;
using System.ComponentModel;

namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// The result of an asynchronous request, or the error or cancellation that ended it.
  /// </summary>
  public class DownloadCompletedEventArgs<T> : AsyncCompletedEventArgs
  {
    private T result;

    public DownloadCompletedEventArgs(T result, Exception error, bool cancelled, object userState)
      : base(error, cancelled, userState)
    {
      this.result = result;
    }

    /// <summary>
    /// Throws the error, or InvalidOperationException when cancelled, as AsyncCompletedEventArgs does.
    /// </summary>
    public T Result
    {
      get
      {
        RaiseExceptionIfNecessary();
        return result;
      }
    }
  }
}
