namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocumentManager.DocumentRenamed"/> event.
	/// </summary>
	public delegate void DocumentRenamedEventHandler(IDocument document, string oldMoniker, string newMoniker);
}
