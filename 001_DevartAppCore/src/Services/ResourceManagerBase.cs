using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore.Services {
    /// <summary>
    /// Resource manager base class.
    /// </summary>
    /// <typeparam name="T">An object type.</typeparam>
    public abstract class ResourceManagerBase<T> : IDisposable where T : class {
        #region ResourceManagerBase(...)
        /// <summary>
        /// Instantiates the Resource manager base.
        /// </summary>
        /// <param name="tracer">Tracer manager or null reference.</param>
        /// <param name="name">Resource manager name.</param>
        /// <param name="itemType">Resource item type.</param>
        /// <param name="treePath">Resource path in the data tree.</param>
        /// <remarks>Use the Initialize method for resource manager initialization.</remarks>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is a null reference or empty string.<br/>-or-<br/>
        /// <paramref name="itemType"/> is a null reference or empty string.<br/>-or-<br/>
        /// <paramref name="treePath"/> is a null reference or empty string.</exception>
        public ResourceManagerBase(ITracer tracer, string name, string itemType, string treePath) {
            if (string.IsNullOrEmpty(name)) { throw new ArgumentNullException("name"); };
            if (string.IsNullOrEmpty(itemType)) { throw new ArgumentNullException("itemType"); };
            if (string.IsNullOrEmpty(treePath)) { throw new ArgumentNullException("treePath"); };

            this.tracer = tracer;
            this.name = name;
            this.itemType = itemType;
            this.treePath = treePath;
            this.registeredResources = new Dictionary<string, ResourceSetInfo>();
            this.loadedResources = new Dictionary<string, ResourceManager>();
            this.resourcesCache = new Dictionary<string, Dictionary<string, T>>();

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
                tracer.Write("'{0}' created.", name);
            }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes a resource manager.
        /// </summary>
        /// <param name="tree">A data tree.</param>
        /// <exception cref="ArgumentNullException"><paramref name="tree"/> is a null reference.</exception>
        public void Initialize(IDataTree tree) {
            if (tree == null) { throw new ArgumentNullException("tree"); };

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
                tracer.Write("'{0}' initialization started.", name);
            }

            IDataNode optionNode;
            // A missing or empty node is only a warning, so the manager still works with sets
            // added later through AddResourceSet.
            if (!tree.TryGetNode(null, treePath, out optionNode) || optionNode.Items.Count == 0) {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                    tracer.Warning("Node '{0}' is empty.", treePath);
                }
            }
            else {
                foreach (IDataItem dataItem in optionNode.Items) {
                    // Items are matched to the item type ignoring case, so "stringset" and
                    // "StringSet" both register; other types are skipped with a warning.
                    if (!string.Equals(dataItem.Type, itemType, StringComparison.OrdinalIgnoreCase)) {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("Unknow data item '{0}'.", dataItem.Type);
                        }

                        continue;
                    }

                    string id;
                    // Each of id, basename and assembly is required; an item lacking any one is
                    // skipped, not registered partially.
                    if (!dataItem.TryGetValue("id", out id)) {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("Invalid '{0}' data item. 'ID' attribute is not found. Owner: '{1}'.", dataItem.Type, dataItem.Owner);
                        }

                        continue;
                    }

                    string baseName;
                    if (!dataItem.TryGetValue("basename", out baseName)) {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("Invalid '{0}' data item. 'BaseName' attribute is not found. Owner: '{1}'.", dataItem.Type, dataItem.Owner);
                        }

                        continue;
                    }

                    string assemblyName;
                    if (!dataItem.TryGetValue("assembly", out assemblyName)) {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("Invalid '{0}' data item. 'Assembly' attribute is not found. Owner: '{1}'.", dataItem.Type, dataItem.Owner);
                        }

                        continue;
                    }

                    // The first registration of an id wins; later duplicates in the tree are
                    // ignored with a warning, unlike AddResourceSet, which throws.
                    if (registeredResources.ContainsKey(id)) {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("The resource set '{0}' is already registered.", id);
                        }

                        continue;
                    }

                    registeredResources.Add(id, new ResourceSetInfo(id, baseName, assemblyName));

                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
                        tracer.Write("The resource set '{0}' was successfully registered.", id);
                    }
                }
            }

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
                tracer.Write("'{0}' initialization finished.", name);
            }
        }
        #endregion

        #region IDisposable Members
        public void Dispose() {
            // Cached objects are disposed before their resource managers release their resource
            // sets, then every collection is nulled, so any call after Dispose fails with
            // NullReferenceException.
            foreach (Dictionary<string, T> cacheResource in resourcesCache.Values) {
                foreach (T resource in cacheResource.Values) {
                    IDisposable disposable = resource as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
            }

            foreach (ResourceManager resourceManager in loadedResources.Values) {
                resourceManager.ReleaseAllResources();
            }

            resourcesCache.Clear();
            resourcesCache = null;
            loadedResources.Clear();
            loadedResources = null;
            registeredResources.Clear();
            registeredResources = null;
            tracer = null;
        }
        #endregion

        #region AddResourceSet
        /// <summary>
        /// Registers a resource set.
        /// </summary>
        /// <param name="setID">Set identifier.</param>
        /// <param name="assemblyName">Assembly name.</param>
        /// <param name="baseName">Resource base name.</param>
        public void AddResourceSet(string setID, string assemblyName, string baseName) {
            // A duplicate id throws here, whereas Initialize only warns. Ids are compared
            // case-sensitively, because the dictionaries use the default comparer.
            if (registeredResources.ContainsKey(setID)) {
                throw new ArgumentException(string.Format("The resource set '{0}' is already registered.", setID), "setID");
            }

            registeredResources.Add(setID, new ResourceSetInfo(setID, baseName, assemblyName));

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
                tracer.Write("The resource set '{0}' was successfully registered at runtime.", setID);
            }
        }
        #endregion
        #region SplitResourcePath
        /// <summary>
        /// Splits the full resource path to a set identifier and a resource name.
        /// </summary>
        /// <param name="resourcePath">The full path to a resource.</param>
        /// <param name="setID">When this method returns, contains the set identifier if the operation succeeded.</param>
        /// <param name="name">When this method returns, contains resource name if the operation succeeded.</param>
        /// <returns>true if the full resource path successfully splits to a set identifier and a resource name; otherwise, false.</returns>
        protected static bool SplitResourcePath(string resourcePath, out string setID, out string name) {
            setID = null;
            name = null;

            if (string.IsNullOrEmpty(resourcePath)) {
                return false;
            }

            // The split happens at the last dot, so set ids may contain dots but names cannot:
            // "App.Main.Title" gives set "App.Main" and name "Title".
            int separatorPosition = resourcePath.LastIndexOf('.');
            // A path with no dot, a leading dot (an empty set id) or a trailing dot fails.
            if (separatorPosition <= 0 || separatorPosition >= resourcePath.Length - 1) {
                return false;
            }

            setID = resourcePath.Substring(0, separatorPosition);
            name = resourcePath.Substring(separatorPosition + 1);

            return true;
        }
        #endregion
        #region GetResourcePath
        /// <summary>
        /// Gets the full resource path.
        /// </summary>
        /// <param name="setID">Set identifier.</param>
        /// <param name="name">Resource name.</param>
        /// <returns>Full resource path.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="setID"/> or <paramref name="name"/> is a null reference or empty string.</exception>
        protected static string GetResourcePath(string setID, string name) {
            if (string.IsNullOrEmpty(setID)) { throw new ArgumentNullException("setID"); }
            if (string.IsNullOrEmpty(name)) { throw new ArgumentNullException("name"); }

            // This is the inverse of SplitResourcePath only while name contains no dot.
            return setID + "." + name;
        }
        #endregion
        #region GetResourceObjectByPath
        /// <summary>
        /// Gets an instance of the object based on a full resource path.
        /// </summary>
        /// <param name="resourcePath">The full path to a resource.</param>
        /// <returns>If the operation succeeded, an instance of the object; otherwise, a null reference.</returns>
        protected T GetResourceObjectByPath(string resourcePath) {
            string setID, name;
            if (!SplitResourcePath(resourcePath, out setID, out name)) {
                return default(T);
            }

            // Lookups by path never throw for a missing set or entry; they return null instead.
            return GetResourceObject(setID, name, false);
        }
        #endregion

        #region GetResourceObject
        /// <summary>
        /// Gets an instance of the object based on a set identifier and the resource name.
        /// </summary>
        /// <param name="setID">Set identifier.</param>
        /// <param name="name">Resource name.</param>
        /// <param name="throwException">Exception behavior if loading the resource fails.</param>
        /// <returns>If the operation succeeded, an instance of the object; otherwise, a null reference.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="setID"/> or <paramref name="name"/> is a null reference or empty string.</exception>
        /// <exception cref="ArgumentException">The resource set is not registered.<br/>The -or- resource is not found. The <paramref name="throwException"/> parameter equals true. </exception>
        /// <exception cref="MissingManifestResourceException">The resource set is not registered. The -or- resource is not found. The <paramref name="throwException"/> parameter equals true. </exception>
        /// <exception cref="Exception">Other errors. The <paramref name="throwException"/> parameter equals true.</exception>
        protected T GetResourceObject(string setID, string name, bool throwException) {
            if (string.IsNullOrEmpty(setID)) { throw new ArgumentNullException("setID"); }
            if (string.IsNullOrEmpty(name)) { throw new ArgumentNullException("name"); }

            Dictionary<string, T> cache;
            // The per-set cache is created before the set is known to be registered, so an unknown
            // set id still leaves an empty entry behind.
            if (!resourcesCache.TryGetValue(setID, out cache)) {
                cache = new Dictionary<string, T>();
                resourcesCache.Add(setID, cache);
            }

            T resource;
            // The cache is keyed by set and name only, not culture, so the first culture used wins
            // until Dispose, even if CurrentUICulture changes later.
            if (!cache.TryGetValue(name, out resource)) {
                ResourceManager resourceManager = LoadResourceManager(setID, throwException);
                if (resourceManager == null) {
                    return default(T);
                }

                try {
                    // The null check below throws ArgumentException inside this try, so it is
                    // logged by the catch before being rethrown.
                    resource = OnGetResourceObject(resourceManager, name, GetCurrentCulture());
                    if (resource == null) {
                        if (throwException) {
                            throw new ArgumentException(string.Format("The resource '{0}' in the set '{1}' is not found.", name, setID));
                        }

                        return default(T);
                    }

                    // Only non-null results are cached; a missing entry is looked up again on
                    // every call.
                    cache.Add(name, resource);
                }
                catch (Exception ex) {
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                        tracer.Error("Failed to load the resource '{0}' from set '{1}': {2} ({3})", name, setID, ex.Message, ex.GetType().Name);
                    }

                    if (throwException) {
                        // The original exception is rethrown with its stack trace kept.
                        throw;
                    }

                    return default(T);
                }
            }

            return resource;
        }
        #endregion
        #region GetCurrentCulture
        /// <summary>
        /// Gets the current culture to complete the resource manager.
        /// </summary>
        /// <returns>The current culture object.</returns>
        protected virtual CultureInfo GetCurrentCulture() {
            // Uses the UI culture of the calling thread; derived classes can override this to pin
            // a culture.
            return Thread.CurrentThread.CurrentUICulture;
        }
        #endregion
        #region LoadResourceManager
        /// <summary>
        /// Loads a resource manager for the specified resource set.
        /// </summary>
        /// <param name="setID">Set identifier.</param>
        /// <param name="throwException">Throw exception if the operation fails.</param>
        /// <returns>If the operation succeeded, returns the resource manager. Otherwise, returns a null reference.</returns>
        /// <exception cref="ArgumentNullException">The parameter <paramref name="setID"/> is a null reference or an empty string.</exception>
        /// <exception cref="ArgumentException">The resource set is not registered.</exception>
        protected ResourceManager LoadResourceManager(string setID, bool throwException) {
            if (string.IsNullOrEmpty(setID)) { throw new ArgumentNullException("setID"); }

            ResourceManager resourceManger;
            // Resource managers are created once per set and reused. A failed assembly load is not
            // remembered, so the load is retried on the next request.
            if (loadedResources.TryGetValue(setID, out resourceManger)) {
                return resourceManger;
            }

            ResourceSetInfo info;
            if (!registeredResources.TryGetValue(setID, out info)) {
                if (throwException) {
                    throw new ArgumentException(string.Format("The resource set '{0}' is not registered.", setID));
                }

                return null;
            }

            Assembly assembly = LoadResourceAssembly(info.AssemblyName, throwException);
            if (assembly == null) {
                return null;
            }

            // ResourceManager finds "BaseName.resources" in the assembly and falls back through
            // satellite assemblies for the culture.
            resourceManger = new ResourceManager(info.BaseName, assembly);
            loadedResources.Add(setID, resourceManger);
            return resourceManger;
        }
        #endregion

        #region LoadResourceAssembly
        /// <summary>
        /// Loads the resource assembly by required name.
        /// </summary>
        /// <param name="assemblyName">Assembly name.</param>
        /// <param name="throwException">Exception behavior.</param>
        /// <returns>If the operation succeeded, returns an assembly; otherwise, returns a null reference.</returns>
        private Assembly LoadResourceAssembly(string assemblyName, bool throwException) {
            try {
                // Assembly.Load expects a display name such as "Name, Version=...,
                // Culture=neutral", not a file path.
                return Assembly.Load(assemblyName);
            }
            catch (Exception ex) {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                    // Load failures are always traced at error level; the throwException flag only
                    // decides whether the caller sees them.
                    tracer.Error("Failed to load the resource assembly '{0}': {1} ({2})", assemblyName, ex.Message, ex.GetType().Name);
                }

                if (throwException) {
                    throw;
                }

                return null;
            }
        }
        #endregion
        #region OnGetResourceObject
        /// <summary>
        /// Actually loads the resource from the resource manager.
        /// </summary>
        /// <param name="resourceManager">Resource manager.</param>
        /// <param name="name">Resource name.</param>
        /// <param name="cultureInfo">Current user culture.</param>
        /// <returns>If the operation succeeded, an instance of the resource object; otherwise, a null reference.</returns>
        protected abstract T OnGetResourceObject(ResourceManager resourceManager, string name, CultureInfo cultureInfo);
        #endregion

        #region Private Fields
        private ITracer tracer;
        private string name;
        private string itemType;
        private string treePath;
        private Dictionary<string, ResourceSetInfo> registeredResources;
        private Dictionary<string, ResourceManager> loadedResources;
        private Dictionary<string, Dictionary<string, T>> resourcesCache;
        #endregion
    }
}
