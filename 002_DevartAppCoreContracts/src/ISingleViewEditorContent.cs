namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a user interface element for displays a document editor.
	/// </summary>
	public interface ISingleViewEditorContent : IDocumentWindowContent
	{
		/// <summary>
		/// Gets the editor.
		/// </summary>
		/// <value>The editor.</value>
		IDocumentEditor Editor { get; }

		/// <summary>
		/// Gets or sets the save action.
		/// </summary>
		/// <value>The save action.</value>
		SaveAction SaveActionOnClose { get; set; }
	}
}
