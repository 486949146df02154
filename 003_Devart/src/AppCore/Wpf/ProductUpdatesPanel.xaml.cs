/*
 * Shows the state of an update check: a busy message while the task runs, then one of three
 * outcomes chosen when the task completes. The panel is its own DataContext, so the markup binds
 * to the ShowIcon, ShowDownloadLink and Description properties set here. The download link opens
 * the URL taken from the task's Data.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Devart.AppCore.Contracts;
using Devart.Parallel;

namespace Devart.AppCore.Wpf
{
  /// <summary>
  /// Interaction logic for ProductUpdatesPanel.xaml
  /// </summary>
  public partial class ProductUpdatesPanel : UserControl
  {
    private static DependencyProperty ShowIconProperty = DependencyProperty.Register("ShowIcon", typeof(bool), typeof(ProductUpdatesPanel));
    private static DependencyProperty ShowDownloadLinkProperty = DependencyProperty.Register("ShowDownloadLink", typeof(bool), typeof(ProductUpdatesPanel));
    private static DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(ProductUpdatesPanel));
    private string downloadUrl;
    public ProductUpdatesPanel()
    {
      this.InitializeComponent();
      // Makes bindings in the markup resolve against this panel's own dependency properties.
      this.DataContext = this;
    }

    /// <summary>
    /// Resets the panel to the checking state and makes it visible; the Completed handler removes
    /// itself, so each task updates the panel once.
    /// </summary>
    internal void ShowTaskProgress(IAsyncTask updateTask)
    {
      this.SetValue(ShowIconProperty, false);
      this.SetValue(ShowDownloadLinkProperty, false);
      this.SetValue(DescriptionProperty, "Checking for updates...");
      updateTask.Completed += updateTask_Completed;
      AnimatePanel(true);
    }

    /// <summary>
    /// Only toggles Visibility; no animation runs.
    /// </summary>
    private void AnimatePanel(bool show)
    {
      if (show)
      {        
        this.Visibility = System.Windows.Visibility.Visible;
      }
      else
      {      
        this.Visibility = System.Windows.Visibility.Collapsed;
      }
    }

    private void updateTask_Completed(object sender, EventArgs e)
    {
      var task = (IAsyncTask)sender;
      task.Completed -= updateTask_Completed;

      this.SetValue(ShowIconProperty, true);

      // Error is checked first. A Result of true means a newer version exists, and anything else,
      // including false or a non-bool result, shows the latest-version message.
      if (task.Error != null)
      {        
        IconControl.Template = (ControlTemplate)this.FindResource("ErrorIconTemplate");
        this.SetValue(DescriptionProperty, task.Error.Message);
      }
      else if (task.Result is bool && (bool)task.Result)
      {
        // Stored for Download_Click; the link is shown only in this branch, so the URL is set
        // whenever the link can be clicked.
        downloadUrl = task.Data["url"] as string;
        
        IconControl.Template = (ControlTemplate)this.FindResource("NewIconTemplate");
        this.SetValue(ShowDownloadLinkProperty, true);

        this.SetValue(DescriptionProperty, string.Format("New version {0} is available.", task.Data["version"]));
      }
      else
      {        
        IconControl.Template = (ControlTemplate)this.FindResource("SuccessIconTemplate");
        this.SetValue(DescriptionProperty, "You are using the latest version.");
      }
    }

    private void Hide_Click(object sender, RoutedEventArgs e)
    {
      AnimatePanel(false);
    }

    private void Download_Click(object sender, RoutedEventArgs e)
    {
      // UseShellExecute lets the shell open the URL with its default handler.
      Process.Start(new ProcessStartInfo(downloadUrl) { UseShellExecute = true });
    }
  }
}
