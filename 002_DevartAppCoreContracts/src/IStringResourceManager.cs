namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Supports string resource management.
    /// </summary>
    public interface IStringResourceManager
    {
        /// <summary>
        /// Adds a set of string resources.
        /// </summary>
        /// <param name="setID">An identifier of the resource set.</param>
        /// <param name="assemblyName">The assembly containing resource set.</param>
        /// <param name="baseName">The base resource name.</param>
        void AddResourceSet(string setID, string assemblyName, string baseName);

        /// <summary>
        /// Retrieves a string from the specified resource set.
        /// </summary>
        /// <param name="setID">An identifier of the resource set.</param>
        /// <param name="name">The resource name inside specified resource set.</param>
        /// <returns>A string assigned to the specified resource.</returns>
        string GetString(string setID, string name);

        /// <summary>
        /// Retrieves a string from the specified resource.
        /// </summary>
        /// <param name="resourcePath">
        /// An sequence of slash separated fields. The first field is
        /// supposed as the resource set identifier and the second one
        /// as the resource name inside specified resource set.
        /// </param>
        /// <returns>A string assigned to the specified resource.</returns>
        string GetString(string resourcePath);

		/// <summary>
		/// Gets the string from resource.
		/// </summary>
		/// <param name="setID">The string set identifier.</param>
		/// <param name="name">The string name.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>
		/// A string assigned to the specified resource or a value of <paramref name="defaultValue"/>.
		/// </returns>
        string TryGetString(string setID, string name, string defaultValue);
    }
}
