using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents an object that provides algorithms for document type detection.
	/// </summary>
	public interface IDocumentTypeDetector
	{
		/// <summary>
		/// Gets the document type for the specified moniker.
		/// </summary>
		/// <param name="moniker">The document moniker.</param>
		/// <returns>The list of type identifiers.</returns>
		IList<string> DetectTypes(string moniker);
	}
}
