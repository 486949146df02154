using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a user interface element for one or more editors of
	/// the same document.
	/// </summary>
	public interface IMultiViewEditorContent : IDocumentWindowContent
	{
		/// <summary>
		/// Gets the active view.
		/// </summary>
		/// <value>The active view.</value>
		IDocumentEditor ActiveView { get; set; }

		/// <summary>
		/// Gets the views.
		/// </summary>
		/// <value>The views.</value>
		IList<IDocumentEditor> Views { get; }

		/// <summary>
		/// Adds the view.
		/// </summary>
		/// <param name="editor">A document editor.</param>
		void AddView(IDocumentEditor editor);

		/// <summary>
		/// Removes the view.
		/// </summary>
		/// <param name="editor">A document editor.</param>
		void RemoveView(IDocumentEditor editor);

		/// <summary>
		/// Gets or sets the save action.
		/// </summary>
		/// <value>The save action.</value>
		SaveAction SaveActionOnClose { get; set; }
	}
}
