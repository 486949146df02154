/*
 * Shows modal message boxes owned by the application's main window, using the caption given at
 * construction. Each message is first looked up through the string resource manager, unless none
 * was given or it was disposed. The error overload with an exception opens a MessageWindow instead
 * of a MessageBox.
 */
using System;
using System.Windows;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf {
  sealed class MessageService : IMessageService, IDisposable {
    IServiceProvider site;
    IStringResourceManager sr;
    string messagesCaption;

    internal MessageService(IServiceProvider site, IStringResourceManager sr, string messagesCaption) {
      this.site = site;
      this.sr = sr;
      this.messagesCaption = messagesCaption;
      // A null caption becomes an empty string.
      if (string.IsNullOrEmpty(messagesCaption)) {
        this.messagesCaption = "";
      }
    }

    /// <summary>
    /// No owner when there is no current Application.
    /// </summary>
    private Window OwnerWindow {
      get {
        if (Application.Current != null)
          return Application.Current.MainWindow;
        else
          return null;
      }
    }

    /// <summary>
    /// After disposal, messages are shown as given, without resource lookup.
    /// </summary>
    public void Dispose() {
      this.sr = null;
    }

    #region IMessageService Members

    public void ShowMessage(string message) {
      if (sr != null) {
        message = sr.GetString(message);
      }
      MessageBox.Show(OwnerWindow, message, messagesCaption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }

    public void ShowWarning(string message) {
      if (sr != null) {
        message = sr.GetString(message);
      }
      MessageBox.Show(OwnerWindow, message, messagesCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }

    public void ShowError(string message) {
      if (sr != null) {
        message = sr.GetString(message);
      }
      MessageBox.Show(OwnerWindow, message, messagesCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
    }

    /// <summary>
    /// Returns the MessageWindow dialog result; the window is disposed after it closes.
    /// </summary>
    public int ShowError(string message, Exception exception, string additionalAction) {
      if (sr != null) {
        message = sr.GetString(message);
      }
      using (MessageWindow window = new MessageWindow(site)) {
        return window.ShowDialog(OwnerWindow, message, messagesCaption, exception, additionalAction);
      }
    }

    public bool AskQuestion(string message) {
      if (sr != null) {
        message = sr.GetString(message);
      }
      // True only when Yes is chosen.
      return MessageBoxResult.Yes == MessageBox.Show(OwnerWindow, message, messagesCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);
    }

    #endregion
  }
}
