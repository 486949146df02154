using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Provides methods of the document management.
	/// </summary>
	[ServiceId("Documents")]
	public interface IDocumentManager
	{
		/// <summary>
		/// Detects document the moniker.
		/// </summary>
		/// <param name="moniker">The moniker.</param>
		/// <returns>
		/// The list of the identifiers defining the document field of activity.
		/// </returns>
		IList<string> DetectDocumentTypes(string moniker);

		/// <summary>
		/// Gets the list of the factories, suitable for opening a document with the specified
		/// document type.
		/// </summary>
		/// <param name="documentType">The type of the document.</param>
		/// <returns>
		/// The list of the factories identifiers.
		/// </returns>
		IList<string> GetFactoryList(string documentType);

		/// <summary>
		/// Gets the document factory by its identifier.
		/// </summary>
		/// <param name="factoryID">The document factory identifier.</param>
		/// <returns>An instance of the document factory.</returns>
		IDocumentFactory GetDocumentFactory(string factoryID);

		/// <summary>
		/// Gets the list of opened documents.
		/// </summary>
		/// <value>The list of the documents.</value>
		IList<IDocument> HeldDocuments { get; }

		/// <summary>
		/// Locks the document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="lockHolder">The document lock holder.</param>
		void LockDocument(IDocument document, IDocumentLockHolder lockHolder);

		/// <summary>
		/// Unlocks document.
		/// </summary>
		/// <param name="lockHolder">The document lock holder.</param>
		void UnlockDocument(IDocumentLockHolder lockHolder);

		/// <summary>
		/// Finds the by moniker.
		/// </summary>
		/// <param name="moniker">The moniker.</param>
		/// <returns>The document with specified moniker, when the document withthis moniker is locked; NULL otherwise.</returns>
		IDocument FindDocument(string moniker);

		/// <summary>
		/// Gets the locks placed on the document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns>The list of the document lock holders.</returns>
		IList<IDocumentLockHolder> GetDocumentLocks(IDocument document);

		/// <summary>
		/// Occurs when a document is locked.
		/// </summary>
		event DocumentLockedEventHandler DocumentLocked;

		/// <summary>
		/// Occurs when a document is unlocked.
		/// </summary>
		event DocumentUnlockedEventHandler DocumentUnlocked;

		/// <summary>
		/// Occurs when a document moniker was changed.
		/// </summary>
		event DocumentRenamedEventHandler DocumentRenamed;
	}
}
