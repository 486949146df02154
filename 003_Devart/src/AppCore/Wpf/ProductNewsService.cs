/*
 * Fetches a product's news feed in the background and hands it to a news panel on the UI thread.
 * InitializeUI must run first to create the hidden panel. BeginCheck starts one AsyncTask at a
 * time, and ReadNewsProc loads the feed from the product's URL. task_Completed posts a feed with
 * at least one item to the panel's dispatcher, then clears the task so another check can start.
 */
using System;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Windows.Controls;
using System.Xml;
using Devart.AppCore.Contracts;
using Devart.AppCore.Parallel;
using Devart.Parallel;

namespace Devart.AppCore.Wpf
{
  internal sealed class ProductNewsService: IProductNewsService
  {
    AsyncTask task;
    ProductNewsPanel newsPanel;
    Action<SyndicationFeed> showFeedAction;

    internal void InitializeUI(ContentControl contentForPanel)
    {
      newsPanel = new ProductNewsPanel();
      newsPanel.Visibility = System.Windows.Visibility.Collapsed;
      contentForPanel.Content = newsPanel;

      showFeedAction = newsPanel.ShowFeed;
    }

    public void BeginCheck(IProductInfo productInfo)
    {
      // The task field doubles as a busy flag; task_Completed clears it.
      if (task != null)
        throw new InvalidOperationException("Reading of news simultaneously for several products isn't supported.");
      if (productInfo == null)
        throw new ArgumentNullException("productInfo");

      task = new AsyncTask(ReadNewsProc);
      task.SyncInvoke = WpfSyncInvoke.Current;
      task.Data["product"] = productInfo;
      task.Completed += new EventHandler(task_Completed);

      task.Start();
    }

    object ReadNewsProc(AsyncTask task)
    {
      IProductInfo productInfo = task.Data["product"] as IProductInfo;
      if (productInfo == null)
        throw new InvalidOperationException("Invalid update task.");

      var reader = new XmlTextReader(productInfo.NewsFeedURL);
      // DTD declarations in the downloaded feed are ignored rather than processed.
      reader.DtdProcessing = DtdProcessing.Ignore;
      return SyndicationFeed.Load(reader);
    }

    void task_Completed(object sender, EventArgs e)
    {
      task.Completed -= new EventHandler(task_Completed);

      if (task.Result != null)
      {
        SyndicationFeed feed = (SyndicationFeed)task.Result;
        SyndicationItem item = feed.Items.FirstOrDefault();

        if (item != null)
          newsPanel.Dispatcher.BeginInvoke(showFeedAction, task.Result);
      }

      task = null;
    }
  }
}
