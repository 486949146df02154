namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a document editor.
	/// </summary>
	public interface IDocumentEditor
	{
		/// <summary>
		/// Gets the editor identifier.
		/// </summary>
		/// <value>The editor identifier.</value>
		string EditorID { get; }

		/// <summary>
		/// Gets the document for this editor.
		/// </summary>
		/// <value>The document for this editor.</value>
		IDocument Document { get; }

		/// <summary>
		/// Gets the graphics document editor user interface element.
		/// </summary>
		/// <value>The graphics document editor user interface element.</value>
		object VisualContent { get; }

		/// <summary>
		/// 	Closes this editor.
		/// </summary>
		/// <returns><c>true</c> if the editor has been closed; otherwise, <c>false</c>.</returns>
		bool Close();
	}
}
