namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocument.Reloaded"/> event.
	/// </summary>
	public delegate void DocumentReloadedEventHandler(IDocument document);
}
