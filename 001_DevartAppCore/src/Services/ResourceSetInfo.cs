namespace Devart.AppCore.Services {
    /// <summary>
    /// Holds one registered resource set: the set identifier plus the base name and assembly name
    /// used to build its ResourceManager on first use.
    /// </summary>
    internal sealed class ResourceSetInfo {
        /// <summary>
        /// Instantiates a resource set info.
        /// </summary>
        /// <param name="id">Set identifier.</param>
        /// <param name="baseName">Resource base name.</param>
        /// <param name="assemblyName">Assembly name.</param>
        public ResourceSetInfo(string id, string baseName, string assemblyName) {
            ID = id;
            BaseName = baseName;
            AssemblyName = assemblyName;
        }

        internal readonly string ID;
        internal readonly string BaseName;
        internal readonly string AssemblyName;
    }
}
