using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Provides methods of the document editor management.
	/// </summary>
	[ServiceId("Editors")]
	public interface IDocumentEditorManager
	{
		/// <summary>
		/// Gets the list of the editors, suitable for editing a document with the specified
		/// document type and moniker.
		/// </summary>
		/// <param name="documentType">Type of the document.</param>
		/// <param name="documentMoniker">The document moniker.</param>
		/// <returns>
		/// The list of the <see cref="EditorPriority"/> instances describing
		/// suitable editors, and their priority.
		/// </returns>
		IList<EditorPriority> SelectEditors(string documentType, string documentMoniker);

		/// <summary>
		/// Gets the document editor factory by its identifier.
		/// </summary>
		/// <param name="factoryID">The editor factory identifier.</param>
		/// <returns>An instance of the document editor factory.</returns>
		IDocumentEditorFactory GetEditorFactory(string factoryID);

		/// <summary>
		/// Gets the document editor factory for the editor with the specified
		/// identifier.
		/// </summary>
		/// <param name="editorID">The editor identifier.</param>
		/// <returns>An instance of the document editor factory.</returns>
		IDocumentEditorFactory GetFactoryByEditorID(string editorID);

		/// <summary>
		/// Gets the information about the specified editor.
		/// </summary>
		/// <param name="editorID">The editor identifier.</param>
		/// <returns>An instance of the editor information.</returns>
		IDocumentEditorInfo GetEditorInfo(string editorID);
	}
}
