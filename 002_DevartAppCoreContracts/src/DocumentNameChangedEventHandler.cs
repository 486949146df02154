namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocument.NameChanged"/> event.
	/// </summary>
	public delegate void DocumentNameChangedEventHandler(IDocument document, string oldName, string newName);
}
