using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a document.
	/// </summary>
	public interface IDocument
	{
		/// <summary>
		/// Gets the factory identifier for this document.
		/// </summary>
		/// <value>The factory identifier for this document.</value>
		string FactoryID { get; }

		/// <summary>
		/// Gets the type of this document.
		/// </summary>
		/// <value>The type type of this document.</value>
		string Type { get; }

		/// <summary>
		/// Gets the document data.
		/// </summary>
		/// <value>The document data.</value>
		object DocumentData { get; }

		/// <summary>
		/// Gets the document moniker.
		/// </summary>
		/// <value>The document moniker.</value>
		string Moniker { get; }

		/// <summary>
		/// Gets the document name.
		/// </summary>
		/// <value>The document name.</value>
		string Name { get; }

		/// <summary>
		/// Gets a value indicating whether the document is new (not saved).
		/// </summary>
		/// <value><c>true</c> if this document is new; otherwise, <c>false</c>.</value>
		bool IsNew { get; }

		/// <summary>
		/// Gets a value indicating whether the document is modified.
		/// </summary>
		/// <value><c>true</c> if this document is modified; otherwise, <c>false</c>.</value>
		bool IsModified { get; }

		/// <summary>
		/// Loads the document data.
		/// </summary>
		/// <param name="additionalParameters">Additional parameters for loading (optional).</param>
		void Load(Dictionary<string, object> additionalParameters);

		/// <summary>
		/// Saves the document data.
		/// </summary>
		/// <param name="additionalParameters">Additional parameters for saving (optional).</param>
		void Save(Dictionary<string, object> additionalParameters);

		/// <summary>
		/// Occurs when the document moniker is changed.
		/// </summary>
		event DocumentMonikerChangedEventHandler MonikerChanged;

		/// <summary>
		/// Occurs when the document name is changed.
		/// </summary>
		event DocumentNameChangedEventHandler NameChanged;

		/// <summary>
		/// Occurs when the document is reloaded.
		/// </summary>
		event DocumentReloadedEventHandler Reloaded;

		/// <summary>
		/// Occurs when data in the document is changed.
		/// </summary>
		event DocumentDataChangedEventHandler DataChanged;

		/// <summary>
		/// Occurs when the document is saved.
		/// </summary>
		event DocumentSavedEventHandler Saved;
	}
}
