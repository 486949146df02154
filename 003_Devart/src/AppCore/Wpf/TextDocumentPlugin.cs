using System;
using System.Collections.Generic;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// The plugin behind the editors declared under "Editors" in Devart.AppCore.Wpf.plugin: it is
	/// both the document factory and the editor factory the editor manager asks it for.
	/// </summary>
	internal sealed class TextDocumentPlugin : IPlugin, IDocumentFactory, IDocumentEditorFactory
	{
		/// <summary>
		/// The plugin ID of the manifest; the editor manager registers the document factory under
		/// this ID with its prefix.
		/// </summary>
		internal const string PluginID = "TextEditor";

		public TextDocumentPlugin()
		{
		}

		public void SetSite(IServiceProvider serviceProvider)
		{
		}

		/// <summary>
		/// An existing file is read at once, so a file that can't be read fails the open here.
		/// </summary>
		public IDocument CreateDocument(string documentType, string moniker, bool createNew,
			string suggestedName, Dictionary<string, object> additionalParameters)
		{
			TextDocument document = new TextDocument("GenericDocumentFactory-" + PluginID, documentType, moniker, createNew, suggestedName);

			if (!createNew)
				document.Load(additionalParameters);

			return document;
		}

		public IDocumentEditor CreateEditor(string editorID, IDocument document)
		{
			TextDocument textDocument = document as TextDocument;
			if (textDocument == null)
				throw new ArgumentException("The text editor edits text documents only.", "document");

			return new TextDocumentEditor(editorID, textDocument);
		}
	}
}
