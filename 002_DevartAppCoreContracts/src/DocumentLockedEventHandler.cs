namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocumentManager.DocumentLocked"/> event.
	/// </summary>
	public delegate void DocumentLockedEventHandler(IDocument document, IDocumentLockHolder lockHolder, int lockCount);
}
