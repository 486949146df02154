namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocument.MonikerChanged"/> event.
	/// </summary>
	public delegate void DocumentMonikerChangedEventHandler(IDocument document, string oldMoniker, string newMoniker);
}
