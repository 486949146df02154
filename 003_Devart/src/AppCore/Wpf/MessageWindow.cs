/*
 * Modal error dialog that shows a message, an error icon, an optional extra action button and an
 * expandable details section built from the exception. Each button that should close the dialog
 * carries an int Tag. One routed click handler turns that Tag into the value ShowDialog returns:
 * -1 for the close button and 0 for the extra action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Devart.AppCore.Contracts;
using Devart.AppCore.Services;
using Devart.Wpf.Controls;

namespace Devart.AppCore.Wpf
{
  public partial class MessageWindow: Window, IDisposable
  {
    IServiceProvider serviceProvider;
    Exception error;
    /// <summary>
    /// Stays -1 when the dialog closes without a click on an int-tagged button, for example through
    /// the title bar.
    /// </summary>
    int buttonResult = -1;

    public MessageWindow(IServiceProvider site)
    {
      this.serviceProvider = site;
      this.InitializeComponent();
      btnClose.Tag = -1;
      btnAction0.Tag = 0;
      // Registered on the window so clicks bubbling up from any child button reach this one
      // handler.
      this.AddHandler(Button.ClickEvent, new RoutedEventHandler(OnButtonClick));
    }

    public void Dispose()
    {
    }

    public int ShowDialog(Window ownerWindow, string message, string caption, Exception error, string additionalAction)
    {
      this.Owner = ownerWindow;
      this.Title = caption;
      tbMessage.Text = message;
      this.error = error;

      var img = new ScaleableImage();
      img.UnscaledSize = new Size(16, 16);
      img.Width = 32;
      img.Height = 32;
      img.Provider = ImageProviderMediator.Instance;
      img.ImageID = "StandardIcons.Error";
      iconPlace.Content = img;

      if (string.IsNullOrEmpty(additionalAction))
      {
        btnAction0.Visibility = Visibility.Collapsed;
      }
      else
      {
        btnAction0.Visibility = Visibility.Visible;
        btnAction0.Content = additionalAction;
      }

      string details = ((ExceptionService)serviceProvider.GetService<IExceptionService>()).GetExceptionDetails(error, null);
      // The details section is hidden entirely when the exception service returns no text.
      if (string.IsNullOrEmpty(details))
      {
        expDetails.Visibility = Visibility.Collapsed;
      }
      else
      {
        expDetails.Visibility = Visibility.Visible;
        tbDetails.Text = details;
      }

      this.ShowDialog();
      return buttonResult;
    }

    protected override void OnActivated(EventArgs e)
    {
      // Caps the details width to the main panel on every activation, so long text wraps instead
      // of widening the window.
      expDetails.MaxWidth = pnlMain.ActualWidth;
      base.OnActivated(e);
    }

    private void Report_Click(object sender, RoutedEventArgs e)
    {
      serviceProvider.GetService<IExceptionService>().HandleException(error, null);
    }

    void OnButtonClick(object sender, RoutedEventArgs e)
    {
      Button button = e.Source as Button;
      if (button != null && button.Tag is int)
      {
        e.Handled = true;
        buttonResult = (int)button.Tag;
        this.Close();
      }
    }
  }
}
