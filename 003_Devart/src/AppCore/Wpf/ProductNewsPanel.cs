/*
 * News strip that cycles through the items of a syndication feed one at a time. ShowFeed copies
 * the feed items into a list, resets the position to the first item and makes the panel visible.
 * Prev and Next move the shared index with wrap-around, and ChangeNew pushes the current item's
 * cleaned title and summary into dependency properties. The link button opens the current item's
 * first link through the shell, limited to http and https.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel.Syndication;
using System.Web;

namespace Devart.AppCore.Wpf
{
  public partial class ProductNewsPanel: UserControl
  {
    #region Static fields and constuctor
    
    private static DependencyProperty CurrentNewTitleProperty;
    private static DependencyProperty CurrentNewDescriptionProperty;
    private static DependencyProperty HasMoreThanOneNewProperty;

    static ProductNewsPanel()
    {
      CurrentNewTitleProperty = DependencyProperty.Register("CurrentNewTitle", typeof(string), typeof(ProductNewsPanel));
      CurrentNewDescriptionProperty = DependencyProperty.Register("CurrentNewDescription", typeof(string), typeof(ProductNewsPanel));
      HasMoreThanOneNewProperty = DependencyProperty.Register("HasMoreThanOneNew", typeof(bool), typeof(ProductNewsPanel));
    }
    #endregion Static fields and constructor

    List<SyndicationItem> newsItems;
    int newIndex;

    public ProductNewsPanel()
    {
      InitializeComponent();

      newsItems = new List<SyndicationItem>();

      // Bindings that inherit this DataContext resolve against the panel's own dependency
      // properties.
      this.DataContext = this;
    }

    internal void ShowFeed(SyndicationFeed feed)
    {
      newIndex = 0;

      newsItems.Clear();
      newsItems.AddRange(feed.Items);

      ChangeNew();

      // Computed after the list is filled, so a feed with one item yields false.
      SetValue(HasMoreThanOneNewProperty, newsItems.Count > 1);

      AnimatePanel(true);
    }
    
    private void AnimatePanel(bool show)
    {
      if (show)
        Visibility = Visibility.Visible;
      else
        Visibility = Visibility.Collapsed;
    }

    string RemoveTags(string text)
    {
      // Decodes HTML entities, drops anything shaped like a tag and every CR, LF and tab, then
      // collapses runs of spaces: "<b>New</b>   release" plus a newline becomes "New   release"
      // and then "New release".
      string result = Regex.Replace(HttpUtility.HtmlDecode(text), @"<[^<]+?>|(\r|\n|\t)", string.Empty).Trim();

      while (result.IndexOf("  ") >= 0)
        result = result.Replace("  ", " ");

      return result;
    }

    private void ChangeNew()
    {
      // An index out of range, including any index into an empty list, blanks both texts instead
      // of throwing.
      if (newIndex >= 0 && newIndex < newsItems.Count)
      {
        SetValue(CurrentNewTitleProperty, RemoveTags(newsItems[newIndex].Title.Text));
        SetValue(CurrentNewDescriptionProperty, newsItems[newIndex].Summary != null ? RemoveTags(newsItems[newIndex].Summary.Text) : string.Empty);
      }
      else
      {
        SetValue(CurrentNewTitleProperty, string.Empty);
        SetValue(CurrentNewDescriptionProperty, string.Empty);
      }
    }

    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      if (newsItems[newIndex].Links.Count == 0)
        return;

      Uri baseUri = new Uri("http://www.vendor.example");
      // Relative links are resolved against a fixed base URI; an absolute link replaces the base
      // entirely.
      Uri realUri = new Uri(baseUri, newsItems[newIndex].Links[0].Uri.ToString());

      if (realUri.Scheme != Uri.UriSchemeHttp && realUri.Scheme != Uri.UriSchemeHttps)
        return;

      Process.Start(new ProcessStartInfo(realUri.AbsoluteUri) { UseShellExecute = true });
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      AnimatePanel(false);
    }

    private void PrevButton_Click(object sender, RoutedEventArgs e)
    {
      newIndex--;
      // Wraps to the last item: with 3 items, Prev at index 0 moves to index 2.
      if (newIndex < 0)
        newIndex = newsItems.Count - 1;

      ChangeNew();
    }

    private void NextButton_Click(object sender, RoutedEventArgs e)
    {
      newIndex++;
      // Wraps to the first item: with 3 items, Next at index 2 reaches 3, which equals Count, so
      // it resets to 0.
      if (newIndex == newsItems.Count)
        newIndex = 0;

      ChangeNew();
    }
  }
}
