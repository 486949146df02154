namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Supports document editors instantiation.
    /// </summary>
	public interface IDocumentEditorFactory
	{
        /// <summary>
        /// Creates document editor instance.
        /// </summary>
        /// <param name="editorID">The editor identifier.</param>
        /// <param name="document">The document instance.</param>
		IDocumentEditor CreateEditor(string editorID, IDocument document);
	}
}
