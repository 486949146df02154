using System;
using System.Windows.Controls;
using System.Windows.Media;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// Edits a text document in a TextBox; every change of the box goes straight into the
	/// document, and a reloaded document refills the box. Cut, Copy and Paste are offered to the
	/// command routing through the ICommandTarget service.
	/// </summary>
	internal sealed class TextDocumentEditor : IDocumentEditor, IServiceProvider, IDisposable
	{
		private string editorID;
		private TextDocument document;
		private TextBox textBox;
		private CommandTarget commandTarget;

		internal TextDocumentEditor(string editorID, TextDocument document)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			this.editorID = editorID;
			this.document = document;

			this.textBox = new TextBox();
			this.textBox.AcceptsReturn = true;
			this.textBox.AcceptsTab = true;
			this.textBox.FontFamily = new FontFamily("Consolas, Courier New");
			this.textBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			this.textBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			this.textBox.Text = document.Text;
			this.textBox.TextChanged += this.textBox_TextChanged;
			this.document.Reloaded += this.document_Reloaded;

			this.commandTarget = new CommandTarget();
			this.commandTarget.RegisterHandlers("Standard.Cut", delegate { this.textBox.Cut(); return true; });
			this.commandTarget.RegisterHandlers("Standard.Copy", delegate { this.textBox.Copy(); return true; });
			this.commandTarget.RegisterHandlers("Standard.Paste", delegate { this.textBox.Paste(); return true; });
		}

		#region IDocumentEditor Members

		public string EditorID
		{
			get { return this.editorID; }
		}

		public IDocument Document
		{
			get { return this.document; }
		}

		public object VisualContent
		{
			get { return this.textBox; }
		}

		/// <summary>
		/// The editor never refuses closing; saving is asked by the window content.
		/// </summary>
		public bool Close()
		{
			return true;
		}

		#endregion

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(ICommandTarget))
				return this.commandTarget;

			return null;
		}

		public void Dispose()
		{
			this.textBox.TextChanged -= this.textBox_TextChanged;
			this.document.Reloaded -= this.document_Reloaded;
			this.commandTarget.Dispose();
		}

		private void textBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.document.Text = this.textBox.Text;
		}

		private void document_Reloaded(IDocument document)
		{
			this.textBox.Text = this.document.Text;
		}
	}
}
