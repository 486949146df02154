/*
 * Keeps a registry of option sets declared under the data tree's "/options" node, creates each set
 * lazily through its owning plugin, and stores values as XML under the local application data
 * folder. Initialize fills the registry; each accessor then looks up a handle and calls
 * ValidateOptionSet, which creates, resets and loads the set once. Files hold only non-default
 * values and may hold several sets, so saving reads the file, merges per set and rewrites it. Hash
 * codes of the values at the last sync and in memory decide whether memory or disk wins, and
 * OptionChanged reports changes from either side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml;
using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore
{
	#region OptionManager class

	/// <summary>
	/// Every handle lives in the sets field keyed by option set ID, and the handles carry the
	/// per-set state that the loading, saving and refresh methods share between calls.
	/// </summary>
	internal sealed class OptionManager : IOptionManager
	{
		#region Constructor/Destructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal OptionManager(Core core)
		{
			// The tracer is copied from core here; every trace call below still checks it for
			// null, so a core without a tracer works.
			if (core == null)
				throw new ArgumentNullException("core");

			this.tracer = core.Tracer;
			this.core = core;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Dispose option manager.");

			// Only sets that were created and implement IDisposable are disposed; a handle whose
			// set was never created holds null, which the 'as' cast turns into a skip.
			if (this.sets != null)
			{
				foreach (KeyValuePair<string, OptionSetHandle> pair in this.sets)
				{
					IDisposable disposable = pair.Value.Set as IDisposable;

					if (disposable != null)
					{
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
							tracer.Write("Dispose option set '{0}'.", pair.Key);

						try
						{
							disposable.Dispose();
						}
						catch (Exception exception)
						{
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
								tracer.Error("Failed to dispose option set '{0}': {1} ({2})", pair.Key, exception.Message, exception.GetType().FullName);

							// The exception is rethrown after tracing, which ends the loop at that
							// set and skips the clearing of sets below.
							throw;
						}
					}
				}

				this.sets = null;
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Option manager disposed.");

			this.core = null;
			this.tracer = null;
		}

		#endregion

		#region Strongly typed methods

		#region Values

		/// <summary>
		/// Throws for an empty ID or an unregistered set; otherwise ValidateOptionSet creates and
		/// loads the set on first use, and refreshes a Volatile set from disk, before the value is
		/// read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetValue<T>(string setID, string optionID)
		{
			if (string.IsNullOrEmpty(setID))
				throw new ArgumentNullException("setID");

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(setID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", setID), "setID");

			ValidateOptionSet(handle, true);

			return handle.Set.GetValue<T>(optionID);
		}

		/// <summary>
		/// Reports false instead of throwing for an empty ID, an unknown set, or a set that cannot
		/// be created, loaded or refreshed; value stays default(T) in all those cases. Problems
		/// with optionID itself are left to the set's own TryGetValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryGetValue<T>(string setID, string optionID, out T value)
		{
			value = default(T);

			if (string.IsNullOrEmpty(setID))
				return false;

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(setID, out handle))
				return false;

			if (!ValidateOptionSet(handle, false))
				return false;

			return handle.Set.TryGetValue<T>(optionID, out value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetValue(string setID, string optionID, object value)
		{
			if (string.IsNullOrEmpty(setID))
				throw new ArgumentNullException("setID");

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(setID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", setID), "setID");

			ValidateOptionSet(handle, true);

			// The current value is read as object so that the set's AreValuesEqual can compare it
			// with the incoming value; on equality nothing is stored, saved or announced.
			object existValue = handle.Set.GetValue<object>(optionID);

			// Avoid changind of the value into the same value
			if (handle.Set.AreValuesEqual(optionID, existValue, value))
				return;

			handle.Set.SetValue(optionID, value);

			// It informs to recalculate the current values code
			handle.CurrentValuesCode = -1;

			// Volatile sets are written through on every change; SaveOptionSet merges with the
			// file, so other sets stored in the same file are kept.
			if ((handle.Flags & OptionSetFlags.Volatile) == OptionSetFlags.Volatile)
				SaveOptionSet(handle, true);

			// Subscribers receive the set ID and the changed option ID; the other paths pass a
			// null option ID, meaning the whole set may have changed.
			if (this.optionChanged != null)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Start raise 'OptionChanged' event for the option '{0}' in '{1}'.", optionID, setID);

				this.optionChanged(setID, optionID);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Finish raise 'OptionChanged' event for the option '{0}' in '{1}'.", optionID, setID);
			}
		}

		/// <summary>
		/// Same lookup and lazy creation as GetValue, but asks the set for its declared default
		/// instead of its current value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetDefaultValue<T>(string setID, string optionID)
		{
			if (string.IsNullOrEmpty(setID))
				throw new ArgumentNullException("setID");

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(setID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", setID), "setID");

			ValidateOptionSet(handle, true);

			return handle.Set.GetDefaultValue<T>(optionID);
		}

		/// <summary>
		/// Non-throwing counterpart of GetDefaultValue with the same false cases as TryGetValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryGetDefaultValue<T>(string setID, string optionID, out T defaultValue)
		{
			defaultValue = default(T);

			if (string.IsNullOrEmpty(setID))
				return false;

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(setID, out handle))
				return false;

			if (!ValidateOptionSet(handle, false))
				return false;

			return handle.Set.TryGetDefaultValue<T>(optionID, out defaultValue);
		}

		#endregion

		/// <summary>
		/// With makeCopy false the live set held by the handle is returned, so edits made to it
		/// bypass SetValue; with true a Clone is returned, which SetValues can later copy back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public OptionSet GetOptionSet(string optionSetID, bool makeCopy)
		{
			if (string.IsNullOrEmpty(optionSetID))
				throw new ArgumentNullException("optionSetID");

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(optionSetID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", optionSetID), "optionSetID");

			ValidateOptionSet(handle, true);

			return makeCopy ? (OptionSet) handle.Set.Clone() : handle.Set;
		}

		/// <summary>
		/// Copies every value from newValues into the live set, then does the same invalidation,
		/// optional write-through and event as SetValue, except that the event carries a null
		/// option ID.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetValues(string optionSetID, OptionSet newValues)
		{
			if (string.IsNullOrEmpty(optionSetID))
				throw new ArgumentNullException("optionSetID");

			if (newValues == null)
				throw new ArgumentNullException("newValues");

			OptionSetHandle handle;

			if (!this.sets.TryGetValue(optionSetID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", optionSetID), "optionSetID");

			ValidateOptionSet(handle, true);

			// This is very fast operation. 
			// Also we don't want to evaluate current values hash code to decide whether the option set was changed 
			// because in this case we need to compare values (or some sort of hash code).
			// We believe that user rise the 'SetValues' method only when he really changed something.
			// The same is applied to 'OnValuesChanged' method.
			newValues.CopyTo(handle.Set);

			// It informs to recalculate the current values code
			handle.CurrentValuesCode = -1;

			if ((handle.Flags & OptionSetFlags.Volatile) == OptionSetFlags.Volatile)
				SaveOptionSet(handle, true);

			if (this.optionChanged != null)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Start raise 'OptionChanged' event for the option set '{0}'.", optionSetID);

				this.optionChanged(optionSetID, null);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Finish raise 'OptionChanged' event for the option set '{0}'.", optionSetID);
			}
		}

		/// <summary>
		/// A null or empty ID saves every loaded set through SaveAll; otherwise only the named
		/// set's file is merged and written. No ValidateOptionSet call is made, so a set that was
		/// never loaded is skipped inside SaveOptionSets, though its file is still created when
		/// absent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SaveOptions(string optionSetID)
		{
			if (string.IsNullOrEmpty(optionSetID))
			{
				SaveAll();
				return;
			}

			OptionSetHandle handle;

			if (!this.sets.TryGetValue(optionSetID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", optionSetID), "optionSetID");

			SaveOptionSet(handle, false);
		}

		/// <summary>
		/// A caller that edited the live object from GetOptionSet with makeCopy false has bypassed
		/// SetValue; this performs the same code invalidation, write-through and whole-set event
		/// afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnValuesChanged(string setID)
		{
			if (string.IsNullOrEmpty(setID))
				throw new ArgumentNullException("setID");

			OptionSetHandle handle = null;

			if (!this.sets.TryGetValue(setID, out handle))
				throw new ArgumentException(string.Format("The option set '{0}' is not registered.", setID), "setID");

			ValidateOptionSet(handle, true);

			// It informs to recalculate the current values code
			handle.CurrentValuesCode = -1;

			// It informs the system that we don't know what option in the path is changed
			if ((handle.Flags & OptionSetFlags.Volatile) == OptionSetFlags.Volatile)
				SaveOptionSet(handle, true);

			if (this.optionChanged != null)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Start raise 'OptionChanged' event for options in '{0}'.", setID);

				this.optionChanged(setID, null);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Finish raise 'OptionChanged' event for options in '{0}'.", setID);
			}
		}

		/// <summary>
		/// Walks the same per-file grouping as SaveAll, so each storage file is read at most once
		/// per call even when several loaded sets share it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CheckForOutsideChanges()
		{
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Check for outside option changes.");

			IList<KeyValuePair<string, IList<OptionSetHandle>>> list = GroupOptionSets();

			for (int i = 0; i < list.Count; i ++)
			{
				KeyValuePair<string, IList<OptionSetHandle>> pair = list[i];

				CheckOutsideChange(pair.Key, pair.Value);
			}
		}

		#region Events

		/// <summary>
		/// Subscription uses a compare-and-swap loop instead of a lock: Delegate.Combine builds a
		/// new delegate from a snapshot, and CompareExchange installs it only if the field still
		/// holds that snapshot.
		/// </summary>
		public event OptionChangedEventHandler OptionChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				OptionChangedEventHandler handler = this.optionChanged;
				OptionChangedEventHandler assumption;

				do
				{
					assumption = handler;

					OptionChangedEventHandler combination = (OptionChangedEventHandler)Delegate.Combine(assumption, value);
					// If another thread changed the field meanwhile, CompareExchange returns the
					// newer delegate, which differs from assumption, so the loop rebuilds from it;
					// two concurrent adds therefore both end up in the list.
					handler = Interlocked.CompareExchange(ref this.optionChanged, combination, assumption);
				}
				while (handler != assumption);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				OptionChangedEventHandler handler = this.optionChanged;
				OptionChangedEventHandler assumption;

				do
				{
					assumption = handler;

					// Delegate.Remove returns the list unchanged for a handler that is not
					// subscribed, so the exchange succeeds and nothing is removed.
					OptionChangedEventHandler combination = (OptionChangedEventHandler)Delegate.Remove(assumption, value);
					handler = Interlocked.CompareExchange(ref this.optionChanged, combination, assumption);
				}
				while (handler != assumption);
			}
		}

		#endregion

		#endregion

		#region Initialization

		/// <summary>
		/// Only registers handles: no option set object is created and no file is read here; that
		/// happens on first access in ValidateOptionSet.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Initialize(IDataTree tree, string isolatedOptionsFolder, string sharedOptionsFolder)
		{
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Initialization of option manager started.");

			if (tree == null)
				throw new ArgumentNullException("tree");

			if (string.IsNullOrEmpty(isolatedOptionsFolder))
				throw new ArgumentNullException("isolatedOptionsFolder");

			if (string.IsNullOrEmpty(sharedOptionsFolder))
				throw new ArgumentNullException("sharedOptionsFolder");

			// Equal folders are only warned about; then a shared and an isolated set without
			// DedicatedStorage both map to the same Options.xml path.
			if (string.Equals(isolatedOptionsFolder, sharedOptionsFolder, StringComparison.OrdinalIgnoreCase))
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("The folder for shared options is the same as for isolated options: '{0}'.", isolatedOptionsFolder);
			}

			// Both names are combined under the user's local application data folder; Path.Combine
			// returns the second argument as is when it is rooted, so an absolute folder bypasses
			// that base.
			string userAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			this.isolatedOptionsFolder = Path.Combine(userAppData, isolatedOptionsFolder);
			this.sharedOptionsFolder = Path.Combine(userAppData, sharedOptionsFolder);

			IDataNode optionsNode;

			// Each item under "/options" declares one set; items not of type 'set' come back null
			// from PreloadOptionSetHandle and are dropped.
			if (tree.TryGetNode(null, "/options", out optionsNode))
			{
				if (optionsNode.Items == null || optionsNode.Items.Count == 0)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
						tracer.Warning("A data tree contains node '{0}' wich has no items (option sets).", "/options");
				}
				else
				{
					for (int i = 0; i < optionsNode.Items.Count; i++)
					{
						OptionSetHandle handle = PreloadOptionSetHandle(optionsNode.Items[i]);

						if (handle != null)
						{
							// A handle needs both an ID and an owning plugin; without either it is
							// traced and not registered.
							if (string.IsNullOrEmpty(handle.OptionSetID) || string.IsNullOrEmpty(handle.PluginID))
							{
								if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
									tracer.Error("An option set is registered incorrectly: ID='{0}', PluginID='{1}'", handle.OptionSetID, handle.PluginID);
							}
							else if (this.sets.ContainsKey(handle.OptionSetID))
							{
								// The first registration of an ID wins; later duplicates are only
								// traced.
								if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
									tracer.Error("The option set '{0}' is already registered.", handle.OptionSetID);
							}
							else
							{
								// Volatile without DedicatedStorage is accepted, but each
								// write-through then rewrites the whole shared or isolated
								// Options.xml together with every other set stored there.
								if ((handle.Flags & OptionSetFlags.Volatile) == OptionSetFlags.Volatile && (handle.Flags & OptionSetFlags.DedicatedStorage) == 0)
								{
									if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
										tracer.Warning("The option set '{0}' has 'Volatile' flag, but has no 'DedicatedStorage' flag set. This may impact the performance.", handle.OptionSetID);
								}

								this.sets.Add(handle.OptionSetID, handle);

								if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
									tracer.Write("An option set is successfully registered: ID='{0}', PluginID='{1}', ClassName='{2}'.", handle.OptionSetID, handle.PluginID, handle.ClassName ?? "");
							}
						}
					}
				}
			}
			else
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("A data tree doesn't contain '{0}' node.", "/options");
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Initialization of option manager finished.");
		}

		/// <summary>
		/// Builds a handle from an item's named values 'id', 'ClassName' and 'flags', matched
		/// case-insensitively, with the item's owner as plugin ID. Other names are traced and
		/// ignored; required values are checked by Initialize.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private OptionSetHandle PreloadOptionSetHandle(IDataItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			if (!string.Equals(item.Type, "set", StringComparison.OrdinalIgnoreCase))
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
					tracer.Error("An item has type of '{0}', but '{1}' expected.", item.Type, "set");

				return null;
			}

			OptionSetHandle handle = new OptionSetHandle();

			handle.PluginID = item.Owner;

			if (item.ValueNames != null)
			{
				foreach (string name in item.ValueNames)
				{
					string value = item.GetValue(name);

					if (string.Equals(name, "id", StringComparison.OrdinalIgnoreCase))
					{
						handle.OptionSetID = value;
					}
					else if (string.Equals(name, "ClassName", StringComparison.OrdinalIgnoreCase))
					{
						handle.ClassName = value;

						if (string.IsNullOrEmpty(handle.ClassName))
						{
							// The ID in this message is whatever 'id' has been read so far, so it
							// is null when 'ClassName' comes before 'id'.
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
								tracer.Warning("The option set '{0}' has the named-value '{1}' with empty value.", handle.OptionSetID, "ClassName");
						}
					}
					else if (string.Equals(name, "flags", StringComparison.OrdinalIgnoreCase))
					{
						if (string.IsNullOrEmpty(value))
						{
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
								tracer.Warning("The option set '{0}' has the named-value '{1}' with empty value.", handle.OptionSetID, "flags");
						}
						else
						{
							// Flags are a '|'-separated list matched case-insensitively without
							// trimming; "Volatile|DedicatedStorage" gives 0x2 | 0x1 = 0x3, while "
							// Shared" with a leading space is reported as unknown.
							foreach (string val in value.Split('|'))
							{
								if (val.Equals("DedicatedStorage", StringComparison.OrdinalIgnoreCase))
								{
									handle.Flags |= OptionSetFlags.DedicatedStorage;
								}
								else if (val.Equals("Volatile", StringComparison.OrdinalIgnoreCase))
								{
									handle.Flags |= OptionSetFlags.Volatile;
								}
								else if (val.Equals("Shared", StringComparison.OrdinalIgnoreCase))
								{
									handle.Flags |= OptionSetFlags.Shared;
								}
								else
								{
									if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
										tracer.Warning("The option set '{0}' has unknown flag '{1}'.", handle.OptionSetID, val);
								}
							}
						}
					}
					else
					{
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
							tracer.Warning("An 'option set' item has unknown named value '{0}' with value '{1}'.", name, value);
					}
				}
			}

			return handle;
		}

		/// <summary>
		/// Obtains a set one of two ways: with no class name the owning plugin must supply an
		/// IOptionSetFactory service; with a class name the plugin is loaded and the type is built
		/// by reflection. throwOnError decides whether each traced failure is thrown or turned into
		/// a null result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private OptionSet CreateOptionSet(string pluginID, string optionSetID, string className, bool throwOnError)
		{
			if (string.IsNullOrEmpty(pluginID))
			{
				if (throwOnError)
					throw new ArgumentNullException("pluginID");
				else
					return null;
			}

			if (string.IsNullOrEmpty(optionSetID))
			{
				if (throwOnError)
					throw new ArgumentNullException("optionSetID");
				else
					return null;
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Create options set '{0}' from plugin '{1}'.", optionSetID, pluginID);

			OptionSet set = null;

			if (string.IsNullOrEmpty(className))
			{
				IServiceManager services = core.Services;

				if (services == null)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}' from the plugin '{1}', because the service manager is not available.", optionSetID, pluginID);

					if (throwOnError)
						throw new InvalidOperationException("The service manager is not initialized.");
					else
						return null;
				}

				IOptionSetFactory factory;

				// In throwing mode the exception from GetPluginService is traced and rethrown;
				// otherwise TryGetPluginService reports a missing factory through its result.
				if (throwOnError)
				{
					try
					{
						factory = services.GetPluginService<IOptionSetFactory>(pluginID);
					}
					catch (Exception exception)
					{
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
							tracer.Error("Failed to create the options set '{0}', because the plugin '{1}' didn't provide a 'option set factory' object: {2} ({3})", optionSetID, pluginID, exception.Message, exception.GetType().FullName);

						throw;
					}
				}
				else
				{
					if (!services.TryGetPluginService(pluginID, true, out factory))
					{
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
							tracer.Error("Failed to create the options set '{0}', because the plugin '{1}' didn't provide a 'option set factory' object.", optionSetID, pluginID);

						return null;
					}
				}

				set = factory.CreateOptionSet(optionSetID);

				if (set == null)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
						tracer.Warning("The plugin '{0}' returned NULL when was asked to create the option set '{1}'.", pluginID, optionSetID);

					if (throwOnError)
						throw new ArgumentException(string.Format("The plugin '{0}' failed to create option set '{1}' via factory.", pluginID, optionSetID));
					else
						return null;
				}
			}
			else
			{
				IPluginManager pluginManager = core.Plugins;

				if (pluginManager == null)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}' from the plugin '{1}', because the plugin manager is not available.", optionSetID, pluginID);

					if (throwOnError)
						throw new InvalidOperationException("The plugin manager is not initialized.");
					else
						return null;
				}

				IPlugin plugin;

				try
				{
					plugin = pluginManager.LoadPlugin(pluginID);
				}
				catch (Exception exception)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}', because the plugin '{1}' has failed to load: {2} ({3})", optionSetID, pluginID, exception.Message, exception.GetType().FullName);

					if (throwOnError)
						throw;
					else
						return null;
				}

				// The type is looked up only in the assembly that defines the plugin object's
				// runtime type, not across all loaded assemblies.
				Assembly assembly = plugin.GetType().Assembly;

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Find type '{0}' in assembly '{1}'.", className, assembly.FullName);

				Type type;

				try
				{
					// ignoreCase is false, so the name must match exactly, namespace included; a
					// missing type raises TypeLoadException, handled by the catch below.
					type = assembly.GetType(className, true, false);
				}
				catch (Exception exception)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}', because the type '{1}' failed to load from assembly '{2}': {3} ({4})", optionSetID, className, assembly.FullName, exception.Message, exception.GetType().FullName);

					if (throwOnError)
						throw;
					else
						return null;
				}

				// Public and non-public parameterless instance constructors both qualify, so a set
				// class may keep its constructor internal or private.
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null,
					Type.EmptyTypes, null);

				if (ctor == null)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}', because the type '{1}' doesn't have a default constructor.", optionSetID, type.FullName);

					if (throwOnError)
						throw new MissingMethodException(string.Format("The parameterless constructor for type '{0}' could not be found.", type.FullName));
					else
						return null;
				}

				object res = null;

				try
				{
					res = ctor.Invoke(null);
				}
				catch (Exception exception)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}', because the call of constructor on type '{1}' threw an exception: {2} ({3})", optionSetID, type.FullName, exception.Message, exception.GetType().FullName);

					if (throwOnError)
						throw;
					else
						return null;
				}

				// The new instance must derive from OptionSet; any other type is rejected after it
				// has been constructed.
				set = res as OptionSet;

				if (set == null)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to create the options set '{0}', because the type '{1}' doesn't inherit '{2}' class.", optionSetID, type.FullName, typeof(OptionSet).FullName);

					if (throwOnError)
						throw new InvalidCastException(string.Format("The type '{0}' cannot be cast to '{1}' in order to create an option set '{2}'.", type.FullName, typeof(OptionSet).FullName, optionSetID));
					else
						return null;
				}
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("The options set '{0}' from plugin '{1}' successfully created.", optionSetID, pluginID);

			return set;
		}

		#endregion

		#region Loading/saving

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValidateOptionSet(OptionSetHandle handle, bool throwOnError)
		{
			// Double-checked creation: the lock stops two threads from both building and loading
			// the same set. A failed creation, reset or load leaves Set null, so the next call
			// tries again.
			if (handle.Set == null)
			{
				lock (handle)
				{
					if (handle.Set == null)
					{
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
							tracer.Write("Validate option set '{0}'.", handle.OptionSetID);

						OptionSet set = CreateOptionSet(handle.PluginID, handle.OptionSetID, handle.ClassName, throwOnError);

						if (set == null)
							return false;

						if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
							tracer.Write("Reset values to defaults in the option set '{0}'.", handle.OptionSetID);

						try
						{
							// Resetting before loading matters because files hold only non-default
							// values: options absent from the file must keep their defaults.
							set.ResetToDefaults();
						}
						catch (Exception exception)
						{
							if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
								tracer.Error("Failed to reset values in the option set '{0}': {1} ({2})", handle.OptionSetID, exception.Message, exception.GetType().FullName);

							if (throwOnError)
								throw;
							else
								return false;
						}

						if (!LoadOptionSet(handle, set, throwOnError))
							return false;

						// Published only now, so the unlocked check above never hands out a set
						// that is still being reset or loaded.
						handle.Set = set;
					}
				}
			}

			// Volatile sets are checked against their file on every access, even right after
			// creation; the file is read again only if its timestamp differs from the one recorded
			// at load or save.
			if ((handle.Flags & OptionSetFlags.Volatile) == OptionSetFlags.Volatile)
			{
				try
				{
					string filePath = GetOptionSetFilePath(handle.OptionSetID, handle.Flags);
					CheckOutsideChange(filePath, new OptionSetHandle[] { handle });
				}
				catch (Exception exception)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to refresh option set '{0}': {1} ({2})", handle.OptionSetID, exception.Message, exception.GetType().FullName);

					if (throwOnError)
						throw;
					else
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Overlays stored values onto a freshly reset set and records the baseline code and file
		/// timestamp. The timestamp is taken before the read, so a write landing between the two
		/// leaves an older stamp and the next check reads the file again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool LoadOptionSet(OptionSetHandle handle, OptionSet set, bool throwOnError)
		{
			if (handle == null)
			{
				if (throwOnError)
					throw new ArgumentNullException("handle");
				else
					return false;
			}

			string filePath = GetOptionSetFilePath(handle.OptionSetID, handle.Flags);
			int time = GetFileSystemTimestamp(filePath);

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Load values for the option set '{0}' from file '{1}'.", handle.OptionSetID, filePath);

			// Passing the set ID filters the read, so the result holds at most this one set; a
			// missing file, or a read failure when not throwing, yields null and the set keeps its
			// defaults.
			Dictionary<string, Dictionary<string, string>> optionSets = LoadOptionSets(filePath, handle.OptionSetID, throwOnError);

			if (optionSets != null && optionSets.Count == 1)
			{
				Dictionary<string, string> values = optionSets[handle.OptionSetID];

				AssignOptionSetValues(set, values);
			}

			// InitialValuesCode is -1 only before the first load; it becomes the code of the
			// non-default values now in memory, the baseline later compared with disk and memory
			// codes. Both codes start equal, so the set begins unchanged.
			if (handle.InitialValuesCode == -1)
				handle.CurrentValuesCode = handle.InitialValuesCode = GetOptionSetValuesCode(GetOptionSetValues(set, true));

			handle.StorageModificationTimestamp = time;

			return true;
		}

		/// <summary>
		/// Wraps one handle in a list so the file merge in SaveOptionSets runs for it alone; other
		/// sets in a shared file are kept as read from disk, not from memory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool SaveOptionSet(OptionSetHandle handle, bool throwOnError)
		{
			if (handle == null)
			{
				if (throwOnError)
					throw new ArgumentNullException("optionSetID");
				else
					return false;
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Save values for the option set '{0}'.", handle.OptionSetID);

			List<OptionSetHandle> handles = new List<OptionSetHandle>(1);
			handles.Add(handle);

			SaveOptionSets(GetOptionSetFilePath(handle.OptionSetID, handle.Flags), handles);

			return true;
		}

		/// <summary>
		/// One SaveOptionSets call per storage file from GroupOptionSets, so a shared file is read
		/// and written once with all its loaded sets.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveAll()
		{
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Save all options.");

			IList<KeyValuePair<string, IList<OptionSetHandle>>> pairs = GroupOptionSets();

			for (int i = 0; i < pairs.Count; i ++)
			{
				KeyValuePair<string, IList<OptionSetHandle>> pair = pairs[i];
				SaveOptionSets(pair.Key, pair.Value);
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Information)
				tracer.Information("All options were successfully saved.");
		}

		/// <summary>
		/// Merges loaded sets into the file's current content: the whole file is read, each
		/// handle's entry is replaced or refreshed, and the file is rewritten only when something
		/// needs saving or it does not exist yet. Entries for sets not in handles stay as read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveOptionSets(string filePath, IList<OptionSetHandle> handles)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentNullException("filePath");

			if (handles == null)
				throw new ArgumentNullException("handles");

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Save {0} option sets to file '{1}'.", handles.Count, filePath);

			int timestamp = -1;
			Dictionary<string, Dictionary<string, string>> optionSets = null;
			List<OptionSetHandle> changedSets = new List<OptionSetHandle>();
			bool needSave = false;

			// timestamp stays -1 when the file does not exist, which forces a write below even if
			// no set changed. Read errors are thrown, so a file that cannot be parsed is not
			// overwritten.
			if (core.FS.FileExists(filePath))
			{
				timestamp = GetFileSystemTimestamp(filePath);
				optionSets = LoadOptionSets(filePath, null, true);
			}

			if (optionSets == null)
				optionSets = new Dictionary<string, Dictionary<string, string>>(handles.Count);

			for (int i = 0; i < handles.Count; i++)
			{
				OptionSetHandle handle = handles[i];

				if (handle.Set != null)
				{
					Dictionary<string, string> diskOptionSet = null;
					Dictionary<string, string> memOptionSet = null;

					optionSets.TryGetValue(handle.OptionSetID, out diskOptionSet);

					// Values equal to defaults are dropped, so memOptionSet is null when
					// everything is default; that hashes the same as an empty map.
					memOptionSet = GetOptionSetValues(handle.Set, true);

					if (handle.CurrentValuesCode == -1)
						handle.CurrentValuesCode = GetOptionSetValuesCode(memOptionSet);

					// Decision per set, e.g. with InitialValuesCode 7: no entry on disk means save
					// memory; CurrentValuesCode other than 7 means memory changed since the last
					// sync, so memory overwrites disk; otherwise a disk code other than 7 means
					// the file changed outside, so disk values are adopted and the set gets
					// OptionChanged.
					if (diskOptionSet == null)
					{
						needSave = true;
					}
					else if (handle.CurrentValuesCode != handle.InitialValuesCode)
					{
						needSave = true;
					}
					else
					{
						int diskOptionsCode = GetOptionSetValuesCode(diskOptionSet);

						if (diskOptionsCode != handle.InitialValuesCode)
						{
							if (AssignOptionSetValues(handle.Set, diskOptionSet))
								changedSets.Add(handle);

							// Adopting disk keeps disk's map for the rewrite, so this set's stored
							// content does not change.
							memOptionSet = diskOptionSet;
							handle.CurrentValuesCode = diskOptionsCode;
						}
					}

					optionSets[handle.OptionSetID] = memOptionSet;
					// After the merge memory and the stored entry agree, so the current code
					// becomes the new baseline.
					handle.InitialValuesCode = handle.CurrentValuesCode;
				}
			}

			if (needSave || timestamp == -1)
			{
				// The parent folder is created on demand; FileMode.Create below truncates an
				// existing file before the merged content is written.
				string directoryPath = Path.GetDirectoryName(filePath);

				if (!core.FS.DirectoryExists(directoryPath))
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
						tracer.Write("The directory '{0}' does not exit. Create it.", directoryPath);

					core.FS.CreateDirectory(directoryPath);
				}

				Stream stream = null;

				try
				{
					stream = core.FS.CreateFileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read);
				}
				catch(Exception exception)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to open file '{0}' for writing: {1} ({2})", filePath, exception.Message, exception.GetType().FullName);

					throw;
				}

				try
				{
					try
					{
						SaveOptionSets(stream, optionSets);
					}
					catch (Exception exception)
					{
						if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
							tracer.Error("Failed to save options to file '{0}': {1} ({2})", filePath, exception.Message, exception.GetType().FullName);

						throw;
					}
				}
				finally
				{
					// The stream is closed even when writing fails; the exception still propagates
					// after tracing.
					stream.Close();
				}

				// The timestamp is retaken after writing, so this manager's own write is not later
				// taken for an outside change.
				timestamp = GetFileSystemTimestamp(filePath);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("{0} option sets were successfully saved to file '{1}'.", handles.Count, filePath);
			}

			// Update attributes
			for (int i = 0; i < handles.Count; i++)
			{
				// Sets with a live object get the new timestamp; when nothing was written it is
				// the one read before loading the file.
				OptionSetHandle handle = handles[i];

				if (handle.Set != null)
					handle.StorageModificationTimestamp = timestamp;
			}

			// Events fire only after the file work and timestamps are done, and only for sets
			// whose values were replaced from disk.
			if (changedSets.Count > 0 && optionChanged != null)
			{
				foreach (OptionSetHandle handle in changedSets)
				{
					optionChanged(handle.OptionSetID, null);
				}
			}
		}

		/// <summary>
		/// Returns null when the file is absent; a given optionSetID limits the result to that set.
		/// The stream is closed in finally whether parsing succeeds or not.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Dictionary<string, Dictionary<string, string>> LoadOptionSets(string filePath, string optionSetID, bool throwOnError)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentNullException("filePath");

			Stream stream = null;

			try
			{
				if (core.FS.FileExists(filePath))
					stream = core.FS.CreateFileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			}
			catch (Exception exception)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
					tracer.Error("Failed to open file '{0}' to load option set '{1}': {2} ({3})", filePath, optionSetID, exception.Message, exception.GetType().FullName);

				if (throwOnError)
					throw;
				else
					return null;
			}

			if (stream == null)
				return null;

			try
			{
				Dictionary<string, Dictionary<string, string>> res = null;

				try
				{
					res = ReadOptionSets(stream, optionSetID);
				}
				catch (Exception exception)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
						tracer.Error("Failed to load options from file '{0}' for option set '{1}': {2} ({3})", filePath, optionSetID, exception.Message, exception.GetType().FullName);

					if (throwOnError)
						throw;
					else
						return null;
				}

				return res;
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// DedicatedStorage gives "Options.&lt;ID&gt;.xml"; otherwise all sets in the folder share
		/// "Options.xml". The folder is the shared folder whenever the Shared bit is set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetOptionSetFilePath(string optionSetID, OptionSetFlags flags)
		{
			string directoryPath;

			if ((flags & OptionSetFlags.Shared) == OptionSetFlags.Shared)
				directoryPath = sharedOptionsFolder;
			else
				directoryPath = isolatedOptionsFolder;

			string fileName;

			if ((flags & OptionSetFlags.DedicatedStorage) == OptionSetFlags.DedicatedStorage)
			{
				if (string.IsNullOrEmpty(optionSetID))
					throw new ArgumentNullException("optionSetID");

				// The ID is used as is in the file name; e.g. ID "Editor" with DedicatedStorage
				// and Shared gives Options.Editor.xml in the shared folder.
				fileName = "Options" + 
					"." + 
					optionSetID + 
					".xml";
			}
			else
				fileName = "Options.xml";

			string filePath = Path.Combine(directoryPath, fileName);

			return filePath;
		}

		/// <summary>
		/// Parses a root 'Options' element holding 'Set' elements with an 'id', each holding
		/// 'Option' elements with an 'id' and a text value. Element names match case-insensitively
		/// but namespaces exactly; structural errors raise XmlException with line and position.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Dictionary<string, Dictionary<string, string>> ReadOptionSets(Stream stream, string optionSetID)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			Dictionary<string, Dictionary<string, string>> res = new Dictionary<string, Dictionary<string, string>>();

			using (XmlTextReader reader = new XmlTextReader(stream))
			{
				// DTDs are refused and no resolver is set, so the reader never fetches external
				// entities.
				reader.DtdProcessing = DtdProcessing.Prohibit;
				reader.XmlResolver = null;

				reader.MoveToContent();

				if (!string.Equals(reader.NamespaceURI, OptionsNamespace, StringComparison.Ordinal))
					throw new XmlException(string.Format("The given XML is not conformant to the following specification: {0}", OptionsNamespace), null, reader.LineNumber, reader.LinePosition);

				if (!string.Equals(reader.LocalName, "Options", StringComparison.OrdinalIgnoreCase))
					throw new XmlException("The given XML is not a valid option staorage.", null, reader.LineNumber, reader.LinePosition);

				// Steps from the root start tag to its first child; the loop then visits the
				// root's children, and the Read at its bottom passes over anything that is not an
				// element.
				reader.Read();

				while (true)
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (!string.Equals(reader.LocalName, "Set", StringComparison.OrdinalIgnoreCase) || !string.Equals(reader.NamespaceURI, OptionsNamespace, StringComparison.Ordinal))
							throw new XmlException(string.Format("Unexpected element '{0}'.", reader.LocalName), null, reader.LineNumber, reader.LinePosition);

						// IsEmptyElement must be captured before MoveToAttribute, since on an
						// attribute node it reports false.
						bool isEmpty = reader.IsEmptyElement;

						if (!reader.MoveToAttribute("id"))
							throw new XmlException(string.Format("The element '{0}' has no '{1}' attribute.", reader.LocalName, "id"), null, reader.LineNumber, reader.LinePosition);

						string setID = reader.Value;

						if (string.IsNullOrEmpty(setID))
							throw new XmlException(string.Format("The attribute '{0}' has empty value.", reader.LocalName), null, reader.LineNumber, reader.LinePosition);

						// When filtering, a non-matching Set is skipped by jumping to the next Set
						// element; continue re-enters the loop positioned on it, and with none
						// left reading ends.
						if (!string.IsNullOrEmpty(optionSetID) && !string.Equals(setID, optionSetID, StringComparison.Ordinal))
						{
							if (reader.ReadToFollowing("Set", OptionsNamespace))
								continue;

							break;
						}

						Dictionary<string, string> values;

						// Repeated Set IDs merge into one map, later options overwriting earlier
						// ones.
						if (!res.TryGetValue(setID, out values))
							res[setID] = values = new Dictionary<string, string>();

						if (!isEmpty)
						{
							// Reads nodes until this Set's end tag; elements other than Option are
							// passed over.
							while (reader.Read())
							{
								if (reader.NodeType == XmlNodeType.EndElement && string.Equals(reader.LocalName, "Set", StringComparison.OrdinalIgnoreCase) && string.Equals(reader.NamespaceURI, OptionsNamespace, StringComparison.Ordinal))
									break;

								if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.LocalName, "Option", StringComparison.OrdinalIgnoreCase) && string.Equals(reader.NamespaceURI, OptionsNamespace, StringComparison.Ordinal))
								{
									isEmpty = reader.IsEmptyElement;

									if (!reader.MoveToAttribute("id"))
										throw new XmlException(string.Format("The element '{0}' has no '{1}' attribute.", reader.LocalName, "id"), null, reader.LineNumber, reader.LinePosition);

									string optionID = reader.Value;

									if (string.IsNullOrEmpty(optionID))
										throw new XmlException(string.Format("The attribute '{0}' has empty value.", reader.LocalName), null, reader.LineNumber, reader.LinePosition);

									string value = null;

									// An empty Option element stores null; otherwise ReadString
									// returns its text content.
									if (!isEmpty)
										value = reader.ReadString();

									values[optionID] = value;
								}
							}
						}
					}

					if (!reader.Read())
						break;
				}
			}

			return res;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SaveOptionSets(Stream stream, Dictionary<string, Dictionary<string, string>> optionSets)
		{
			if (stream == null)
				throw new ArgumentException("stream");

			XmlWriterSettings settings = new XmlWriterSettings();
			// CloseOutput is false because the caller owns and closes the stream; disposing the
			// writer at the end of the using block flushes it.
			settings.CloseOutput = false;
			settings.Encoding = Encoding.UTF8;

			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("Options", OptionsNamespace);
				// Set and Option are written without a namespace argument, so they carry no xmlns
				// of their own and sit in this declared default namespace, which ReadOptionSets
				// requires.
				writer.WriteAttributeString("xmlns", null, null, OptionsNamespace);

				foreach (KeyValuePair<string, Dictionary<string, string>> setPair in optionSets)
				{
					writer.WriteStartElement("Set");
					writer.WriteAttributeString("id", setPair.Key);

					Dictionary<string, string> values = setPair.Value;

					if (values != null)
					{
						foreach (KeyValuePair<string, string> pair in values)
						{
							writer.WriteStartElement("Option");
							writer.WriteAttributeString("id", pair.Key);
							// xml:space="preserve" marks each value's whitespace as significant;
							// null values are written as empty text.
							writer.WriteAttributeString("xml", "space", null, "preserve");
							writer.WriteString(pair.Value ?? string.Empty);
							writer.WriteEndElement();
						}
					}

					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Converts a set to an optionID-to-string map, skipping options equal to their defaults
		/// when defultsExlude is true, and returns null instead of an empty map when nothing is
		/// left. This non-default map is what gets stored and hashed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Dictionary<string, string> GetOptionSetValues(OptionSet optionSet, bool defultsExlude)
		{
			Dictionary<string, string> values = null;

			foreach (string optionID in optionSet.OptionList)
			{
				if (defultsExlude)
				{
					object cur = optionSet.GetValue<object>(optionID);
					object def = optionSet.GetDefaultValue<object>(optionID);

					if (optionSet.AreValuesEqual(optionID, cur, def))
						continue;
				}

				// Values are taken as strings for storage; AssignOptionSetValues later passes
				// these strings back to SetValue.
				string value = optionSet.GetValue<string>(optionID);

				if (values == null)
					values = new Dictionary<string, string>();

				values.Add(optionID, value);
			}

			return values;
		}

		/// <summary>
		/// Writes each stored string into the set and reports whether any option's value differs
		/// afterwards; options absent from the map keep whatever value they have.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool AssignOptionSetValues(OptionSet set, Dictionary<string, string> optionValueMap)
		{
			bool changed = false;

			foreach(KeyValuePair<string, string> pair in optionValueMap)
			{
				string optionID = pair.Key;
				string value = pair.Value;

				object old = set.GetValue<object>(optionID);

				set.SetValue(optionID, value);

				object curr = set.GetValue<object>(optionID);

				if (!set.AreValuesEqual(optionID, old, curr))
					changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Serializes the map as key=value pairs between fixed start and end marker characters,
		/// each pair ended by char 0x0B, and hashes that string; e.g. {a:"1"} becomes start marker,
		/// "a=1", 0x0B, end marker. A null map and an empty map give the same code. Codes stay in
		/// memory and are only compared within the running process.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetOptionSetValuesCode(Dictionary<string, string> values)
		{
			StringBuilder res = new StringBuilder();

			res.Append('\u2402');
			
			if (values != null)
			{
				foreach (KeyValuePair<string, string> pair in values)
				{
					res.Append(pair.Key).Append('=').Append(pair.Value).Append((char)0x0B);
				}
			}

			res.Append('\u2403');

			return res.ToString().GetHashCode();
		}

		/// <summary>
		/// Folds the file's last-write ticks and size into one int so that either kind of change
		/// normally alters it; -1 means the file does not exist. Each 64-bit value is split into
		/// 32-bit halves and combined as low*high + (low^high), wrapping on overflow.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetFileSystemTimestamp(string path)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentNullException(path);

			if (!core.FS.FileExists(path))
				return -1;

			long stamp = core.FS.GetFileLastWriteTimeUtc(path).Ticks;

			int low = (int)(stamp & 0xFFFFFFFF);
			int high = (int)((stamp >> 32) & 0xFFFFFFFF);

			int inner1 = low * high + (low ^ high);

			long fileSize = core.FS.GetFileSize(path);

			int low2 = (int)(fileSize & 0xFFFFFFFF);
			int high2 = (int)((fileSize >> 32) & 0xFFFFFFFF);

			// e.g. a size of 100 bytes gives low2 = 100, high2 = 0, so inner2 = 0 + (100 ^ 0) =
			// 100.
			int inner2 = low2 * high2 + (low2 ^ high2);

			// Operator precedence makes this (inner1 * inner2 + inner1) ^ inner2.
			return inner1 * inner2 + inner1 ^ inner2;
		}

		/// <summary>
		/// Maps each storage file to the loaded sets kept in it: a DedicatedStorage set gets its
		/// own entry, and the others are collected into the shared or isolated Options.xml. Handles
		/// whose Set is null are left out, so unloaded sets are never saved or refreshed through
		/// this list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IList<KeyValuePair<string, IList<OptionSetHandle>>> GroupOptionSets()
		{
			IList<KeyValuePair<string, IList<OptionSetHandle>>> pairs = new List<KeyValuePair<string, IList<OptionSetHandle>>>();

			List<OptionSetHandle> isolatedOptionSets = new List<OptionSetHandle>(this.sets.Count);
			List<OptionSetHandle> sharedOptionSets = new List<OptionSetHandle>(this.sets.Count);

			foreach (KeyValuePair<string, OptionSetHandle> pair in this.sets)
			{
				OptionSetHandle handle = pair.Value;

				if (handle.Set != null)
				{
					if ((handle.Flags & OptionSetFlags.DedicatedStorage) != 0)
					{
						pairs.Add(new KeyValuePair<string, IList<OptionSetHandle>>(GetOptionSetFilePath(handle.OptionSetID, handle.Flags), new OptionSetHandle[] { handle }));
					}
					else if ((handle.Flags & OptionSetFlags.Shared) != 0)
					{
						sharedOptionSets.Add(handle);
					}
					else
					{
						isolatedOptionSets.Add(handle);
					}
				}
			}

			// Group entries follow the dedicated ones; a null ID is fine here because the ID is
			// only read for DedicatedStorage.
			if (sharedOptionSets.Count > 0)
				pairs.Add(new KeyValuePair<string, IList<OptionSetHandle>>(GetOptionSetFilePath(null, OptionSetFlags.Shared), sharedOptionSets));

			if (isolatedOptionSets.Count > 0)
				pairs.Add(new KeyValuePair<string, IList<OptionSetHandle>>(GetOptionSetFilePath(null, OptionSetFlags.None), isolatedOptionSets));

			return pairs;
		}

		/// <summary>
		/// Caching variant: recomputes the memory code only when a change has reset
		/// CurrentValuesCode to -1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetOptionSetValuesCode(OptionSetHandle handle)
		{
			if (handle.CurrentValuesCode == -1)
			{
				Dictionary<string, string> values = GetOptionSetValues(handle.Set, true);
				int curCode = GetOptionSetValuesCode(values);

				handle.CurrentValuesCode = curCode;
			}

			return handle.CurrentValuesCode;
		}

		/// <summary>
		/// Reloads a changed file into sets whose memory still matches the last sync. Sets whose
		/// stored timestamp equals the file's are skipped without reading it, and sets missing from
		/// the file are left alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckOutsideChange(string filePath, IList<OptionSetHandle> optionSets)
		{
			if (optionSets == null || optionSets.Count == 0)
				return;

			if (!core.FS.FileExists(filePath))
				return;

			int timestamp = GetFileSystemTimestamp(filePath);
			List<OptionSetHandle> filtered = new List<OptionSetHandle>();

			for (int i = 0; i < optionSets.Count; i ++)
			{
				OptionSetHandle handle = optionSets[i];

				if (handle.Set != null && handle.StorageModificationTimestamp != timestamp)
					filtered.Add(handle);
			}

			if (filtered.Count == 0)
				return;

			Dictionary<string, Dictionary<string, string>> fileSets = LoadOptionSets(filePath, null, true);

			for (int i = 0; i < filtered.Count; i ++)
			{
				OptionSetHandle handle = filtered[i];
				Dictionary<string,string> diskOptionSet;

				if (fileSets.TryGetValue(handle.OptionSetID, out diskOptionSet))
				{
					int diskValuesCode = GetOptionSetValuesCode(diskOptionSet);

					// Disk differs from the baseline; if memory does not, disk is adopted and
					// becomes the new baseline. If memory also changed, nothing happens here, so
					// the in-memory values are kept and overwrite disk on the next save.
					if (diskValuesCode != handle.InitialValuesCode)
					{
						int memValuesCode = GetOptionSetValuesCode(handle);

						if (memValuesCode == handle.InitialValuesCode)
						{
							bool changed = AssignOptionSetValues(handle.Set, diskOptionSet);

							handle.InitialValuesCode = diskValuesCode;
							handle.CurrentValuesCode = diskValuesCode;
							// Only adopted sets get the new timestamp; the others keep the old one
							// and are compared again on the next check.
							handle.StorageModificationTimestamp = timestamp;

							if (changed && optionChanged != null)
								optionChanged(handle.OptionSetID, null);
						}
					}
				}
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Root, Set and Option elements must be in this namespace for ReadOptionSets to accept a
		/// file.
		/// </summary>
		private const string OptionsNamespace = "http://schemas.example/appcore/2010/options";

		// Folder to store all isolated user option, when every plug-in has its own file
		private string isolatedOptionsFolder;

		// Folder to store all shared user options
		private string sharedOptionsFolder;

		private ITracer tracer;
		private Core core;

		/// <summary>
		/// Backing delegate for OptionChanged, replaced only through the CompareExchange loops in
		/// the event accessors.
		/// </summary>
		private OptionChangedEventHandler optionChanged;

		/// <summary>
		/// Filled by Initialize and keyed by option set ID with the default case-sensitive
		/// comparer; set to null by Dispose.
		/// </summary>
		private Dictionary<string, OptionSetHandle> sets = new Dictionary<string, OptionSetHandle>();

		#endregion

		#region Nested classes

		/// <summary>
		/// Per-set bookkeeping: registration data from the data tree, the lazily created set, its
		/// flags, and the sync state used to choose between memory and disk.
		/// </summary>
		internal sealed class OptionSetHandle
		{
			internal string OptionSetID;
			internal string PluginID;
			internal string ClassName;

			/// <summary>
			/// Null until ValidateOptionSet has created, reset and loaded the set.
			/// </summary>
			internal OptionSet Set;
			internal OptionSetFlags Flags;

			/// <summary>
			/// Code of the values last known to match the file; -1 until the first load.
			/// </summary>
			internal int InitialValuesCode = -1;
			/// <summary>
			/// Code of the current in-memory values; -1 means stale, and it is recomputed on
			/// demand.
			/// </summary>
			internal int CurrentValuesCode = -1;

			// Modification time of the file, which was updated last time
			internal int StorageModificationTimestamp = -1;
		}

		/// <summary>
		/// Bit flags combined with '|' when parsed from the 'flags' value of a data tree item.
		/// </summary>
		internal enum OptionSetFlags
		{
			None                = 0x00000000,
			DedicatedStorage    = 0x00000001,
			Volatile            = 0x00000002,
			/// <summary>
			/// Shared does not contain the DedicatedStorage bit, so on its own it maps to the
			/// shared "Options.xml".
			/// </summary>
			Shared              = 0x00000004
		}

		#endregion
	}

	#endregion
}
