using System;
using System.Text;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// Implements a basic class to represent information about a document editor.
	/// </summary>
	public class DocumentEditorInfo : IDocumentEditorInfo
	{
		private string editorID;
		private string factoryID;
		private string nameSource;
		private string name;
		private string iconSource;
		private string logicalView;
		private string logicalViewNameSource;
		private string logicalViewName;

		/// <summary>
		/// May be null; in that case names fall back to their raw source strings.
		/// </summary>
		private IStringResourceManager sr;

		/// <summary>
		/// Constructs a new document editor.
		/// </summary>
		/// <param name="editorID">A document editor ID.</param>
		/// <param name="factoryID">A document factory ID associated with the document editor.</param>
		/// <param name="nameSource">A name URI source.</param>
		/// <param name="iconSource">An icon source (a path to the 16x16 icon in the current skin set).</param>
		/// <param name="logicalView">A logical view associated with the document editor.</param>
		/// <param name="logicalViewNameSource">A logical view name URL source.</param>
		/// <param name="sr">A string resource manager to use to get localized strings.</param>
		public DocumentEditorInfo(string editorID, string factoryID, string nameSource, string iconSource, string logicalView,
			string logicalViewNameSource, IStringResourceManager sr)
		{
			this.sr = sr;
			this.editorID = editorID;
			this.factoryID = factoryID;
			this.nameSource = nameSource;
			this.iconSource = iconSource;
			this.logicalView = logicalView;
			this.logicalViewNameSource = logicalViewNameSource;
		}

		/// <summary>
		/// Falls back to the source string itself when it has no localized string, or to an empty
		/// string if the source is null, so the result is never null.
		/// </summary>
		private string GetSR(string source)
		{
			string res = null;
			if (sr != null)
				res = sr.GetString(source);

			if (res == null)
				res = source ?? String.Empty;

			return res;
		}

		/// <summary>
		/// Gets an ID of the document editor.
		/// </summary>
		public string EditorID
		{
			get { return editorID; }
		}

		/// <summary>
		/// Gets a document factory ID associated with the document editor.
		/// </summary>
		public string FactoryID
		{
			get { return factoryID; }
		}

		/// <summary>
		/// Gets a name of the document editor.
		/// </summary>
		public string Name
		{
			get
			{
				// Resolved once and then cached; GetSR never returns null, so the lookup runs at
				// most once.
				if (name == null)
					name = GetSR(nameSource);

				return name;
			}
		}

		/// <summary>
		/// Gets the document editor's icon (a path to the 16x16 icon in the current skin set).
		/// </summary>
		public string Icon
		{
			get { return iconSource; }
		}

		/// <summary>
		/// Gets an associated logical view name.
		/// </summary>
		public string LogicalView
		{
			get { return logicalView; }
		}

		/// <summary>
		/// Gets the name of the logical view.
		/// </summary>
		public string LogicalViewName
		{
			get
			{
				if (logicalViewName == null)
					logicalViewName = GetSR(logicalViewNameSource);

				return logicalViewName;
			}
		}
	}
}
