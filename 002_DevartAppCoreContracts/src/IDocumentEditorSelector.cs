using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Provides algorithm for editor selection.
    /// </summary>
    public interface IDocumentEditorSelector
    {
        /// <summary>
        /// Gets the list of the editors, suitable for editing a document with the specified document type and moniker.
        /// </summary>
        /// <param name="documentType">Type of the document.</param>
        /// <param name="moniker">The document moniker.</param>
        /// <returns>
        /// The list of the <see cref="EditorPriority"/> instances describing suitable editors, and their priority.
        /// </returns>
        IList<EditorPriority> SelectEditors(string documentType, string moniker);
    }
}
