using System.IO;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a data tree.
    /// </summary>
    public interface IDataTree : IDataNode
    {
        /// <summary>
        /// Loads a file from the file system.
        /// </summary>
        /// <param name="filePath">A file name.</param>
        void Load(string filePath);

        /// <summary>
        /// Loads from stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        void Load(Stream stream);

        /// <summary>
        /// Saves data to the file.
        /// </summary>
        /// <param name="filePath">A file name.</param>
        void Save(string filePath);

        /// <summary>
        /// Saves data to stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        void Save(Stream stream);

        /// <summary>
        /// Gets the node by its path.
        /// </summary>
        /// <param name="root">The root node.</param>
        /// <param name="path">The node path.</param>
        /// <returns>
        /// The instance of the <see cref="IDataNode"/> class representing node with
        /// the specified path.
        /// </returns>
        IDataNode GetNode(IDataNode root, string path);

        /// <summary>
        /// Attempt to gets node with the specified path.
        /// </summary>
        /// <param name="root">The root node.</param>
        /// <param name="path">The node path.</param>
        /// <param name="result">The instance of the <see cref="IDataNode"/> class representing node with
        /// the specified path.</param>
        /// <returns>True if succeeds; otherwise, false.</returns>
        bool TryGetNode(IDataNode root, string path, out IDataNode result);
    }
}
