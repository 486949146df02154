namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IDocumentManager.DocumentUnlocked"/> event.
	/// </summary>
	public delegate void DocumentUnlockedEventHandler(IDocument document, IDocumentLockHolder lockHolder, int lockCount);
}
