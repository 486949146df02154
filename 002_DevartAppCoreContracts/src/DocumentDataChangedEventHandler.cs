namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocument.DataChanged"/> event.
	/// </summary>
	public delegate void DocumentDataChangedEventHandler(IDocument document, object changes);
}
