using System;
using System.Globalization;
using System.Resources;
using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore.Services {
    /// <summary>
    /// Implementation of the String resource manager.
    /// </summary>
    internal sealed class StringResourceManager : ResourceManagerBase<string>, IStringResourceManager {
        #region StringResourceManager
        /// <summary>
        /// Initializes a new instance of the StringResourceManager type.
        /// </summary>
        /// <param name="tracer">Tracing handler.</param>
        internal StringResourceManager(ITracer tracer) : base(tracer, "String Resource Manager", "StringSet", "/Resources/Strings") { }
        #endregion

        #region IStringResourceManager Members

        #region GetString
        /// <summary>
        /// Gets a localized string.
        /// </summary>
        /// <param name="setID">Set identifier.</param>
        /// <param name="name">String name.</param>
        /// <returns>Localized string.</returns>
        /// <exception cref="ArgumentNullException">The parameter <paramref name="setID"/> or <paramref name="name"/> is a null reference or an empty string.</exception>
        public string GetString(string setID, string name) {
            // Throws when the set is unregistered, the assembly fails to load, or the entry is
            // missing.
            return GetResourceObject(setID, name, true);
        }
        #endregion
        #region TryGetString
        /// <summary>
        /// Gets a localized string.
        /// </summary>
        /// <param name="setID">Set identifier.</param>
        /// <param name="name">String name.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Localized string.</returns>
        public string TryGetString(string setID, string name, string defaultValue) {
            // Never throws for a missing set, assembly or entry, but still throws
            // ArgumentNullException for a null or empty setID or name.
            string ret = GetResourceObject(setID, name, false);
            if (ret == null) {
                ret = defaultValue;
            }
            return ret;
        }
        #endregion
        #region GetString
        /// <summary>
        /// Gets a localized string.
        /// </summary>
        /// <param name="resourcePath">The full path to a resource.</param>
        /// <returns>If the operation succeeded, localized string; otherwise, the <paramref name="resourcePath"/> string.</returns>
        public string GetString(string resourcePath) {
            string res = GetResourceObjectByPath(resourcePath);
            // An empty localized string is also replaced, so blank entries show the requested path
            // instead of nothing.
            if (string.IsNullOrEmpty(res)) {
                res = resourcePath;
            }
            return res;
        }
        #endregion
        #endregion

        #region Overrides ResourceManagerBase<string>
        protected override string OnGetResourceObject(ResourceManager resourceManager, string name, CultureInfo cultureInfo) {
            // ResourceManager.GetString throws InvalidOperationException for a non-string entry;
            // the base class catches it and treats it as a failure.
            return resourceManager.GetString(name, cultureInfo);
        }
        #endregion
    }
}
