using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a file based document.
    /// </summary>
    public interface IFileDocument : IDocument
    {
        /// <summary>
        /// Gets the current format information.
        /// </summary>
        /// <value>The current format information.</value>
        BriefFileFormatInfo CurrentFormat { get; }

        /// <summary>
        /// Gets the brief information for all supported file formats.
        /// </summary>
        /// <value>The brief information for all supported file formats.</value>
        IList<BriefFileFormatInfo> SupportedFileFormats { get; }

        /// <summary>
        /// Loads the document.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="additionalParameters">Additional parameters for loading (optional).</param>
        void Load(string filePath, Dictionary<string, object> additionalParameters);

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="targetFilePath">The target file path.</param>
        /// <param name="targetFormat">The target format.</param>
        /// <param name="additionalParameters">Additional parameters for saving (optional).</param>
        void Save(string targetFilePath, string targetFormat, Dictionary<string, object> additionalParameters);
    }
}
