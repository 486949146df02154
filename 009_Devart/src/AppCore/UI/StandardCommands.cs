namespace Devart.AppCore.UI {
	/// <summary>
	/// Contains a set of predefined commands.
	/// </summary>
	public static class StandardCommands {
		/// <summary>
		/// Cuts the current selection.
		/// </summary>
		public const string Cut = "Standard.Cut";
		/// <summary>
		/// Copies the current selection.
		/// </summary>
		public const string Copy = "Standard.Copy";
		/// <summary>
		/// Pastes the clipboard content.
		/// </summary>
		public const string Paste = "Standard.Paste";
		/// <summary>
		/// Undoes the latest action.
		/// </summary>
		public const string Undo = "Standard.Undo";
		/// <summary>
		/// Redoes the latest action.
		/// </summary>
		public const string Redo = "Standard.Redo";
		/// <summary>
		/// Deletes the current selection.
		/// </summary>
		public const string Delete = "Standard.Delete";
		/// <summary>
		/// Searches the content.
		/// </summary>
		public const string Find = "Standard.Find";
		/// <summary>
		/// Searches and replaces the content.
		/// </summary>
		public const string Replace = "Standard.Replace";
		/// <summary>
		/// Opens a help topic.
		/// </summary>
		public const string Help = "Standard.Help";
		/// <summary>
		/// Selects all the content.
		/// </summary>
		public const string SelectAll = "Standard.SelectAll";
		/// <summary>
		/// Creates a new document.
		/// </summary>
		public const string New = "Standard.New";
		/// <summary>
		/// Loads a document.
		/// </summary>
		public const string Open = "Standard.Open";
		/// <summary>
		/// Saves the current document.
		/// </summary>
		public const string Save = "Standard.Save";
		/// <summary>
		/// Saves the current document with another name.
		/// </summary>
		public const string SaveAs = "Standard.SaveAs";
		/// <summary>
		/// Opens the print dialog.
		/// </summary>
		public const string Print = "Standard.Print";
		/// <summary>
		/// Cancels printing.
		/// </summary>
		public const string CancelPrint = "Standard.CancelPrint";
		/// <summary>
		/// Shows the print preview dialog.
		/// </summary>
		public const string PrintPreview = "Standard.PrintPreview";
		/// <summary>
		/// Closes a document.
		/// </summary>
		public const string Close = "Standard.Close";
		/// <summary>
		/// Closes all the documents.
		/// </summary>
		public const string CloseAll = "Standard.CloseAll";
		/// <summary>
		/// Shows document properties.
		/// </summary>
		public const string Properties = "Standard.Properties";
		/// <summary>
		/// Opens context menu.
		/// </summary>
		public const string ContextMenu = "Standard.ContextMenu";
		/// <summary>
		/// Exits the current application.
		/// </summary>
		public const string Exit = "Standard.Exit";
	}
}
