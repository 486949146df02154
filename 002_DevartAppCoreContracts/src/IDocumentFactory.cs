using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Defines methods of document instances creation.
    /// </summary>
    public interface IDocumentFactory
    {
        /// <summary>
        /// Creates a new document instance.
        /// </summary>
        /// <param name="documentType">Type of the document.</param>
        /// <param name="moniker">A document moniker.</param>
        /// <param name="createNew">Specifies whether a new document should be created.</param>
        /// <param name="suggestedName">The suggested document name.</param>
        /// <param name="additionalParameters">Additional parameters for loading (optional).</param>
        /// <returns>The instance of the classes supporting <see cref="IDocument"/> interface.</returns>
        IDocument CreateDocument(string documentType, string moniker, bool createNew,
                            string suggestedName, Dictionary<string, object> additionalParameters);
     }
}
