/*
 * Fetches update information over HTTP and turns the server's semicolon-separated reply into
 * values or CheckUpdateException errors. GetLatestVersion downloads synchronously and throws on a
 * bad result code. The async paths run a WebClientEx on a BackgroundWorker or through
 * DownloadDataAsync and report through the completion events. registeredClients maps each caller's
 * userState to its active client; this rejects a second request with the same state and lets
 * CancelAsync find the client. Reply fields carry a two-character prefix that the parsers strip.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using Devart.AppCore.Wpf;

namespace Devart.Shell.Common.HttpHandler
{
  public class HttpHandler
  {
    public HttpHandler(Foundation.ITracer tracer)
    {
      this.registeredClients = new Dictionary<object, WebClientEx>();
      this.tracer = tracer;
    }

    /// <summary>
    /// Busy while any client, synchronous or asynchronous, is still registered.
    /// </summary>
    public bool IsBusy
    {
      get
      {
        return registeredClients.Count > 0;
      }
    }

    public event EventHandler<DownloadCompletedEventArgs<byte[]>> DownloadDataCompleted;
    public event EventHandler<DownloadCompletedEventArgs<string>> DownloadStringCompleted;
    public event EventHandler<DownloadCompletedEventArgs<HttpFileInfo?>> DownloadInfoCompleted;
    public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgress;

    public string GetLatestVersion(string productCode, BuildType buildType)
    {
      var client = new WebClientEx(HttpOperation.GetLatestVersionExtra);
      // Keyed by the handler itself, so a second synchronous call on the same instance throws on
      // the duplicate key while an earlier call is still in progress.
      registeredClients.Add(this, client);

      try
      {
        // Get custom version
        var version = ProductUpdateUrlGenerator.GetProductVersionFromSettings();
        // A version from settings wins over the network; the early return happens before any
        // download runs.
        if (version != null)
          return version;

        var uri = ProductUpdateUrlGenerator.GetLatestVersion(productCode, buildType);

        tracer.Information("HttpHandler: GetLatestVersion = {0}", uri);
        var result = client.DownloadString(uri);
        string value;
        // throwError is true here, so a failing result code throws out of this method instead of
        // returning an empty value.
        ParseResultString(result, HttpOperation.GetLatestVersionExtra, true, out value);
        return value;
      }
      finally
      {
        registeredClients.Remove(this);
      }
    }

    public void GetLatestVersionAsync(object userState, string productCode, BuildType buildType)
    {
      var uri = ProductUpdateUrlGenerator.GetLatestVersion(productCode, buildType);

      tracer.Information("HttpHandler: GetLatestVersionAsync = {0}", uri);
      InternalDownloadStringAsync(uri, userState, HttpOperation.GetLatestVersionExtra);
    }

    /// <summary>
    /// Does nothing when userState is unknown or when its client is idle.
    /// </summary>
    public void CancelAsync(object userState)
    {
      WebClientEx client;
      registeredClients.TryGetValue(userState, out client);
      if (client != null && client.IsBusy)
        client.CancelAsync();
    }

    /// <summary>
    /// Rejects a userState that already has a client, so each key maps to one download at a time.
    /// </summary>
    private void InternalDownloadStringAsync(Uri uri, object userState, HttpOperation operation)
    {
      if (registeredClients.ContainsKey(userState))
        throw new ArgumentException("Invalid argument userState. Such http handler is already registered.");

      var client = new WebClientEx(operation);
      var worker = new BackgroundWorker();
      worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
      worker.DoWork += new DoWorkEventHandler(worker_DoWork);
      worker.RunWorkerAsync(new object[] { client, uri, userState });
      registeredClients.Add(userState, client);
    }

    /// <summary>
    /// Runs on a worker thread. A download error is captured into the result array rather than
    /// thrown, so the completion handler always receives client, text, state and error in that
    /// order.
    /// </summary>
    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      var arguments = (object[])e.Argument;
      var client = (WebClientEx)arguments[0];
      var uri = (Uri)arguments[1];
      var userState = arguments[2];
      var resultString = string.Empty;
      Exception error = null;
      try
      {
        resultString = client.DownloadString(uri);
      }
      catch (Exception ex)
      {
        error = ex;
      }
      finally
      {
        e.Result = new object[] { client, resultString, userState, error };
      }
    }

    /// <summary>
    /// The registration is removed before any early return, so a missing event handler still frees
    /// the userState for reuse.
    /// </summary>
    private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      var values = (object[])e.Result;
      var client = (WebClientEx)values[0];
      var resultString = (string)values[1];

      // Get custom version
      string version = null;

      var userState = values[2];
      var error = values[3] as Exception;
      registeredClients.Remove(userState);
      if (client.Operation == HttpOperation.GetFileInfo || client.Operation == HttpOperation.GetRestrictedFileInfo)
      {
        if (DownloadInfoCompleted == null)
          return;
      }
      else
      {
        if (DownloadStringCompleted == null)
          return;
      }
      HttpFileInfo? fileInfo = null;
      Exception exception = null;
      // Parsing happens only when the download succeeded and was not cancelled, and a download
      // error is wrapped with the localized prefix. On a cancellation without an error, both value
      // and exception stay null.
      if (error == null && !e.Cancelled)
      {
        if (client.Operation == HttpOperation.GetFileInfo || client.Operation == HttpOperation.GetRestrictedFileInfo)
          exception = ParseResultString(resultString, client.Operation, false, out fileInfo);
        else
        {
          // A version supplied by settings replaces the downloaded reply; when it is null, the
          // reply is parsed.
          if (client.Operation == HttpOperation.GetLatestVersionExtra)
            version = ProductUpdateUrlGenerator.GetProductVersionFromSettings();

          if (version == null)
            exception = ParseResultString(resultString, client.Operation, false, out version);
        }
      }
      else if (error != null)
        exception = new CheckUpdateException(SR.UpdateDownloadError + ": " + error.Message, error);

      if (client.Operation == HttpOperation.GetFileInfo || client.Operation == HttpOperation.GetRestrictedFileInfo)
      {
        var args = new DownloadCompletedEventArgs<HttpFileInfo?>(fileInfo, exception, e.Cancelled, userState);
        DownloadInfoCompleted(this, args);
      }
      else
      {
        var args = new DownloadCompletedEventArgs<string>(version, exception, e.Cancelled, userState);
        DownloadStringCompleted(this, args);
      }
    }

    private void InternalDownloadFileAsync(Uri uri, object userState, HttpOperation operation)
    {
      if (registeredClients.ContainsKey(userState))
        throw new ArgumentException("Invalid argument userState. Such http handler is already registered.");

      var client = new WebClientEx(operation);
      client.DownloadDataCompleted += client_DownloadDataCompleted;
      client.DownloadProgressChanged += client_DownloadProgressChanged;
      registeredClients.Add(userState, client);
      client.DownloadDataAsync(uri, userState);
    }

    /// <summary>
    /// Splits the reply on ';' and checks the code in field 0. Two fields give the second field
    /// minus its first two characters. Three fields whose third starts with 'b:', for the version
    /// operation, join the second and third values: '1.2' and '3' become '1.2;3'. Any other shape
    /// leaves an empty string.
    /// </summary>
    private Exception ParseResultString(string resultString, HttpOperation operation, bool throwError, out string value)
    {
      var parsedResult = resultString.Split(new char[] { ';' });
      var exception = AnalyzeResultCode(parsedResult[0]);
      if (exception != null && throwError)
        throw exception;
      value = "";
      bool isBeta = false;
      if (parsedResult.Length == 3)
      {
        if (operation == HttpOperation.GetLatestVersionExtra && parsedResult[2].StartsWith("b:"))
        {
          value = string.Join(";", new string[] { parsedResult[1].Substring(2), parsedResult[2].Substring(2) });
          isBeta = true;
        }
      }
      if (!isBeta)
      {
        if (parsedResult.Length == 2)
          value = parsedResult[1].Substring(2);
      }
      return exception;
    }

    /// <summary>
    /// With three fields, the second is a byte count and the third is passed on after its prefix.
    /// Size is converted to megabytes, so 2097152 becomes 2.0, and an unparsable size gives 0.
    /// </summary>
    private Exception ParseResultString(string resultString, HttpOperation operation, bool throwError, out HttpFileInfo? fileInfo)
    {
      fileInfo = null;
      var parsedResult = resultString.Split(new char[] { ';' });
      var exception = AnalyzeResultCode(parsedResult[0]);
      if (exception != null && throwError)
        throw exception;
      if (parsedResult.Length == 3)
      {
        int size = 0;
        int.TryParse(parsedResult[1].Substring(2), out size);
        fileInfo = new HttpFileInfo(parsedResult[2].Substring(2), size / (1024.0 * 1024.0));
      }
      return exception;
    }

    /// <summary>
    /// Reads the number after the two-character prefix. A code of two characters or fewer, or a
    /// non-numeric one, stays InvalidUrl and so yields an error. Codes not listed below return
    /// null, meaning success.
    /// </summary>
    private Exception AnalyzeResultCode(string resultCode)
    {
      ResultCode result = ResultCode.InvalidUrl;
      try
      {
        if (resultCode.Length > 2)
          result = (ResultCode)Convert.ToInt32(resultCode.Substring(2));
      }
      catch (FormatException)
      {
      }
      switch (result)
      {
        case ResultCode.FileNotFound:
          return new CheckUpdateException(SR.UpdateDownloadError + " " + SR.UpdateDownload_FileNotFound, new FileNotFoundException());
        case ResultCode.InvalidUrl:
          return new CheckUpdateException(SR.UpdateDownloadError + " " + SR.UpdateDownload_InvalidUrl, new System.ArgumentException());
        case ResultCode.IncorrectSecurity:
          return new CheckUpdateException(SR.UpdateDownloadError + " " + SR.UpdateDownload_IncorrectSecurity, new System.Security.Authentication.AuthenticationException());
        case ResultCode.ProductNotFound:
          return new CheckUpdateException(SR.UpdateDownloadError + " " + SR.UpdateDownload_ProductNotFound, new ArgumentException());
        case ResultCode.NoPermissions:
          return new CheckUpdateException(SR.UpdateDownloadError + " " + SR.UpdateDownload_NoPermission, new System.Security.SecurityException());
        default:
          return null;
      }
    }

    /// <summary>
    /// Forwards DownloadProgress at most about once every 500 ms of tick count; reports in between
    /// are dropped.
    /// </summary>
    private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
      if (DownloadProgress != null)
      {
        if (Math.Abs(Environment.TickCount - lastTimeProgress) > 500)
        {
          lastTimeProgress = Environment.TickCount;
          DownloadProgress(this, e);
        }
      }
    }
    
    private void client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
    {
      if (DownloadDataCompleted != null)
      {
        Exception exception = null;
        byte[] result = null;
        if (e.Error == null && !e.Cancelled)
        {
          result = e.Result;
          // analyze for errors
          if (result != null && result.Length == 3)
          {
            // A three-byte body is treated as a result code rather than data: it is decoded as
            // UTF-8 and checked, and the data result becomes null.
            result = null;
            exception = AnalyzeResultCode(Encoding.UTF8.GetString(e.Result));
          }
        }
        else
          exception = new CheckUpdateException(SR.UpdateDownloadError + " " + e.Error.Message, e.Error);

        // The registration is removed in both branches, whether or not a handler is attached.
        registeredClients.Remove(e.UserState);
        var args = new DownloadCompletedEventArgs<byte[]>(result, exception, e.Cancelled, e.UserState);
        DownloadDataCompleted(this, args);
      }
      else
        registeredClients.Remove(e.UserState);
    }
    /// <summary>
    /// Keys are the callers' userState objects, or the handler itself for the synchronous call.
    /// </summary>
    private Dictionary<object, WebClientEx> registeredClients;
    private Foundation.ITracer tracer;
    /// <summary>
    /// Tick count of the last forwarded progress event; starts at 0.
    /// </summary>
    private int lastTimeProgress;
  }
}
