namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Supports image resource management.
    /// </summary>
    public interface IImageResourceManager
    {
        /// <summary>
        /// Adds a set of image resources.
        /// </summary>
        /// <param name="setID">An identifier of the resource set.</param>
        /// <param name="assemblyName">The assembly containing resource set.</param>
        /// <param name="baseName">The base resource name.</param>
        void AddResourceSet(string setID, string assemblyName, string baseName);

        /// <summary>
        /// Retrieves an image from the specified resource set.
        /// </summary>
        /// <param name="setID">An identifier of the resource set.</param>
        /// <param name="name">The resource name (image without extension).</param>
        /// <returns>An image for the window icon or the context menu item.</returns>
        object GetImage(string setID, string name);

        /// <summary>
        /// Retrieves an image from the specified resource.
        /// </summary>
        /// <param name="resourcePath">
        /// An sequence of slash separated fields. The first field is
        /// supposed as the resource set identifier and the second one
        /// as the resource name (image without extension).
        /// </param>
        /// <returns>An image for the window icon or the context menu item.</returns>
        object GetImage(string resourcePath);

        /// <summary>
        /// Retrieves an image from the specified resource.
        /// </summary>
        /// <param name="resourcePath">
        /// An sequence of slash separated fields. The first field is
        /// supposed as the resource set identifier and the second one
        /// as the resource name (image without extension).
        /// </param>
        /// <param name="scale">
        /// Output. The source image dimensions are divided to this
        /// factor immediately after resource uploading.
        /// </param>
        /// <returns>An image for the window icon or the context menu item.</returns>
        object GetImage(string resourcePath, ref double scale);

        /// <summary>
        /// Gets the image from the specified resource.
        /// </summary>
        /// <param name="setID">The resource set identifier.</param>
        /// <param name="name">The resource name.</param>
        /// <returns>An image for the window icon or the context menu item.</returns>
        object TryGetImage(string setID, string name);
    }
}
