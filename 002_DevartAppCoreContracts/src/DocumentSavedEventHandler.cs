namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocument.Saved"/> event.
	/// </summary>
	public delegate void DocumentSavedEventHandler(IDocument document);
}
