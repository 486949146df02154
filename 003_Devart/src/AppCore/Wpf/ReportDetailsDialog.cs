/*
 * A modal dialog that stores the report text in a private dependency property, with DataContext
 * set to itself so the text can be displayed.
 */
using System.Windows;

namespace Devart.AppCore.Wpf
{
	public partial class ReportDetailsDialog
	{
		private static readonly DependencyProperty ErrorReportTextProperty =
			DependencyProperty.Register("ErrorReportText", typeof(string),
			typeof(ReportDetailsDialog));

		public ReportDetailsDialog(string errorReportText)
		{
			InitializeComponent();
			this.DataContext = this;
			this.SetValue(ErrorReportTextProperty, errorReportText);
		}
	}
}
