/*
 * Holds the registry of document editors, the factories that create them and the selectors that
 * pick editors for a document. Registrations arrive by two paths. Initialize reads "Editor" items
 * from a data tree and builds generic editor factories and selectors; through the concrete
 * document manager it also adds regex type detectors and document factories. The internal Register
 * methods add selectors, factories and editors from code. Lookups run from editor ID to editor
 * info, then to factory ID, then to an EditorFactoryHolder, which may load a plugin factory on
 * first request. Both paths register an editor's factory before the editor itself.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Devart.AppCore;
using Devart.AppCore.Services;
using Devart.AppCore.Contracts;
using Devart.Foundation;

#endregion

namespace Devart.AppCore.Wpf
{
	internal sealed class DocumentEditorManager : IDocumentEditorManager, IDisposable
	{
		#region Fields

		/// <summary>
		/// Filled on first use by the DocumentManager property and cached from then on.
		/// </summary>
		private IDocumentManager documentManager;
		private IServiceProvider serviceProvider;
		/// <summary>
		/// May be null, which is why every trace call checks it first.
		/// </summary>
		private ITracer tracer;
		private IServiceManager services;

		/// <summary>
		/// Keyed by factory ID with one holder per ID. Initialize shares one holder among all
		/// editors from the same owner.
		/// </summary>
		private Dictionary<string, EditorFactoryHolder> factories =
			new Dictionary<string, EditorFactoryHolder>();

		/// <summary>
		/// Keyed by editor ID. A duplicate ID is skipped with an error trace in Initialize but
		/// throws in RegisterEditor.
		/// </summary>
		private Dictionary<string, IDocumentEditorInfo> editorsInfo =
			new Dictionary<string, IDocumentEditorInfo>();

		/// <summary>
		/// Queried in list order by SelectEditors. Duplicates are not checked.
		/// </summary>
		private List<IDocumentEditorSelector> editorSelectors =
			new List<IDocumentEditorSelector>();

		#endregion

		#region Contructors

		public DocumentEditorManager(IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");
            this.serviceProvider = serviceProvider;
            // The tracer is optional here, while the service manager is requested with the true
            // flag.
            this.tracer = serviceProvider.GetService<ITracer>();
            this.services = serviceProvider.GetService<IServiceManager>(true);
        }

		#endregion

		#region Properties

		/// <summary>
		/// Gets an instance of the document manager.
		/// </summary>
		private IDocumentManager DocumentManager
		{
			get
			{
				// The lookup runs only while nothing is cached, so a successful result is reused
				// by every later call.
				if (documentManager == null)
				{
					documentManager = serviceProvider.GetService(
						typeof(IDocumentManager)) as IDocumentManager;
					// Because this throws instead of returning null, Initialize throws
					// InvalidOperationException when the Editors node exists but no document
					// manager is available.
					if (documentManager == null)
						throw new InvalidOperationException("The document manager is not initialized.");
				}
				return documentManager;
			}
		}

		#endregion

		#region Public Interface: IDocumentEditorManager

		public void Initialize(IDataTree dataTree)
		{
			if (dataTree == null)
				throw new ArgumentNullException("dataTree");

			// Trace
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Initialize the editor manager.");

			// Get the "Editors" node.
			IDataNode node;
			// Without the node nothing is registered, and only a verbose trace is written.
			if (dataTree.TryGetNode(null, "Editors", out node))
			{
				// Maps each owner to the type IDs of its editors. It is filled during the item
				// pass so that each owner's document factory is later registered once with all of
				// its types.
				Dictionary<string, List<string>> factoryToTypes = new Dictionary<string, List<string>>();
				// The cast yields null when the service is a different implementation. Editors,
				// factories and selectors are then still registered, but no type detectors or
				// document factories are.
				DocumentManager docmgr = DocumentManager as DocumentManager;

				#region Process "Editor" Items

				IList<IDataItem> items = node.Items;
				if (items != null && items.Count > 0)
				{
					for (int i = 0; i < items.Count; i++)
					{
						IDataItem item = items[i];
						// The type check ignores case. Items of any other type are warned about
						// and skipped.
						if (!string.Equals(item.Type, "Editor", StringComparison.OrdinalIgnoreCase))
						{
							// Trace
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
								tracer.Warning("Unknown data item with type '{0}' (Owner:{1}).", item.Type, item.Owner);
							// Next...
							continue;
						}

						string id = null;
						string extension = null;
						string icon = null;
						// Value names match regardless of case. A repeated name keeps its last
						// value, and unknown names only produce a warning.
						foreach (string valueName in item.ValueNames)
						{
							if (string.Equals(valueName, "id", StringComparison.OrdinalIgnoreCase))
								id = item.GetValue(valueName);
							else if (string.Equals(valueName, "extension", StringComparison.OrdinalIgnoreCase))
								extension = item.GetValue(valueName);
							else if (string.Equals(valueName, "icon", StringComparison.OrdinalIgnoreCase))
								icon = item.GetValue(valueName);
							else 
							{
								// Trace
								if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
									tracer.Warning("A data item '{0}' has unknown value name '{1}' (Owner:{2}).",
										item.Type, valueName, item.Owner);
							}
						}
						// Check the ID.
						if (string.IsNullOrEmpty(id))
						{
							// Trace
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
								tracer.Error("A data item '{0}' must have 'ID' value (Owner:{1}).", item.Type, item.Owner);
							// Next...
							continue;
						}
						// Check the Extension.
						if (string.IsNullOrEmpty(extension))
						{
							// Trace
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
								tracer.Error("A data item '{0}' must have 'Extension' value (Owner:{1}).", item.Type, item.Owner);
							// Next...
							continue;
						}

						// Check the ID.
						if (editorsInfo.ContainsKey(id))
						{
							// Trace
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
								tracer.Error("The editor with ID '{0}' is already registered.", id);
							// Next...
							continue;
						}

						// Generate the factory ID.
						string owner = item.Owner;
						// Example: owner "PluginA" and id "Xml" give editor factory
						// "GenericEditorFactory-PluginA" and type "GenericDocumentType-Xml". A
						// second editor from PluginA reuses the same factory holder.
						string factoryID = "GenericEditorFactory-" + owner;
						// Generate the type ID.
						string typeID = "GenericDocumentType-" + id;

						// Add a new factory.
						if (!factories.ContainsKey(factoryID))
							factories.Add(factoryID, new EditorFactoryHolder(factoryID, owner, services));
						// Register the editor.
						editorsInfo.Add(id, new DocumentEditorInfo(id, factoryID, null, icon, null, null,
							serviceProvider.GetService<IStringResourceManager>(true)));

						// Add a new selector.
						editorSelectors.Add(new GenericEditorSelector(typeID, id));

                        // If the document manager is available.
                        if (docmgr != null)
                        {
                            // Generate a new document type.
                            if (extension[0] != '.') extension = '.' + extension;
                            // The extension is non-empty here, so indexing it is safe. Example:
                            // "xml" becomes ".xml", and the pattern becomes .*\.xml$, where the
                            // escaped dot matches a literal dot at the end of the moniker.
                            docmgr.RegisterTypeDetector(
                                new RegexDocTypeDetector(typeID, string.Format(@".*\{0}$", extension), true));

                            // Append the type to the list.
                            List<string> types;
                            // The first type seen for an owner creates that owner's list.
                            if (!factoryToTypes.TryGetValue(owner, out types))
                                factoryToTypes.Add(owner, types = new List<string>());

                            types.Add(typeID);
                        }
                        else
                        {
                            // Trace
                            if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                                tracer.Warning("The document manager has unknown implementation. A document type and factory will not be registered for editor '{0}'.",
                                    id);
                        }
					}
				}

				#endregion
				#region Register Document Factories

				// If the document manager is available.
				if (docmgr != null)
				{
					// Runs after every item has been processed, so each owner's factory gets its
					// complete type list in one call.
					foreach (KeyValuePair<string, List<string>> pair in factoryToTypes)
					{
						string owner = pair.Key;
						List<string> types = pair.Value;

						// Generate the factory ID.
						string factoryID = "GenericDocumentFactory-" + owner;
						// Register the factory.
						if (!docmgr.IsFactoryRegistered(factoryID))
							docmgr.RegisterFactory(factoryID, owner, types);
					}
				}
				else 
				{
					// Trace
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
						tracer.Warning("The document manager has unknown implementation. All factories will not be registered.");
				}

				#endregion
			}
			else 
			{
				// Trace
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("The 'Editors' node does not exist in the data tree.");
			}

			// Trace
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("The editor manager initialized.");
		}

		// Editors
		internal void RegisterEditorSelector(IDocumentEditorSelector selector)
		{
			if (selector == null)
				throw new ArgumentNullException("selector");

			// Selectors added here are queried after those added by an earlier Initialize, but the
			// result order is decided by priority.
			editorSelectors.Add(selector);
		}
		/// <summary>
		/// Registers a factory instance that is used as is. A factory ID already in use throws.
		/// </summary>
		internal void RegisterEditorFactory(string factoryID, IDocumentEditorFactory factory)
		{
			if (string.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (factories.ContainsKey(factoryID))
				throw new ArgumentException(string.Format(
					"The editor factory '{0}' is already registered.",
					factoryID), "factoryID");

			// Register the editor factory.
			factories.Add(factoryID, new EditorFactoryHolder(factoryID, factory, services));
		}
		/// <summary>
		/// Registers a factory by plugin ID. The plugin is not resolved until GetEditorFactory
		/// first asks for this factory.
		/// </summary>
		internal void RegisterEditorFactory(string factoryID, string pluginID)
		{
			if (string.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");
			if (factories.ContainsKey(factoryID))
				throw new ArgumentException(string.Format(
					"The editor factory '{0}' is already registered.",
					factoryID), "factoryID");

			// Register the editor factory.
			factories.Add(factoryID, new EditorFactoryHolder(factoryID, pluginID, services));
		}
		/// <summary>
		/// Unlike Initialize, which traces and skips bad items, this throws on a missing argument,
		/// an unknown factory or a duplicate editor ID.
		/// </summary>
		internal void RegisterEditor(
			// Mandatory fields.
			string factoryID, // The factory must be registered.
			string editorID,
			// Strings.
			string name,
			// Images.
			string icon,
			// Views.
			string logicalView,
			string logicalViewName) // Can be null or string.Empty;
		{
			if (string.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (string.IsNullOrEmpty(editorID))
				throw new ArgumentNullException("editorID");
			if (!factories.ContainsKey(factoryID))
				throw new ArgumentException(string.Format(
					"The editor factory '{0}' must be registered.",
					factoryID), "factoryID");
			if (editorsInfo.ContainsKey(editorID))
				throw new ArgumentException(string.Format(
					"The editor '{0}' is already registered.",
					editorID), "editorID");

			// Register the editor.
			editorsInfo.Add(editorID, new DocumentEditorInfo(
				editorID, factoryID, name, icon, logicalView, logicalViewName,
                serviceProvider.GetService<IStringResourceManager>(true)));
		}

		public IList<EditorPriority> SelectEditors(string documentType, string documentMoniker)
		{
			// Only one of the two values is needed; the call throws only when both are null or
			// empty.
			if (string.IsNullOrEmpty(documentType) && string.IsNullOrEmpty(documentMoniker))
				throw new ArgumentNullException("documentType & documentMoniker");

			List<EditorPriority> priorities = new List<EditorPriority>();
			// For all registered document type selectors.
			for (int i = 0; i < editorSelectors.Count; i++)
			{
				IDocumentEditorSelector selector = editorSelectors[i];
				// Results from all selectors are concatenated, so one editor can appear more than
				// once if several selectors return it.
				IList<EditorPriority> selectedPriorities = selector.SelectEditors(documentType, documentMoniker);
				if (selectedPriorities != null && selectedPriorities.Count > 0)
					priorities.AddRange(selectedPriorities);
			}

			// The negated comparison sorts by descending priority. Example: priorities 10, 50 and
			// 30 come out as 50, 30, 10. List.Sort is not stable, so entries with equal priority
			// may not keep selector order.
			priorities.Sort(
				delegate(EditorPriority x, EditorPriority y)
				{
					return -x.Priority.CompareTo(y.Priority);
				});

			return priorities;
		}
		/// <summary>
		/// Gets an instance of the document factory with specified ID.
		/// </summary>
		public IDocumentEditorFactory GetEditorFactory(string factoryID)
		{
			if (string.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");

			EditorFactoryHolder factoryHolder;
			if (!factories.TryGetValue(factoryID, out factoryHolder))
				throw new ArgumentException(string.Format(
					"The editor factory '{0}' is not registered.",
					factoryID), "factoryID");

			// For a plugin-based holder, the first call loads the plugin, so a plugin lookup
			// problem shows up here.
			return factoryHolder.GetFactory();
		}
		/// <summary>
		/// Gets an instance of the document factory by document editor ID.
		/// </summary>
		/// <param name="editorID">An ID of the document editor.</param>
		/// <returns>A document editor factory.</returns>
		public IDocumentEditorFactory GetFactoryByEditorID(string editorID)
		{
			// Both lookups throw ArgumentException on an unknown ID, so an editor whose factory is
			// missing fails at the second step.
			IDocumentEditorInfo editorInfo = GetEditorInfo(editorID);
			return GetEditorFactory(editorInfo.FactoryID);
		}
		/// <summary>
		/// Gets an instance of the document editor with specified ID.
		/// </summary>
		public IDocumentEditorInfo GetEditorInfo(string editorID)
		{
			if (string.IsNullOrEmpty(editorID))
				throw new ArgumentNullException("editorID");

			IDocumentEditorInfo editorInfo;
			if (!editorsInfo.TryGetValue(editorID, out editorInfo))
				throw new ArgumentException(string.Format(
					"The editor '{0}' is not registered.",
					editorID), "editorID");

			return editorInfo;
		}

		#endregion

		#region Public Interface: IDiposable

		/// <summary>
		/// Only the service references are released. The factory, editor and selector registries
		/// keep their contents.
		/// </summary>
		public void Dispose()
		{
			this.tracer = null;
			this.serviceProvider = null;
			this.documentManager = null;
			this.services = null;
		}

		#endregion
	}
}
