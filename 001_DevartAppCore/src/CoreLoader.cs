/*
 * Starts the application core in two calls that must come in order, storing each result on the
 * Core resolved from the service provider. Initialize applies cultures from the config file, then
 * sets up exception handling, the file system, the tracer, the plugin cache path and an empty
 * option manager. Load builds the plugin data tree, either from the cache file or by merging the
 * *.plugin manifests in the base directory. It then hands that tree to the option, string
 * resource, plugin and service managers, and auto-loads plugins last. CoreUnloader later tears
 * these objects down.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;

using Devart.AppCore.Contracts;
using Devart.AppCore.Plugins;
using Devart.AppCore.Services;

using Devart.Foundation;

namespace Devart.AppCore
{
	internal sealed class CoreLoader
	{
		#region Private members (fields)

		/// <summary>
		/// Set once Initialize gets past its parameter checks, even if a later Initialize step then
		/// throws; Load only tests it for null.
		/// </summary>
		private CoreInitParams initParams;
		private CoreLoadParams loadParams;

		private string assemblyLocationPath;
		/// <summary>
		/// Full path of the cached merged tree, set in Initialize and read or written by
		/// LoadPluginsTree.
		/// </summary>
		private string pluginsCachePath;

		private Core core;
		private IServiceProvider serviceProvider;

		#endregion

		#region Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CoreLoader(IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			// foundation services (initially should be resolved)

			this.core = serviceProvider.GetService<Core>(true);

			// The provider itself is kept because InitializePluginManager builds the plugin
			// manager from it during Load.
			this.serviceProvider = serviceProvider;
		}

		#endregion

		#region Interface methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialize(CoreInitParams initParams)
		{
			try
			{
				if (initParams == null)
					throw new ArgumentNullException("initParams");

				SetSystemDefaultCultures(); // at first only!

				CheckInitParams(initParams);

				this.initParams = initParams;

				this.core.ApplicationInfo = initParams.ApplicationInfo;

				ExceptionService exceptions = new ExceptionService(this.core);

				exceptions.AddNativeProvider(new BasicErrorInfoProvider(this.core));

				exceptions.TrackDomainExceptions(AppDomain.CurrentDomain);

				// A null handler leaves ExceptionService with whatever handler it has by itself.
				if (initParams.ExceptionHandler != null)
					exceptions.ExceptionHandler = initParams.ExceptionHandler;

				this.core.Exceptions = exceptions;

				// file system

				if (!this.core.IsFileSystemDefined)
					this.core.FS = new IntrinsicFileSystemWrapper();

				// The tracer is initialized with this directory, and LoadPluginsTree searches the
				// same base directory for manifests.
				this.assemblyLocationPath = AppDomain.CurrentDomain.BaseDirectory;

				// Must follow the file system step because the tracer is built on core.FS.
				InternalInitialize_Tracer(); // use only not null filesystem

				#region Application Entry Point

				if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Information)
					this.core.Tracer.Information("Application started.");

				#endregion

				// paths

				string userFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), initParams.UserSettingsFolderName);
				// Example: with a folder name of "Settings", the cache is
				// <LocalApplicationData>\Settings\plugins.cache; a null UserSettingsFolderName
				// makes Path.Combine throw ArgumentNullException, which the catch below logs and
				// rethrows.
				this.pluginsCachePath = Path.Combine(userFolder, "plugins.cache");

				// Only creates the manager; it receives the tree and the folder names later, in
				// InternalLoad_Options.
				InternalInitialize_Options();
			}
			catch (Exception ex)
			{
				// The tracer is still null if the failure came before InternalInitialize_Tracer,
				// and then the error is only rethrown; the bare throw keeps the original stack
				// trace.
				if (this.core.Tracer != null)
					this.core.Tracer.TraceUnexpectedException("Failed to initialize the application core.", ex);
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load(CoreLoadParams loadParams)
		{
			try
			{
				if (loadParams == null)
					throw new ArgumentNullException("loadParams");

				if (this.initParams == null)
					throw new InvalidOperationException("The loader is not yet initialized.");

				CheckLoadParams(loadParams);

				this.loadParams = loadParams;

				// Must come first: the option, string resource, plugin and service steps all read
				// core.Tree.
				LoadPluginsTree();

				InternalLoad_Options();

				InitializeSRManager();

				InitializePluginManager();

				// Comes after InitializePluginManager because ServiceManager is constructed with
				// core.Plugins.
				InternalLoad_Services();

				// must be last loaded component
				PluginsAutoLoading();
			}
			catch (Exception ex)
			{
				if (this.core.Tracer != null)
					this.core.Tracer.TraceUnexpectedException("Failed to load the application core.", ex);
				throw;
			}
		}

		#endregion

		#region Private methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetSystemDefaultCultures()
		{
			// Both keys are read from appSettings; a missing or empty key leaves the thread's
			// culture unchanged.
			string language = ConfigurationManager.AppSettings.Get("language");

			if (!string.IsNullOrEmpty(language))
			{
				try
				{
					// GetCultureInfo throws for a name .NET does not know, so a bad setting is
					// dropped rather than stopping startup.
					CultureInfo uiCulture = CultureInfo.GetCultureInfo(language);
					Thread.CurrentThread.CurrentUICulture = uiCulture;
				}
				catch
				{
					// an unknown culture name is ignored
				}
			}

			// Sets the formatting culture for numbers and dates, independently of the UI language
			// above.
			string culture = ConfigurationManager.AppSettings.Get("culture");

			if (!string.IsNullOrEmpty(culture))
			{
				try
				{
					CultureInfo formatCulture = CultureInfo.GetCultureInfo(culture);
					Thread.CurrentThread.CurrentCulture = formatCulture;
				}
				catch
				{
					// an unknown culture name is ignored
				}
			}
		}

		#region CheckParams

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckInitParams(CoreInitParams parameters)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckLoadParams(CoreLoadParams parameters)
		{
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InternalInitialize_Tracer()
		{
			Tracer tracer = new Tracer(this.core.FS);

			tracer.Initialize(this.assemblyLocationPath, null, null, null);

			this.core.Tracer = tracer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPluginsTree()
		{
			#region Load/create plugins tree

			// Decision example: DoNotUseCache false, cache file present and ForceRebuildCache
			// false reads the file; any other combination rebuilds from manifests.
			bool doNotUseCache = this.loadParams.DoNotUseCache;

			bool fileExists = false;

			// With the cache off the file is not even checked, so fileExists stays false.
			if (!doNotUseCache)
				fileExists = this.core.FS.FileExists(this.pluginsCachePath);

			DataTree tree = null;

			int start = Environment.TickCount;

			// A rebuild with the cache off passes a null destination, so the new tree is not
			// saved; a rebuild for a missing file or ForceRebuildCache writes it to
			// pluginsCachePath.
			if (doNotUseCache || !fileExists || this.loadParams.ForceRebuildCache)
			{
				// create from manifests

				List<string> dirs = new List<string>();

				dirs.Add(AppDomain.CurrentDomain.BaseDirectory);

				tree = LoadMergeManifests(doNotUseCache ? null : this.pluginsCachePath, dirs);
			}
			else
			{
				// use existing file

				if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
					this.core.Tracer.Write("Load data tree from file '{0}'.", this.pluginsCachePath);

				// A corrupt cache file is not caught here; its exception leaves through Load,
				// which logs and rethrows it.
				tree = new DataTree(this.core.FS);

				tree.Load(this.pluginsCachePath);
			}

			int elapsed = Environment.TickCount - start;

			#endregion

			#region Trace it

			if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
				this.core.Tracer.Write("The data tree loaded/created in {0} ms.", elapsed);

			#endregion

			this.core.Tree = tree;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InternalInitialize_Options()
		{
			OptionManager manager = new OptionManager(this.core);

			this.core.Options = manager;
		}

		/// <summary>
		/// Runs after LoadPluginsTree so the manager sees the merged tree; the cast expects the
		/// OptionManager that Initialize stored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InternalLoad_Options()
		{
			((OptionManager)this.core.Options).Initialize(this.core.Tree, this.initParams.UserSettingsFolderName, this.initParams.SharedSettingsFolderName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeSRManager()
		{
			StringResourceManager manager = new StringResourceManager(this.core.Tracer);

			manager.Initialize(this.core.Tree);

			this.core.SR = manager;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializePluginManager()
		{
			// Receives the service provider kept by the constructor.
			PluginManager manager = new PluginManager(this.serviceProvider);

			manager.Initialize(this.core.Tree);

			this.core.Plugins = manager;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InternalLoad_Services()
		{
			ServiceManager manager = new ServiceManager(this.core.Tracer, this.core.Plugins);

			manager.Initialize(this.core.Tree);

			this.core.Services = manager;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PluginsAutoLoading()
		{
			((PluginManager)this.core.Plugins).AutoLoadPlugins();
		}

		/// <summary>
		/// Each *.plugin file is loaded into its own tree, checked, stamped with its plugin id and
		/// merged into one result. A file that fails any of these steps is logged and skipped, so
		/// one bad manifest does not stop startup. The result is saved only when destFileName is
		/// non-empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataTree LoadMergeManifests(string destFileName, IList<string> manifestDirectories)
		{
			if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
				this.core.Tracer.Write("Begin merge manifest files.");

			DataTree result = new DataTree(this.core.FS);

			// total counts files found; succeeded counts only fully merged ones. Example: three
			// files, one unreadable and one disabled, traces "1 of 3".
			int total = 0;
			int succeeded = 0;

			for (int hi = 0; hi < manifestDirectories.Count; hi++)
			{
				string dir = manifestDirectories[hi];

				IList<string> files = SafeFilesGetNames(dir);

				// An unsearchable directory yields null from SafeFilesGetNames and is treated like
				// an empty one.
				if (files == null || files.Count == 0)
				{
					if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
						this.core.Tracer.Write("The directory '{0}' does not contain manifest files.", dir);

					continue;
				}

				total += files.Count;

				for (int i = 0; i < files.Count; i++)
				{
					string file = files[i];

					// A separate tree per file means a file that fails to load or validate never
					// reaches result.
					DataTree tree = new DataTree(this.core.FS);

					if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
						this.core.Tracer.Write("Load plugin manifest from file '{0}'.", file);

					try
					{
						tree.Load(file);
					}
					catch (Exception ex)
					{
						if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Error)
							this.core.Tracer.Error("Failed to load plugin manifest from file '{0}': {1} ({2}).", file, ex.Message, ex.GetType().Name);

						continue;
					}

					string pluginId;
					bool defaultDisable;

					try
					{
						pluginId = LoadAndCheckPluginInfo(tree, out defaultDisable);
					}
					catch (Exception ex)
					{
						if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Error)
							this.core.Tracer.Error("The file '{0}' is not a valid plugin manifest: {1} ({2}).", file, ex.Message, ex.GetType().Name);

						continue;
					}

					// The owner is stamped before merging, so each merged item carries the id of
					// the plugin it came from.
					ApplyTreeItemsOwner(tree, pluginId);

					// IsPluginActiveCore returns the manifest default, so a plugin is off exactly
					// when its manifest marks it default-disabled.
					if (!IsPluginActiveCore(pluginId, !defaultDisable))
					{
						// A disabled plugin contributes only its "plugins" info node and does not
						// count toward succeeded.
						if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Information)
							this.core.Tracer.Information("The plugin '{0}' is turned off.", pluginId);

						// merge only info-node (to inform tool about existing of plugin)
						result.GetNodeOrCreateNew("plugins").Merge((DataNode)tree.GetNode(null, "plugins"));

						continue;
					}

					if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
						this.core.Tracer.Write("Merge plugin manifest from file '{0}' into common repository.", file);

					try
					{
						result.Merge(tree);
					}
					catch (Exception ex)
					{
						if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Error)
							this.core.Tracer.Error("Failed to merge plugin manifest from file '{0}' into common repository: {1} ({2}).", file, ex.Message, ex.GetType().Name);

						continue;
					}

					succeeded++;
				}
			}

			// A null destination means the cache is disabled.
			if (string.IsNullOrEmpty(destFileName))
			{
				if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
					this.core.Tracer.Write("Skip save data tree to a file.");
			}
			else
			{
				if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
					this.core.Tracer.Write("Save the data tree to the file '{0}'.", destFileName);

				// Save failures, including directory creation, are logged and swallowed; the
				// in-memory tree is still returned.
				try
				{
					string dirName = Path.GetDirectoryName(destFileName);

					// GetDirectoryName gives an empty result for a bare file name, and then no
					// directory is created.
					if (!string.IsNullOrEmpty(dirName) && !this.core.FS.DirectoryExists(dirName))
						this.core.FS.CreateDirectory(dirName);

					result.Save(destFileName);
				}
				catch (Exception ex)
				{
					if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Error)
						this.core.Tracer.Error("Failed to save the data tree to file '{0}': {1} ({2}).", destFileName, ex.Message, ex.GetType().Name);
				}
			}

			if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Verbose)
				this.core.Tracer.Write("Finish merge manifest files.");

			if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Information)
				this.core.Tracer.Information("{0} of {1} plugins' manifest files successfully merged.", succeeded, total);

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<string> SafeFilesGetNames(string directory)
		{
			try
			{
				// Only the directory itself is searched, so manifests in subfolders are not found.
				IList<string> files = this.core.FS.GetFiles(directory, "*.plugin", SearchOption.TopDirectoryOnly);

				return files;
			}
			catch (Exception ex)
			{
				if (this.core.Tracer != null && this.core.Tracer.TraceLevel >= TraceLevel.Warning)
					this.core.Tracer.Warning("Failed to search for plugin manifest files in the directory '{0}': {1} ({2})",
					directory, ex.Message, ex.GetType().Name);

				// Returns null rather than an empty list; the caller treats both the same way.
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string LoadAndCheckPluginInfo(DataTree tree, out bool defaultDisable)
		{
			if (tree == null)
				throw new ArgumentNullException("tree");

			IDataNode infoNode;

			// A valid manifest has a root "plugins" node with exactly one child describing the
			// plugin. Zero or several children throw InvalidDataException, which
			// LoadMergeManifests catches and turns into a skipped file.
			if (!tree.TryGetNode(null, "plugins", out infoNode))
				throw new InvalidDataException(string.Format("The node '{0}' is not found.", "plugins"));

			if (infoNode.SubNodes == null || infoNode.SubNodes.Count == 0)
				throw new InvalidDataException(string.Format("The node '{0}' has no a plugin sub-node.", "plugins"));

			if (infoNode.SubNodes.Count != 1)
				throw new InvalidDataException(string.Format("The node '{0}' has more than one sub-node.", "plugins"));

			IDataNode node = infoNode.SubNodes[0];

			PluginInfo info = PluginManager.ReadPluginInfo(this.core.Tracer, node);

			defaultDisable = info.DefaultDisabled;

			return info.PluginId;
		}

		/// <summary>
		/// Walks depth-first, setting Owner on every item at every level. The foreach casts require
		/// all items to be DataItem and all sub-nodes to be DataNode, otherwise
		/// InvalidCastException is thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyTreeItemsOwner(DataNode n, string ownerId)
		{
			ICollection<IDataItem> items = n.Items;

			if (items != null && items.Count > 0)
			{
				foreach (DataItem item in items)
					item.Owner = ownerId;
			}

			ICollection<IDataNode> nodes = n.SubNodes;

			if (nodes != null && nodes.Count > 0)
			{
				foreach (DataNode node in nodes)
					ApplyTreeItemsOwner(node, ownerId);
			}
		}

		/// <summary>
		/// Activation depends only on the manifest default; pluginId is not consulted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsPluginActiveCore(string pluginId, bool defaultEnabled)
		{
			return defaultEnabled;
		}

		#endregion
	}
}
