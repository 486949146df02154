namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the information about the editor.
	/// </summary>
	public interface IDocumentEditorInfo
	{
		/// <summary>
		/// Gets the editor identifier.
		/// </summary>
		/// <value>The editor identifier.</value>
		string EditorID { get; }

		/// <summary>
		/// Gets the editor factory identifier.
		/// </summary>
		/// <value>The factory identifier.</value>
		string FactoryID { get; }

		/// <summary>
		/// Gets the name of the editor.
		/// </summary>
		/// <value>The name of the editor.</value>
		string Name { get; }

		/// <summary>
		/// Gets the icon for this editor.
		/// </summary>
		/// <value>The icon for this editor.</value>
		string Icon { get; }

		/// <summary>
		/// Gets the name of the logical view of the document that
		/// the editor is created for.
		/// </summary>
		/// <value>The name of the logical view of the document that
		/// the editor is created for.</value>
		string LogicalView { get; }

		/// <summary>
		/// Gets the name of the logical view of the document
		/// that the editor is created for (the name to be visible to an end user).
		/// </summary>
		/// <value>The name of the logical view of the document
		/// that the editor is created for.</value>
		string LogicalViewName { get; }
	}
}
