/*
 * Handles a WPF dispatcher's unhandled exceptions by passing them to the exception service, and
 * serves that service as the handler that shows messages and reports. SendReport shows an
 * ExceptionBox. When the user confirms, the Closing handler writes the report and recent trace
 * events into gzip files in a temp folder and mails them, first through Simple MAPI and then
 * through SMTP. The box stays open if sending is canceled or fails. A restart launches the
 * executable from the current command line and kills this process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Devart.AppCore.Contracts;
using Devart.AppCore.Services;
using Devart.Foundation;

namespace Devart.AppCore.Wpf {
  sealed class WpfExceptionHandler : IExceptionHandler {
    private IServiceProvider serviceProvider;

    public WpfExceptionHandler(IServiceProvider serviceProvider) {
      if (serviceProvider == null) {
        throw new ArgumentNullException("serviceProvider");
      }
      this.serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Both handlers are removed again once the dispatcher finishes shutting down.
    /// </summary>
    internal void TrackDispatcherExceptions(Dispatcher dispatcher) {
      dispatcher.UnhandledException += this.dispatcher_UnhandledException;
      dispatcher.ShutdownFinished += this.dispatcher_ShutdownFinished;
    }

    /// <summary>
    /// Without a registered message service, falls back to a plain MessageBox owned by the main
    /// window when there is one.
    /// </summary>
    public void ShowMessage(string message, Exception error, object catcher) {
      IMessageService messageService = this.serviceProvider.GetService<IMessageService>(false);
      if (messageService != null) {
        messageService.ShowError(message);
      } else {
        Window owner = null;
        if (Application.Current != null)
          owner = Application.Current.MainWindow;
        MessageBox.Show(owner, message);
      }
    }

    public void SendReport(string errorReportText, Exception error, object catcher, IProductInfo productInfo, IList<IErrorInfoProvider> providers) {
      // Anything other than a boolean true in the exception's data counts as not terminating.
      object value = error.Data["IsTerminating"];
      bool isTerminating = value != null && value is bool && (bool)value;

      IErrorInfoProvider mainProvider = null;
      string mainMessage = ExceptionService.ChooseMessage(error, catcher, providers, ref mainProvider);

      DateTime timestamp = DateTime.Now;

      ExceptionBox exceptionBox = new ExceptionBox(productInfo, mainMessage, errorReportText, isTerminating, timestamp);
      if (Application.Current != null) {
        exceptionBox.Owner = Application.Current.MainWindow;
      }
      exceptionBox.Closing += this.exceptionBox_Closing;
      exceptionBox.ShowDialog();
      // Checked after the modal dialog closes, based on the choice made in the box.
      if (exceptionBox.RestartApp) {
        this.RestartCurrentProcess();
      }
    }

    private void dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
      IExceptionService exceptionService = this.serviceProvider.GetService<IExceptionService>(false);
      // The exception is marked handled only when the service reports handling it. Otherwise it
      // stays unhandled in the dispatcher.
      if (exceptionService != null && exceptionService.HandleException(e.Exception, this)) {
        e.Handled = true;
      }
    }

    private void dispatcher_ShutdownFinished(object sender, EventArgs e) {
      Dispatcher dispatcher = (Dispatcher)sender;
      dispatcher.UnhandledException -= new DispatcherUnhandledExceptionEventHandler(this.dispatcher_UnhandledException);
      dispatcher.ShutdownFinished -= new EventHandler(this.dispatcher_ShutdownFinished);
    }

    private void exceptionBox_Closing(object sender, CancelEventArgs e) {
      ExceptionBox exceptionBox = (ExceptionBox)sender;
      // Only a confirmed close sends a report; any other close proceeds without sending.
      if (exceptionBox.DialogResult != null && exceptionBox.DialogResult.Value) {
        IProductInfo productInfo = exceptionBox.ProductInfo;
        string userComments = exceptionBox.UserComments;
        string errorReportText = exceptionBox.ErrorReportText;
        DateTime timestamp = exceptionBox.Timestamp;

        // User comments, when present, are placed ahead of the report text.
        if (!string.IsNullOrEmpty(userComments)) {
          StringBuilder stringBuilder = new StringBuilder();
          stringBuilder.AppendLine("Steps to reproduce and comments:");
          stringBuilder.AppendLine(userComments);
          stringBuilder.AppendLine();
          stringBuilder.AppendLine(errorReportText);
          errorReportText = stringBuilder.ToString();
          stringBuilder.Length = 0;
        }

        List<string> attachments = new List<string>();
        // A failure to write the file is ignored, and the report is sent without that attachment.
        try {
          string reportName = string.Format("error_report_{0}", timestamp.ToString("yyyy_MM_dd_HH_mm_ss"));
          string attachmentFile = this.CreateAttachmentFile(errorReportText, reportName);
          attachments.Add(attachmentFile);
        } catch {
        }

        try {
          ITracer tracer = this.serviceProvider.GetService<ITracer>(false);
          // The trace attachment needs tracing enabled and a trace file path, but its content is
          // LastEvents, not the file itself.
          if (tracer != null && tracer.TraceLevel != TraceLevel.Off) {
            string currentTraceFile = tracer.FilePath;
            if (!string.IsNullOrEmpty(currentTraceFile)) {
              string traceEvents = tracer.LastEvents;
              string traceBody = string.Format("events_trace_{0}", timestamp.ToString("yyyy_MM_dd_HH_mm_ss"));
              string traceFile = this.CreateAttachmentFile(traceEvents, traceBody);
              attachments.Add(traceFile);
            }
          }
        } catch {
        }

        string toAddress = "support@vendor.example";
        string toName = "Vendor Support Team";
        string subject = "Error report for " + productInfo.Name;

        bool isCanceled = false;
        bool isError = false;

        // Simple MAPI
        try {
          MapiMailSender.Send(toAddress, toName, subject, errorReportText, attachments, IntPtr.Zero);
        } catch (MapiException mapiException) {
          if (mapiException.ErrorCode == MAPI.E_USER_ABORT) {
            isCanceled = true;
          } else {
            isError = true;
          }
        } catch {
          isError = true;
        }

        // A user abort in the mail client keeps the box open, so the user can choose again.
        if (isCanceled) {
          e.Cancel = true;
          return;
        }

        // MAPI succeeded, so the box closes.
        if (!isError) {
          return;
        }

        // Trying SMTP
        isCanceled = false;
        isError = false;

        try {
          DirectMailSender.Send("mail.vendor.example", 26, toAddress, toName, subject, errorReportText, attachments);
        } catch {
          isError = true;
        }

        if (isCanceled) {
          e.Cancel = true;
          return;
        }
        // If SMTP also fails, the box stays open and the user is asked to send the report by hand.
        if (isError) {
          e.Cancel = true;

          Exception exception = new Exception("Failed to send an e-mail. Please, copy the error report content and send it manually to " + toAddress + ". Thank you for the assistance.");
          this.ShowMessage(exception.Message, exception, this);
        }
      }
    }

    /// <summary>
    /// The temp folder comes from the user TMP, then the user TEMP, then the machine TEMP variable.
    /// The body is written as UTF-8 into a gzip file named targetName.txt.gz, overwriting any
    /// existing file of that name.
    /// </summary>
    private string CreateAttachmentFile(string body, string targetName) {
      string basePath = string.Empty;
      try {
        basePath = Environment.GetEnvironmentVariable("TMP", EnvironmentVariableTarget.User);
      } catch {
      }
      if (string.IsNullOrEmpty(basePath)) {
        try {
          basePath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
        } catch {
        }
      }
      if (string.IsNullOrEmpty(basePath)) {
        try {
          basePath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
        } catch {
        }
      }

      string filePath = Path.Combine(Path.GetFullPath(basePath), targetName + ".txt.gz");

      // write the file
      using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
      using (GZipStream gzs = new GZipStream(fs, CompressionMode.Compress))
      using (StreamWriter sw = new StreamWriter(gzs, Encoding.UTF8)) {
        sw.Write(body);
      }
      return filePath;
    }

    /// <summary>
    /// Splits Environment.CommandLine into executable and arguments. A quoted path ends at its
    /// closing quote; otherwise the path ends at the first space. For "app.exe" -x, fileName is
    /// app.exe and args is the rest after the closing quote. The current process is killed whether
    /// or not the start succeeds.
    /// </summary>
    private void RestartCurrentProcess() {
      try {
        string commandLine = Environment.CommandLine;
        int commandEnd;
        if (commandLine[0] == '"') {
          commandEnd = commandLine.IndexOf('"', 1);
        } else {
          commandEnd = commandLine.IndexOf(' ', 1);
        }
        if (commandEnd < 0) {
          commandEnd = commandLine.Length;
        }
        string fileName = commandLine.Substring(0, commandEnd).Trim(' ', '"');
        string args = string.Empty;
        if (commandEnd != commandLine.Length) {
          args = commandLine.Substring(commandEnd + 1);
        }
        System.Diagnostics.Process.Start(fileName, args);
      } catch {
      }
      try {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
      } catch {
      }
    }
  }
}
