using System.Net;

namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// A web client that remembers which operation it was made for.
  /// </summary>
  public class WebClientEx : WebClient
  {
    private HttpOperation operation;

    public WebClientEx(HttpOperation operation)
    {
      this.operation = operation;
    }

    public HttpOperation Operation
    {
      get { return operation; }
    }
  }
}
