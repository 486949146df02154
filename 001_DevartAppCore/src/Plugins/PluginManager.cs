using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;

using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore.Plugins {
	/// <summary>
	/// Holds one handle per registered plugin ID in _handles and the subset with live instances in
	/// _instances. The public query, load and unload methods serialize on _syncRoot.
	/// </summary>
	internal sealed class PluginManager : IPluginManager, IDisposable {
		#region Constants
		internal const string PluginsNodePath = "plugins";
		#endregion //Constants

		#region Fields
		private bool _isDisposed;
		private IServiceProvider _serviceProvider;
		private ITracer _tracer;
		private Dictionary<string, PluginHandle> _handles = new Dictionary<string, PluginHandle>();
		private List<PluginHandle> _instances = new List<PluginHandle>();
		private object _syncRoot = new object();
		#endregion //Fields

		/// <summary>
		/// Creates instance of the <see cref="PluginManager"/> class.
		/// </summary>
		/// <param name="serviceProvider">A reference to the service provider of the application.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PluginManager(IServiceProvider serviceProvider) {
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			_serviceProvider = serviceProvider;
			// The tracer is optional. Every trace call below is guarded against null and checks
			// the trace level first.
			_tracer = serviceProvider.GetService<ITracer>();

			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("Plugin manager created.");
		}

		#region public methods
		/// <summary>
		/// Releases all the system resources of the current plugin manager <see cref="Devart.AppCore.Plugins.PluginManager"/>
		/// and unloads all the loaded plugins.
		/// <para>An attempt to load a plugin after this call may throw an exception.</para>
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose() {
			this.Terminate();
		}
		#endregion //public methods

		/// <summary>
		/// Initializes the plugin manager.
		/// </summary>
		/// <param name="tree">A plugin manager tree node.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Initialize(IDataTree tree) {
			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("Initialization of plugin manager started.");

			if (tree == null)
				throw new ArgumentNullException("tree");

			IDataNode pluginsNode;
			// A missing plugins node only logs a warning. Initialization still completes, with no
			// plugins registered.
			if (tree.TryGetNode(null, PluginsNodePath, out pluginsNode) && pluginsNode.SubNodes != null) {
				for (int i = 0; i < pluginsNode.SubNodes.Count; i++) {
					PluginInfo info = PluginManager.ReadPluginInfo(_tracer, pluginsNode.SubNodes[i]);

					// A registration needs an assembly name or a code base. When both are present,
					// LoadPluginAssembly uses the code base.
					if (string.IsNullOrEmpty(info.AssemblyName) && string.IsNullOrEmpty(info.CodeBase)) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
							_tracer.Error("A plugin '{0}' has no assembly defined in the tree.", info.PluginId);
						continue;
					}

					if (string.IsNullOrEmpty(info.ClassName)) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
							_tracer.Error("A plugin '{0}' doesn't have a class name in the tree.", info.PluginId);
						continue;
					}

					PluginHandle handle = new PluginHandle();
					handle.Info = info;
					// Plugins are enabled unless the tree sets DefaultDisabled to true.
					handle.Enabled = !info.DefaultDisabled;

					// Keys are lower-cased with the invariant culture, so IDs are case-insensitive
					// in every lookup. A later registration with the same ID silently replaces the
					// earlier one here, whereas RegisterPlugin throws on a duplicate.
					_handles[info.PluginId.ToLowerInvariant()] = handle;

					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("The plugin '{0}' was successfully registered.", info.PluginId);
				}
			}
			else if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Warning)
				_tracer.Warning("A data tree doesn't contain '{0}' node.", PluginsNodePath);

			// Runs whether or not any plugin was registered.
			this.InitializeInternal();

			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("Initialization of plugin manager finished.");
		}

		/// <summary>
		/// Loads plugins that should be loaded at startup automatically.
		/// Plugins are loaded in the order of their registration.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AutoLoadPlugins() {
			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("Auto loading plugins...");

			foreach (KeyValuePair<string, PluginHandle> pair in _handles) {
				string pluginID = pair.Key;
				var handle = pair.Value;

				// Only plugins that are both marked LoadAtStartup and enabled are loaded. Plugins
				// added through RegisterPlugin never have LoadAtStartup set.
				if (handle.Info.LoadAtStartup && pair.Value.Enabled) {
					// Each plugin is tried separately, so one failure does not stop the rest.
					// LoadPlugin has already traced the failure and raised PluginLoadFailed, so
					// only a note is logged here.
					try {
						LoadPlugin(pluginID);
					}
					catch {
						// Ignore plugin loading error.
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Information)
							_tracer.Information("The plugin '{0}' did not load at startup.", pluginID);
					}
				}
			}
		}

		/// <summary>
		/// Releases all the system resources of the current plugin manager and unloads all the loaded plugins.
		/// <para>An attempt to load a plugin after this call may throw an exception.</para>
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Terminate() {
			if (!_isDisposed) {
				// Set before anything else. A second Terminate or Dispose call then does nothing,
				// LoadPlugin refuses plugins that are not yet loaded, and unload cancellation is
				// ignored during the loop below.
				_isDisposed = true;

				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
					_tracer.Write("Plugin Manager termination started.");

				this.TerminateInternal();

				// Unloads the most recently loaded plugin first, so plugins are torn down in
				// reverse load order. The loop ends only because UnloadPlugin removes the handle
				// from _instances. A PluginUnloading cancel cannot stall it, because _isDisposed
				// is already true and UnloadPlugin ignores a cancel while disposing.
				while (_instances.Count > 0) {
					PluginHandle handle = _instances[_instances.Count - 1];
					this.UnloadPlugin(handle.Info.PluginId);
				}

				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
					_tracer.Write("Plugin Manager termination finished.");

				// Cleared only after every plugin has been unloaded, so the unload calls above can
				// still trace and the plugins still held the provider while they were disposed.
				_serviceProvider = null;
				_tracer = null;
			}
		}

		/// <summary>
		/// Reads the plugin information from the specified data tree node.
		/// </summary>
		/// <param name="tracer">The tracer interface to write a trace.</param>
		/// <param name="node">A data node that contains plugin information.</param>
		/// <returns>An instance of <see cref="PluginInfo"/> class filled with the plugin information from the tree node.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static PluginInfo ReadPluginInfo(ITracer tracer, IDataNode node) {
			var result = new PluginInfo();
			// The node name becomes the plugin ID and later the case-insensitive registration key.
			result.PluginId = node.Name;

			for (int i = 0; i < node.Items.Count; i++) {
				var item = node.Items[i];

				if (string.Equals(item.Type, "Source", StringComparison.InvariantCultureIgnoreCase)) {
					item.TryGetValue("ClassName", out result.ClassName);
					item.TryGetValue("Assembly", out result.AssemblyName);
					item.TryGetValue("CodeBase", out result.CodeBase);
				}
				else if (string.Equals(item.Type, "Behavior", StringComparison.InvariantCultureIgnoreCase)) {
					string value;

					// bool.TryParse sets its out value to false when parsing fails, so an invalid
					// value also leaves the option false. A missing key leaves the field at its
					// default of false.
					if (item.TryGetValue("LoadAtStartup", out value) && !bool.TryParse(value, out result.LoadAtStartup)) {
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
							tracer.Warning("A plugin '{0}' has invalid value for 'LoadAtStartup' option in the tree.", result.PluginId);
					}

					if (item.TryGetValue("DefaultDisabled", out value) && !bool.TryParse(value, out result.DefaultDisabled)) {
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
							tracer.Warning("A plugin '{0}' has invalid value for 'DefaultDisabled' option in the tree.", result.PluginId);
					}
				}
				else {
					// Unknown item types are reported and skipped; they do not stop the read.
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
						tracer.Warning("A plugin '{0}' has an unknwon item '{1}' in the tree.", result.PluginId, item.Type);
				}
			}

			return result;
		}

		/// <summary>
		/// Performs plugin manager initialization that is specific for the current platform.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeInternal() {
		}

		/// <summary>
		/// Performs plugin manager termination that is specific for the current platform.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TerminateInternal() {
		}

		/// <summary>
		/// Loads the plugin's assembly in the application domain.
		/// </summary>
		/// <param name="handle">A plugin handle to the plugin to load the assembly to.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPluginAssembly(PluginHandle handle) {
			if (handle == null)
				throw new ArgumentNullException("handle");

			// The assembly is loaded at most once per handle. If loading fails, Assembly stays
			// null, so a later LoadPlugin call tries again.
			if (handle.Assembly != null)
				return;

			try {
				if (!string.IsNullOrEmpty(handle.Info.CodeBase)) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Loading assembly for plugin '{0}' from file '{1}'...", handle.Info.PluginId, handle.Info.CodeBase);

					handle.Assembly = Assembly.LoadFrom(handle.Info.CodeBase);
				}
				else {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Loading assembly '{1}' for plugin '{0}'...", handle.Info.PluginId, handle.Info.AssemblyName);

					handle.Assembly = Assembly.Load(handle.Info.AssemblyName);
				}

				// Its own errors are swallowed, so this step never makes the assembly load fail.
				this.PostInitializePluginAssembly(handle.Assembly);
			}
			catch (Exception ex) {
				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
					_tracer.Error("Failed to load the assembly '{0}' for plugin '{1}': {2} ({3})",
						string.IsNullOrEmpty(handle.Info.CodeBase) ? handle.Info.AssemblyName : handle.Info.CodeBase,
						handle.Info.PluginId, ex.Message, ex.GetType().Name);

				if (PluginLoadFailed != null)
					PluginLoadFailed(handle.Info.PluginId, PluginLoadFailReason.AssemblyLoadFail, ex);

				// The rethrow keeps the original stack. PluginLoadFailed has already been raised
				// with AssemblyLoadFail.
				throw;
			}

			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("The assembly for plugin '{0}' successfully loaded.", handle.Info.PluginId);
		}

		/// <summary>
		/// Creates an object instance for the plugin.
		/// </summary>
		/// <param name="handle">A plugin handle to the pligln to create an instance for.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreatePluginInstance(PluginHandle handle) {
			if (handle == null)
				throw new ArgumentNullException("handle");

			// Instance creation is idempotent for a handle.
			if (handle.Plugin != null)
				return;

			// LoadPluginAssembly must run first.
			if (handle.Assembly == null)
				throw new InvalidOperationException(string.Format(
					"An instance of the plugin '{0}' cannot be created until it's assembly is not loaded.", handle.Info.PluginId));

			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("Searching for type '{0}' in assembly '{1}' to create plugin '{2}'...",
					handle.Info.ClassName, handle.Assembly.FullName, handle.Info.PluginId);

			// This lookup returns null rather than throwing when the type is missing, hence the
			// explicit check below.
			Type type = handle.Assembly.GetType(handle.Info.ClassName);

			if (type == null) {
				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
					_tracer.Error("The type '{0}' was not found in assembly '{1}' to create plugin '{2}'...",
						handle.Info.ClassName, handle.Assembly.FullName, handle.Info.PluginId);

				Exception exception = new TypeLoadException(
					string.Format("The type '{0}' could not be found in the assemly '{1}'.", handle.Info.ClassName, handle.Assembly.FullName));

				if (PluginLoadFailed != null)
					PluginLoadFailed(handle.Info.PluginId, PluginLoadFailReason.TypeNotFound, exception);

				throw exception;
			}

			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("Creating an object instance of type '{0}'...", type.FullName);

			object instance;

			try {
				// Needs a public parameterless constructor. Exceptions thrown by the constructor
				// surface here and are reported as NotActivated.
				instance = Activator.CreateInstance(type);
			}
			catch (Exception ex) {
				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
					_tracer.Error("Failed to create an instance of the plugin '{0}' (type='{1}'): {2} ({3})",
						handle.Info.PluginId, type.FullName, ex.Message, ex.GetType().Name);

				if (PluginLoadFailed != null)
					PluginLoadFailed(handle.Info.PluginId, PluginLoadFailReason.NotActivated, ex);

				throw;
			}

			try {
				// The explicit cast throws InvalidCastException for a type that does not implement
				// IPlugin, and that is reported as NoInterface.
				handle.Plugin = (IPlugin)instance;
			}
			catch (InvalidCastException ex) {
				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
					_tracer.Error("The '{0}' plugin's object '{1}' doesn't implement required IPlugin interface.",
						handle.Info.PluginId, type.FullName);

				if (PluginLoadFailed != null)
					PluginLoadFailed(handle.Info.PluginId, PluginLoadFailReason.NoInterface, ex);

				throw;
			}

			if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
				_tracer.Write("The '{0}' plugin instance was successfully created.", handle.Info.PluginId);
		}

		/// <summary>
		/// Sets the plugin service provider.
		/// </summary>
		/// <param name="handle">A plugin handle to the pligln to set the plugin service provider to.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetPluginSite(PluginHandle handle) {
			try {
				// Hands the plugin the application's service provider. Any exception it throws is
				// reported as SetSiteFailed and rethrown, so LoadPlugin does not complete.
				handle.Plugin.SetSite(_serviceProvider);
			}
			catch (Exception ex) {
				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
					_tracer.Error("An unexpected error occurred when called SetSite on an instance of the plugin '{0}' (type='{1}'): {2} ({3})",
						handle.Info.PluginId, handle.Plugin.GetType().FullName, ex.Message, ex.GetType().Name);

				if (PluginLoadFailed != null)
					PluginLoadFailed(handle.Info.PluginId, PluginLoadFailReason.SetSiteFailed, ex);

				// The instance is dropped, so the plugin does not count as loaded.
				handle.Plugin = null;
				throw;
			}
		}

		/// <summary>
		/// Performs a post load initialization of the plugin assembly.
		/// </summary>
		/// <param name="assembly">The loaded assembly of the plugin.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PostInitializePluginAssembly(Assembly assembly) {
			try {
				// Non-abstract types carrying exactly one DefaultMemberAttribute whose member name
				// is null are constructed through their parameterless constructor. Any resulting
				// IDisposable is disposed at once. Any exception, including one from GetTypes,
				// ends the scan quietly.
				foreach (Type type in assembly.GetTypes()) {
					if ((type.Attributes & TypeAttributes.Abstract) != 0)
						continue;

					object[] attributes = type.GetCustomAttributes(typeof(DefaultMemberAttribute), true);

					if (attributes != null && attributes.Length == 1) {
						DefaultMemberAttribute attribute = (DefaultMemberAttribute)attributes[0];

						if (attribute.MemberName == null) {
							ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);

							if (constructor != null) {
								IDisposable disposable = constructor.Invoke(null) as IDisposable;

								if (disposable != null)
									disposable.Dispose();
							}
						}
					}
				}
			}
			catch {
				// Ignore post initialization errors.
			}
		}

		/// <summary>
		/// Determines if the plugin with the specified plugin ID is registered.
		/// </summary>
		/// <param name="pluginID">The plugin id to check.</param>
		/// <returns>True if the plugin is registered, otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsPluginRegistered(string pluginID) {
			// Both null and empty IDs are rejected with ArgumentNullException.
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			Object syncRoot_ = _syncRoot;
			bool acquired_ = false;
			try {
				// The ref overload sets acquired_ only once the lock is really taken. The finally
				// block therefore never calls Exit on a lock this thread does not own.
				Monitor.Enter(syncRoot_, ref acquired_);
				return _handles.ContainsKey(pluginID.ToLowerInvariant());
			}
			finally {
				if (acquired_)
					Monitor.Exit(syncRoot_);
			}
		}

		/// <summary>
		/// Determines if the specified plugin is enabled to be loaded.
		/// </summary>
		/// <param name="pluginID">The plugin id to check.</param>
		/// <returns>True if the plugin is enabled, otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsPluginEnabled(string pluginID) {
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			Object syncRoot_ = _syncRoot;
			bool acquired_ = false;
			try {
				Monitor.Enter(syncRoot_, ref acquired_);
				PluginHandle handle;
				return (_handles.TryGetValue(pluginID.ToLowerInvariant(), out handle) && handle.Enabled);
			}
			finally {
				if (acquired_)
					Monitor.Exit(syncRoot_);
			}
		}

		/// <summary>
		/// Determines if the specified plugin is already loaded.
		/// </summary>
		/// <param name="pluginID">The plugin id to check.</param>
		/// <returns>True if the plugin is loaded, otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsPluginLoaded(string pluginID) {
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			Object syncRoot_ = _syncRoot;
			bool acquired_ = false;
			try {
				Monitor.Enter(syncRoot_, ref acquired_);
				PluginHandle handle;
				return (_handles.TryGetValue(pluginID.ToLowerInvariant(), out handle) && handle.Plugin != null);
			}
			finally {
				if (acquired_)
					Monitor.Exit(syncRoot_);
			}
		}

		/// <summary>
		/// Loads the specified plugin.
		/// </summary>
		/// <param name="pluginID">The plugin ID.</param>
		/// <returns>An instance of the plugin if plugin is loaded successfully.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IPlugin LoadPlugin(string pluginID) {
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			Object syncRoot_ = _syncRoot;
			bool acquired_ = false;
			try {
				// Events raised inside this block run while the lock is held. Monitor is
				// reentrant, so a handler on the same thread may call back into the manager, while
				// other threads wait until it returns.
				Monitor.Enter(syncRoot_, ref acquired_);
				// Get a registered plugin.
				PluginHandle handle;

				// An unregistered ID raises PluginLoadFailed with InvalidID before the
				// ArgumentException is thrown.
				if (!_handles.TryGetValue(pluginID.ToLowerInvariant(), out handle)) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
						_tracer.Error("An attempt to load plugin '{0}' failed, because it's not registered.", pluginID);

					Exception exception = new ArgumentException(
						string.Format("A plugin '{0}' is not registered", pluginID),
						"pluginID");

					if (PluginLoadFailed != null) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Start raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);

						PluginLoadFailed(pluginID, PluginLoadFailReason.InvalidID, exception);

						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Finish raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);
					}

					throw exception;
				}

				// Disabled plugins are rejected even if they are registered.
				if (!handle.Enabled) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
						_tracer.Error("An attempt to load plugin '{0}' failed, because it's disabled for loading.", pluginID);

					Exception exception = new InvalidOperationException(
						string.Format("The plugin '{0}' is disabled for loading.", pluginID));

					if (PluginLoadFailed != null) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Start raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);

						PluginLoadFailed(pluginID, PluginLoadFailReason.Disabled, exception);

						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Finish raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);
					}

					throw exception;
				}

				// An already loaded plugin returns its existing instance without raising any
				// events, even after disposal. The disposed and cancel checks below apply only to
				// a first load.
				if (handle.Plugin == null) {
					// Load the plugin.
					if (_isDisposed) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
							_tracer.Error("An attempt to load plugin '{0}' failed, because Plugin Manager is disposed.", pluginID);

						Exception exception = new InvalidOperationException(
							string.Format("The plugin '{0}' cannot be loaded, because Plugin Manager is already disposed.", pluginID));

						if (PluginLoadFailed != null) {
							if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
								_tracer.Write("Start raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);

							PluginLoadFailed(pluginID, PluginLoadFailReason.Other, exception);

							if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
								_tracer.Write("Finish raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);
						}

						throw exception;
					}

					// Check if the loading is canceled by the plugin loading event.
					if (PluginLoading != null) {
						bool cancel = false;

						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Start raise 'PluginLoading' event for plugin '{0}'.", pluginID);

						// Handlers can veto a first load by setting cancel. The caller then gets
						// an OperationCanceledException and PluginLoadFailed with the reason
						// Canceled.
						PluginLoading(pluginID, ref cancel);

						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Finish raise 'PluginLoading' event for plugin '{0}'.", pluginID);

						if (cancel) {
							if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Information)
								_tracer.Information("The plugin '{0}' was canceled to be loaded.", pluginID);

							Exception exception = new OperationCanceledException(
								string.Format("The plugin '{0}' was canceled to be loaded.", pluginID));

							if (PluginLoadFailed != null) {
								if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
									_tracer.Write("Start raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);

								PluginLoadFailed(pluginID, PluginLoadFailReason.Canceled, exception);

								if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
									_tracer.Write("Finish raise 'PluginLoadFailed' event for plugin '{0}'.", pluginID);
							}

							throw exception;
						}
					}

					// Load the plugin.
					this.LoadPluginAssembly(handle);
					this.CreatePluginInstance(handle);
					this.SetPluginSite(handle);

					// Added only after the assembly, instance and site steps all succeed.
					// Terminate unloads exactly the handles in this list, and UnloadPlugin removes
					// each one from it.
					_instances.Add(handle);

					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Information)
						_tracer.Information("The plugin '{0}' was successfully loaded.", pluginID);

					if (PluginLoaded != null) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Start raise 'PluginLoaded' event for plugin '{0}'.", pluginID);

						PluginLoaded(pluginID, handle.Plugin);

						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
							_tracer.Write("Finish raise 'PluginLoaded' event for plugin '{0}'.", pluginID);
					}
				}

				return handle.Plugin;
			}
			finally {
				if (acquired_)
					Monitor.Exit(syncRoot_);
			}
		}

		/// <summary>
		/// Unloads the specified plugin.
		/// </summary>
		/// <param name="pluginID">The plugin identifier of the plugin to unload.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UnloadPlugin(string pluginID) {
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			Object syncRoot_ = _syncRoot;
			bool acquired_ = false;
			try {
				Monitor.Enter(syncRoot_, ref acquired_);
				PluginHandle handle;

				// Get a registered plugin.
				if (!_handles.TryGetValue(pluginID.ToLowerInvariant(), out handle)) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
						_tracer.Error("An attempt to unload plugin '{0}' failed, because it's not registered.", pluginID);

					throw new ArgumentException(string.Format("A plugin '{0}' is not registered", pluginID), "pluginID");
				}

				// Check if the plugin was loaded.
				if (handle.Plugin == null) {
					// Unloading a registered but not loaded plugin is a silent no-op with no
					// events. An unknown ID throws instead.
					return;
				}

				// Check if the unloading is canceled by the plugin unloading event.
				bool cancel = false;

				if (PluginUnloading != null) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Start raise 'PluginUnloading' event for plugin '{0}'.", pluginID);

					PluginUnloading(pluginID, handle.Plugin, ref cancel);

					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Finish raise 'PluginUnloading' event for plugin '{0}'.", pluginID);
				}

				// A cancel request is honoured only while the manager is alive. During termination
				// every plugin is unloaded regardless of what the handlers ask.
				if (cancel && !_isDisposed) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Information)
						_tracer.Information("The plugin '{0}' was canceled to be unloaded.", pluginID);

					throw new OperationCanceledException(
						string.Format("The plugin '{0}' has been canceled to be unloaded.", pluginID));
				}

				// Dispose the plugin.
				IDisposable disposable = handle.Plugin as IDisposable;

				if (disposable != null) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Dispose '{0}' plugin's object.", pluginID);

					// A plugin that throws from Dispose is still removed and marked unloaded. The
					// failure is reported through the trace and PluginUnloadError and is not
					// rethrown.
					try {
						disposable.Dispose();
					}
					catch (Exception ex) {
						if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Error)
							_tracer.Error("The plugin '{0}' failed to dispose (type='{1}'): {2} ({3})",
								pluginID, disposable.GetType().FullName, ex.Message, ex.GetType().Name);

						if (PluginUnloadError != null) {
							if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
								_tracer.Write("Start raise 'PluginUnloadError' event for plugin '{0}'.", pluginID);

							PluginUnloadError(pluginID, ex);

							if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
								_tracer.Write("Finish raise 'PluginUnloadError' event for plugin '{0}'.", pluginID);
						}
					}
				}
				else if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Warning)
					_tracer.Warning("The '{0}' plugin's object does not implement IDisposable interface. " +
						"This plugin may not free system resources.", pluginID);

				// Remove the plugin from the instance list.
				_instances.Remove(handle);

				// Drop all references to the plugin.
				handle.Plugin = null;

				// Inform that the plugin is unloaded.
				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Information)
					_tracer.Information("The plugin '{0}' was unloaded.", pluginID);

				if (PluginUnloaded != null) {
					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Start raise 'PluginUnloaded' event for plugin '{0}'.", pluginID);

					PluginUnloaded(pluginID);

					if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
						_tracer.Write("Finish raise 'PluginUnloaded' event for plugin '{0}'.", pluginID);
				}
			}
			finally {
				if (acquired_)
					Monitor.Exit(syncRoot_);
			}
		}

		/// <summary>
		/// Registers a plugin at runtime.
		/// </summary>
		/// <param name="pluginID">The plugin identifier to use to access a plugin to be registered.</param>
		/// <param name="plugin">The plugin interface to register.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RegisterPlugin(string pluginID, IPlugin plugin) {
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			if (plugin == null)
				throw new ArgumentNullException("plugin");

			Object syncRoot_ = _syncRoot;
			bool acquired_ = false;
			try {
				Monitor.Enter(syncRoot_, ref acquired_);
				string pluginKey = pluginID.ToLowerInvariant();

				// Unlike tree registration, a duplicate ID is rejected here instead of replacing the
				// existing entry.
				if (_handles.ContainsKey(pluginKey))
					throw new InvalidOperationException(string.Format("The plugin with ID '{0}' is already registered.", pluginID));

				// A runtime registration is already loaded: its assembly and instance are supplied by
				// the caller, and SetSite is not called. Its info has no class or assembly, so it
				// could not be reloaded from the tree once unloaded.
				PluginHandle handle = new PluginHandle() {
					Info = new PluginInfo() { PluginId = pluginID },
					Assembly = plugin.GetType().Assembly,
					Enabled = true,
					Plugin = plugin
				};
				_handles.Add(pluginKey, handle);

				// Add the plugin to the instance list.
				_instances.Add(handle);

				if (_tracer != null && _tracer.TraceLevel >= TraceLevel.Verbose)
					_tracer.Write("The plugin '{0}' of type '{1}' successfully added at runtime.",
						pluginID, plugin.GetType().FullName);

				// Inform that the plugin is loaded.
				if (PluginLoaded != null)
					PluginLoaded(pluginID, plugin);
			}
			finally {
				if (acquired_)
					Monitor.Exit(syncRoot_);
			}
		}
		#region public events
		/// <summary>
		/// Fired when a plugin is being loaded.
		/// </summary>
		public event PluginLoadingEventHandler PluginLoading;
		/// <summary>
		/// Fired when a plugin is loaded successfully.
		/// </summary>
		public event PluginLoadedEventHandler PluginLoaded;
		/// <summary>
		/// Fired when plugin loading failed.
		/// </summary>
		public event PluginLoadFailedEventHandler PluginLoadFailed;
		/// <summary>
		/// Fired when a plugin is being unloaded.
		/// </summary>
		public event PluginUnloadingEventHandler PluginUnloading;
		/// <summary>
		/// Fired when a plugin is unloaded successfully.
		/// </summary>
		public event PluginUnloadedEventHandler PluginUnloaded;
		/// <summary>
		/// Fired when a plugin unloaded with an error.
		/// </summary>
		public event PluginUnloadErrorEventHandler PluginUnloadError;
		#endregion //public events
	}
}
