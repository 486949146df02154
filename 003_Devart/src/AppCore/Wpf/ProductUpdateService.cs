/*
 * Runs a product update check in the background and shows its outcome in a panel. InitializeUI
 * must be called first, because it creates the panel that ShowStatus uses. BeginCheck starts an
 * AsyncTask whose worker, UpdateProc, reads the product and tracer from the task's Data and writes
 * the display name, URL and version back for the panel.
 */
using System;
using System.Windows.Controls;
using Devart.Shell.Common.HttpHandler;
using Devart.Foundation;
using Devart.AppCore.Parallel;
using Devart.AppCore.Contracts;
using Devart.Parallel;

namespace Devart.AppCore.Wpf
{
  internal sealed class ProductUpdateService : IProductUpdateService
  {
    private ProductUpdatesPanel updatesPanel;
    private Devart.Foundation.ITracer tracer;

    internal void InitializeUI(ContentControl contentForPanel, Devart.Foundation.ITracer tracer)
    {
      this.tracer = tracer;
      this.updatesPanel = new ProductUpdatesPanel();
      this.updatesPanel.Visibility = System.Windows.Visibility.Collapsed;
      contentForPanel.Content = this.updatesPanel;
    }

    /// <summary>
    /// Throws for a null product; the returned task has already been started.
    /// </summary>
    public IAsyncTask BeginCheck(IProductInfo productInfo)
    {
      if (productInfo == null)
        throw new ArgumentNullException("productInfo");

      var task = new AsyncTask(UpdateProc);
      task.SyncInvoke = WpfSyncInvoke.Current;
      task.Data["product"] = productInfo;
      task.Data["tracer"] = this.tracer;
      task.Start();
      return task;
    }

    public void ShowStatus(IAsyncTask productUpdateTask)
    {
      updatesPanel.ShowTaskProgress(productUpdateTask);
    }

    /// <summary>
    /// Runs as the task's body and sees only what BeginCheck put into Data.
    /// </summary>
    private static object UpdateProc(AsyncTask task)
    {
      var productInfo = task.Data["product"] as IProductInfo;
      var tracer = task.Data["tracer"] as Devart.Foundation.ITracer;
      if (productInfo == null)
        throw new InvalidOperationException("Invalid update task.");
      var handler = new HttpHandler(tracer);
      try
      {
        var str = handler.GetLatestVersion(productInfo.ProductCode, productInfo.Level == ProductLevel.RTM ? BuildType.Release : BuildType.Beta);
        // A beta reply is "version;beta", e.g. "1.2;3"; the version is the part before the ';'.
        var productVersion = new Version(str.Split(';')[0]);
        task.Data["display"] = productInfo.Title;
        task.Data["url"] = productInfo.DownloadProductPage;
        task.Data["version"] = productVersion;
        // True only when the installed version is older: 1.2 installed against a reply of 1.3
        // gives true, and 1.3 against 1.3 gives false.
        return productInfo.Version < productVersion;
      }
      catch 
      {
        // Any failure, including a network error, a bad result code or an unparsable or empty
        // reply, yields false, which the panel shows as being up to date rather than as an error.
        return false;
      }
    }
  }
}
