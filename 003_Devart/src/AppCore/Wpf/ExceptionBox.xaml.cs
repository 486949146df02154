/*
 * A modal error window that shows the product title and error message, takes user comments and
 * offers a restart choice. A link in it opens the full report text in a child dialog. Its values
 * live in private dependency properties, with DataContext set to the window itself. RestartApp and
 * UserComments give read-only access to two of those values.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Media;
using Devart.AppCore.Contracts;
using System.Diagnostics.CodeAnalysis;

namespace Devart.AppCore.Wpf
{
	public partial class ExceptionBox: Window
	{
		private static readonly DependencyProperty RestartAppProperty =
			DependencyProperty.Register("RestartApp", typeof(bool),
			typeof(ExceptionBox));

		private static readonly DependencyProperty CanRestartAppProperty =
			DependencyProperty.Register("CanRestartApp", typeof(bool),
			typeof(ExceptionBox));

		private static readonly DependencyProperty AppNameProperty =
			DependencyProperty.Register("AppName", typeof(string),
			typeof(ExceptionBox));

		private static readonly DependencyProperty ErrorMessageProperty =
			DependencyProperty.Register("ErrorMessage", typeof(string),
			typeof(ExceptionBox));

		private static readonly DependencyProperty UserCommentsProperty =
			DependencyProperty.Register("UserComments", typeof(string),
			typeof(ExceptionBox));
        /// <summary>
        /// The plain properties are assigned before the window is built and its DataContext is set.
        /// productInfo must not be null, because Initialize reads its Title.
        /// </summary>
        public ExceptionBox(IProductInfo productInfo, string errorMessage, string errorReportText, bool isTerminating, DateTime timestamp)
		{
            this.ProductInfo = productInfo;
            this.ErrorReportText = errorReportText;
            this.Timestamp = timestamp;

            InitializeComponent();

            this.Initialize(productInfo, errorMessage, isTerminating);

            this.ebComments.Focus();
            SystemSounds.Hand.Play();
		}

		public bool RestartApp
		{
			get { return (bool)this.GetValue(RestartAppProperty); }
        }

		public string UserComments
		{
			get { return (string)this.GetValue(UserCommentsProperty); }
		}

        public IProductInfo ProductInfo { get; private set; }

        public string ErrorReportText { get; private set; }

        public DateTime Timestamp { get; private set; }

        private void Initialize(IProductInfo productInfo, string errorMessage, bool isTerminating)
        {
            this.DataContext = this;

            this.SetValue(AppNameProperty, productInfo.Title);
            // A null message is shown as an empty string.
            this.SetValue(ErrorMessageProperty, errorMessage ?? string.Empty);
            // Example: a terminating error gives RestartApp true and CanRestartApp false; a
            // non-terminating error gives false and true.
            this.SetValue(CanRestartAppProperty, !isTerminating);
            this.SetValue(RestartAppProperty, isTerminating);
        }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult on a window shown with ShowDialog closes it and makes
			// ShowDialog return true.
			this.DialogResult = true;
		}

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally with this window as owner, so the exception box stays blocked until
            // the details dialog closes.
            new ReportDetailsDialog(this.ErrorReportText) { Owner = this }.ShowDialog();
        }
    }
}
