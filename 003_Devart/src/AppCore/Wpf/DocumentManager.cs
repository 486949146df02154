using System;
using System.Collections.Generic;

using Devart.Foundation;
using Devart.AppCore;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// A class that represens a document manager, a service that is responsible for opening and saving
	/// documents. A document manager uses document factories to create documents and show them in an
	/// associated document window service.
	/// </summary>
	internal sealed class DocumentManager : IDocumentManager
	{
		private ITracer tracer;
		private IServiceManager serviceManager;

		private object syncObject = new object();
		/// <summary>
		/// Each running document appears at most once; its Locks list holds the holders that lock
		/// it, and the entry is removed when that list becomes empty.
		/// </summary>
		private List<RunningDocument> runningDocuments = new List<RunningDocument>();
		/// <summary>
		/// A lock holder maps to exactly one document, so a holder can never lock two documents at
		/// once.
		/// </summary>
		private Dictionary<IDocumentLockHolder, IDocument> documentByHolder =
			new Dictionary<IDocumentLockHolder, IDocument>();

		/// <summary>
		/// Factories are keyed by ID and duplicate IDs are rejected on registration; lookups use
		/// the dictionary's default ordinal, case-sensitive comparison.
		/// </summary>
		private Dictionary<string, DocumentFactoryHolder> documentFactories = new Dictionary<string, DocumentFactoryHolder>();
		/// <summary>
		/// The same holder instance is added under every type it supports, so a factory appears
		/// once per type list, in registration order.
		/// </summary>
		private Dictionary<string, List<DocumentFactoryHolder>> factoriesByDocType = new Dictionary<string, List<DocumentFactoryHolder>>(StringComparer.OrdinalIgnoreCase);

		private List<DocumentTypeDetectorHolder> docTypeDetectors = new List<DocumentTypeDetectorHolder>();

		/// <summary>
		/// Constructs a new document manager.
		/// </summary>
		/// <param name="tracer">A tracer object.</param>
		/// <param name="serviceManager">A service manager object.</param>
		public DocumentManager(ITracer tracer, IServiceManager serviceManager)
		{
			this.tracer = tracer;
			this.serviceManager = serviceManager;
		}

		/// <summary>
		/// Initializes the manager by reading its configuration from the <paramref name="dataTree"/>.
		/// </summary>
		/// <param name="dataTree">The source of the configuration parameters.</param>
		public void Initialize(IDataTree dataTree)
		{
			if (dataTree == null)
				throw new ArgumentNullException("dataTree");

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("The document manager initialized.");
		}

		/// <summary>
		/// Callers hold syncObject. Documents are matched by reference, not by moniker; with
		/// createNewIfNotFound false the result is null when the document holds no locks.
		/// </summary>
		private RunningDocument GetRunningDocument(IDocument document, bool createNewIfNotFound)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			for (int i = 0; i < runningDocuments.Count; i++)
			{
				RunningDocument rdoc = runningDocuments[i];
				if (rdoc.Document == document)
					return rdoc;
			}

			RunningDocument res = null;
			if (createNewIfNotFound)
			{
				res = new RunningDocument(document);
				runningDocuments.Add(res);
			}

			return res;
		}

		/// <summary>
		/// Called only when the first lock is taken, so the rename handler is attached once per
		/// running document.
		/// </summary>
		private void OnDocumentAdded(RunningDocument runningDocument)
		{
			runningDocument.Document.MonikerChanged += new DocumentMonikerChangedEventHandler(Document_MonikerChanged);
		}

		private void OnDocumentRemoved(RunningDocument runningDocument)
		{
			IDocument doc = runningDocument.Document;
			// A fresh delegate still detaches the earlier one because delegates to the same method
			// and target compare equal.
			doc.MonikerChanged -= new DocumentMonikerChangedEventHandler(Document_MonikerChanged);
		}

		private void Document_MonikerChanged(
			IDocument document,
			string oldMoniker,
			string newMoniker)
		{
			if (DocumentRenamed != null)
				DocumentRenamed(document, oldMoniker, newMoniker);
		}

		/// <summary>
		/// Only file documents can be compared; any other document makes FindDocument throw
		/// NotSupportedException.
		/// </summary>
		private IMonikerEqualityComparer SelectMonikerComparer(IDocument document)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			IFileDocument fdoc = document as IFileDocument;
			if (fdoc != null)
				return FilePathEqualityComparer.Instance;

			throw new NotSupportedException("Non-file documents are not yet supported.");
		}

		internal void RegisterTypeDetector(IDocumentTypeDetector detector)
		{
			if (detector == null)
				throw new ArgumentNullException("detector");

			// Detectors run in registration order, and earlier ones decide the order of the
			// detected types.
			docTypeDetectors.Add(new DocumentTypeDetectorHolder(detector, serviceManager));
		}

		internal void RegisterFactory(string factoryID, IDocumentFactory factory, IList<string /* DocType */ /* ! */> supportedTypes)
		{
			if (String.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (supportedTypes == null)
				throw new ArgumentNullException("supportedTypes");
			if (supportedTypes.Count == 0)
				throw new ArgumentException("The factory must support at least one document type.");

			DocumentFactoryHolder holder;
			// Both the duplicate check and the type check run before anything is added, so a
			// rejected call leaves both dictionaries unchanged.
			if (documentFactories.TryGetValue(factoryID, out holder))
				throw new InvalidOperationException(String.Format("The document factory with ID '{0}' is already registered.", factoryID));

			for (int i = 0; i < supportedTypes.Count; i++)
			{
				if (String.IsNullOrEmpty(supportedTypes[i]))
					throw new ArgumentException("A document type cannot be null or empty.", "supportedTypes");
			}

			holder = new DocumentFactoryHolder(factoryID, factory, serviceManager);
			documentFactories.Add(factoryID, holder);

			for (int i = 0; i < supportedTypes.Count; i++)
			{
				string docType = supportedTypes[i];

				List<DocumentFactoryHolder> list;
				if (!factoriesByDocType.TryGetValue(docType, out list))
				{
					list = new List<DocumentFactoryHolder>();
					factoriesByDocType.Add(docType, list);
				}

				list.Add(holder);
			}
		}

		/// <summary>
		/// Same rules as the overload above, but the factory is given by plugin ID and obtained
		/// through the holder when it is requested.
		/// </summary>
		internal void RegisterFactory(string factoryID, string pluginID, IList<string /* DocType */ /* ! */> supportedTypes)
		{
			if (String.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (String.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");
			if (supportedTypes == null)
				throw new ArgumentNullException("supportedTypes");
			if (supportedTypes.Count == 0)
				throw new ArgumentException("The factory must support at least one document type.");

			DocumentFactoryHolder holder;
			if (documentFactories.TryGetValue(factoryID, out holder))
				throw new InvalidOperationException(String.Format("The document factory with ID '{0}' is already registered.", factoryID));

			for (int i = 0; i < supportedTypes.Count; i++)
			{
				if (String.IsNullOrEmpty(supportedTypes[i]))
					throw new ArgumentException("A document type cannot be null or empty.", "supportedTypes");
			}

			holder = new DocumentFactoryHolder(factoryID, pluginID, serviceManager);
			documentFactories.Add(factoryID, holder);

			for (int i = 0; i < supportedTypes.Count; i++)
			{
				string docType = supportedTypes[i];

				List<DocumentFactoryHolder> list;
				if (!factoriesByDocType.TryGetValue(docType, out list))
				{
					list = new List<DocumentFactoryHolder>();
					factoriesByDocType.Add(docType, list);
				}

				list.Add(holder);
			}
		}

		internal bool IsFactoryRegistered(string factoryID)
		{
			if (String.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");

			return documentFactories.ContainsKey(factoryID);
		}

		#region IDocumentManager members

		/// <summary>
		/// Detects document types by its moniker. Document types returned by this function are used to find
		/// a factory suitable for the document opening.
		/// </summary>
		/// <param name="moniker">A moniker that is used by a detector to detect a document type.</param>
		/// <returns>
		/// A list of document types. Maybe <c>null</c> if no document type is detected by a given moniker and there
		/// is no default type provided by a factory.
		/// </returns>
		public IList<string /* DocType */ /* ? */> DetectDocumentTypes(string moniker)
		{
			if ( String.IsNullOrEmpty(moniker) )
				throw new ArgumentNullException("moniker");

			List<string> docTypes = new List<string>();

			// Types are merged across all detectors without duplicates, keeping first-seen order;
			// for example, [a,b] and [b,c] give [a,b,c]. With no matches the result is an empty
			// list, never null.
			for (int i = 0; i < docTypeDetectors.Count; i++)
			{
				IDocumentTypeDetector detector = docTypeDetectors[i].GetDetector();
				IList<string> curDocTypes = detector.DetectTypes(moniker);
				if (curDocTypes != null && curDocTypes.Count > 0)
				{
					for (int j = 0; j < curDocTypes.Count; j++)
					{
						string type = curDocTypes[j];
						if (!docTypes.Contains(type))
							docTypes.Add(type);
					}
				}
			}

			return docTypes;
		}

		/// <summary>
		/// Gets a list of document factories able to handle a given document type. The search should not take
		/// letter case in type IDs into account.
		/// </summary>
		/// <param name="documentType">The document type.</param>
		/// <returns>
		/// A list of factory IDs able to handle a given document type. Could be <c>null</c> if no document factory
		/// able to handle the given document type.
		/// </returns>
		public IList<string /* FactoryID */ /* ? */> GetFactoryList(string documentType)
		{
			if ( String.IsNullOrEmpty(documentType) )
				throw new ArgumentNullException("documentType");

			List<DocumentFactoryHolder> holders;
			// The lookup ignores case because factoriesByDocType uses a case-insensitive comparer. A
			// type with no factories returns null, not an empty list.
			if (!factoriesByDocType.TryGetValue(documentType, out holders))
				return null;

			List<string> result = new List<string>();
			for (int i = 0; i < holders.Count; i++)
			{
				result.Add(holders[i].FactoryID);
			}

			return result;
		}

		/// <summary>
		/// Gets document factory by its ID.
		/// </summary>
		/// <param name="factoryID">The factory ID.</param>
		/// <returns>A document factory.</returns>
		public IDocumentFactory GetDocumentFactory(string factoryID)
		{
			if (String.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");

			DocumentFactoryHolder holder;
			if (!documentFactories.TryGetValue(factoryID, out holder))
				throw new ArgumentException(
					String.Format("The document factory '{0}' is not registered.", factoryID));

			return holder.GetFactory();
		}

		/// <summary>
		/// Gets a list of all documents that are held by a document manager.
		/// </summary>
		public IList<IDocument> HeldDocuments
		{
			get
			{
				lock (syncObject)
				{
					// A snapshot copy is returned so that callers can iterate it without holding
					// the lock.
					List<IDocument> res = new List<IDocument>(runningDocuments.Count);
					for (int i = 0; i < runningDocuments.Count; i++)
					{
						res.Add(runningDocuments[i].Document);
					}
					return res;
				}
			}
		}

		/// <summary>
		/// Holds a document inside a document manager.
		/// </summary>
		/// <param name="document">A document that is being loaded or to be saved.</param>
		/// <param name="lockHolder">The lock holder that holds a document inside the manager.</param>
		public void LockDocument(IDocument document, IDocumentLockHolder lockHolder)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			if (lockHolder == null)
				throw new ArgumentNullException("lockHolder");

			// FindDocument rejects an empty moniker, so this check has to run first.
			if (String.IsNullOrEmpty(document.Moniker))
				throw new InvalidOperationException("The document moniker cannot be null or empty.");

			int lockCount;

			lock (syncObject)
			{
				IDocument ld;
				if (documentByHolder.TryGetValue(lockHolder, out ld))
				{
					if (ld == document)
						throw new InvalidOperationException("The document is already locked by the given lock holder.");
					else
						throw new InvalidOperationException("The lock holder is not allowed to hold multiple documents simultaneously.");
				}

				// Two different instances may not share an equivalent moniker; the same instance
				// may be locked by several holders.
				IDocument other = FindDocument(document.Moniker);
				if (other != null && other != document)
					throw new InvalidOperationException(String.Format("An another instance of a document is locked with the same moniker '{0}'."
																	, document.Moniker));

				RunningDocument rdoc = GetRunningDocument(document, true);
				rdoc.Locks.Add(lockHolder);
				lockCount = rdoc.Locks.Count;

				documentByHolder.Add(lockHolder, document);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("A document of type '{0}' with moniker '{1}' is locked by a lock holder of type '{2}'. Total lock count is {3}."
									, document.GetType().FullName,
									document.Moniker,
									lockHolder.GetType().FullName,
									lockCount);

				// The handler is attached only on the first lock; later locks just add to the
				// count.
				if (lockCount == 1)
					OnDocumentAdded(rdoc);
			}

			// The event is raised outside the lock so that handlers can call back into the manager
			// without deadlocking on syncObject.
			if (DocumentLocked != null)
				DocumentLocked(document, lockHolder, lockCount);
		}

		/// <summary>
		/// Indicates that a document does not need to be held inside the manager anymore.
		/// </summary>
		/// <param name="lockHolder">The lock holder that holds a document inside the manager.</param>
		public void UnlockDocument(IDocumentLockHolder lockHolder)
		{
			if (lockHolder == null)
				throw new ArgumentNullException("lockHolder");

			int lockCount;
			IDocument document;

			lock (syncObject)
			{
				if (!documentByHolder.TryGetValue(lockHolder, out document))
					throw new ArgumentException("The given lock holder does not hold any document.", "lockHolder");

				// This cannot return null: documentByHolder only holds holders that are present in
				// some running document's Locks list.
				RunningDocument rdoc = GetRunningDocument(document, false);

				rdoc.Locks.Remove(lockHolder);
				lockCount = rdoc.Locks.Count;

				documentByHolder.Remove(lockHolder);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("A document of type '{0}' with moniker '{1}' is unlocked by a lock holder of type '{2}'. Total lock count is {3}."
									, document.GetType().FullName,
									document.Moniker,
									lockHolder.GetType().FullName,
									lockCount);

				// The last unlock removes the running document and detaches the rename handler
				// while the lock is still held.
				if (lockCount == 0)
				{
					runningDocuments.Remove(rdoc);
					OnDocumentRemoved(rdoc);
				}
			}

			// The finally block disposes the holder and, on the last unlock, the document, even if
			// a DocumentUnlocked handler throws.
			try
			{
				if (DocumentUnlocked != null)
					DocumentUnlocked(document, lockHolder, lockCount);
			}
			finally
			{
				SafeDispose(lockHolder);

				if (lockCount == 0)
				{
					// Attention!!!
					// Dispose should be called at the very end.
					SafeDispose(document);
				}
			}
		}

		/// <summary>
		/// Exceptions thrown by Dispose are swallowed so that one failing disposal cannot block the
		/// others or hide an exception from the event.
		/// </summary>
		private static void SafeDispose(object instance)
		{
			IDisposable disposable = instance as IDisposable;
			if (disposable != null)
			{
				try
				{
					disposable.Dispose();

				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns a currently held document by its moniker.
		/// </summary>
		/// <param name="moniker">The moniker of the document.</param>
		/// <returns>A document instance.</returns>
		public IDocument FindDocument(string moniker)
		{
			if (String.IsNullOrEmpty(moniker))
				throw new ArgumentNullException("moniker");

			lock (syncObject)
			{
				for (int i = 0; i < runningDocuments.Count; i++)
				{
					IDocument doc = runningDocuments[i].Document;

					// This throws NotSupportedException as soon as any running document is not a
					// file document.
					IMonikerEqualityComparer comparer = SelectMonikerComparer(doc);

					// The first match in lock order wins; with the file comparer, equality is
					// decided on full paths, ignoring case.
					if (comparer.AreEqual(doc, doc.Type, doc.Moniker, moniker))
						return doc;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets a list of lock holders that lock a given document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns>A list of lock holders that lock a given document.</returns>
		public IList<IDocumentLockHolder> GetDocumentLocks(IDocument document)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			lock (syncObject)
			{
				RunningDocument rdoc = GetRunningDocument(document, false);
				if (rdoc == null)
					return null;

				return new List<IDocumentLockHolder>(rdoc.Locks);
			}
		}

		/// <summary>
		/// An event that is fired when a document is locked.
		/// </summary>
		public event DocumentLockedEventHandler DocumentLocked;

		/// <summary>
		/// An event that is fired when a document is unlocked.
		/// </summary>
		public event DocumentUnlockedEventHandler DocumentUnlocked;

		/// <summary>
		/// An event that is fired when a document path is changed.
		/// </summary>
		public event DocumentRenamedEventHandler DocumentRenamed;

		#endregion

	}
}
