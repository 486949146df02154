using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Provides top-level user interface actions. These actions frequently concern the
    /// currently focused or highlighted document.
    /// </summary>
    public interface IShell
    {
        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The instance of the open window (or null if a document cannot be opened).</returns>
        IWindow OpenFile(string filePath);

        /// <summary>
        /// Creates the new editor.
        /// </summary>
        /// <param name="moniker">The document moniker.</param>
        /// <param name="docName">The document name.</param>
        /// <param name="desiredEditorID">The desired editor identifier.</param>
        /// <param name="additionalParameters">The document additional parameters.</param>
        /// <returns>The instance of the new editor window.</returns>
        IWindow CreateNewEditor(string moniker, string docName, string desiredEditorID,
                            Dictionary<string, object> additionalParameters);

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="window">The document window.</param>
        /// <returns>
        /// Returns the query result. If this value is true, then the action was confirmed (the target
        /// document has been saved), otherwise, the action was cancelled (the target object was not modified).
        /// </returns>
        bool SaveDocument(IWindow window);

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="window">The document window.</param>
        /// <param name="saveAction">The save action.</param>
        /// <returns>
        /// Returns the query result. If this value is true, then the action was confirmed (the target
        /// document has been saved), otherwise, the action was cancelled (the target object was not modified).
        /// </returns>
        bool SaveDocument(IWindow window, SaveAction saveAction);

		/// <summary>
		/// Saves the document.
		/// </summary>
		/// <param name="window">The document window.</param>
		/// <param name="saveAction">The save action.</param>
		/// <param name="additionalParameters">Parameters for save operation.</param>
		/// <returns>
		/// Returns the query result. If this value is true, then the action was confirmed (the target
		/// document has been saved), otherwise, the action was cancelled (the target object was not modified).
		/// </returns>
		bool SaveDocument(IWindow window, SaveAction saveAction, Dictionary<string, object> additionalParameters);

		/// <summary>
		/// Saves the documents.
		/// </summary>
		/// <param name="windows">The document windows collection.</param>
		/// <returns>
		/// Returns the query result. If this value is true, then the action was confirmed (the target
		/// documents has been saved), otherwise, the action was cancelled (the target objects was not modified).
		/// </returns>
		bool SaveDocuments(IList<IWindow> windows);

        /// <summary>
        /// Saves the documents.
        /// </summary>
        /// <param name="windows">The document windows collection.</param>
        /// <param name="saveAction">The save action.</param>
        /// <returns>
        /// Returns the query result. If this value is true, then the action was confirmed (the target
        /// documents has been saved), otherwise, the action was cancelled (the target objects was not modified).
        /// </returns>
        bool SaveDocuments(IList<IWindow> windows, SaveAction saveAction);

        /// <summary>
        /// Closes the specified window.
        /// </summary>
        /// <returns>False if window has not been closed for the necessary.</returns>
        bool CloseWindow(IWindow window);

        /// <summary>
        /// Closes the specified window.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="saveAction">The save action.</param>
        /// <returns>False if window has not been closed for the necessary.</returns>
        bool CloseWindow(IWindow window, SaveAction saveAction);

		/// <summary>
		/// Closes the specified window.
		/// </summary>
		/// <param name="window">The window.</param>
		/// <param name="saveAction">The save action.</param>
		/// <param name="additionalParameters">Parameters for save operation.</param>
		/// <returns>False if window has not been closed for the necessary.</returns>
		bool CloseWindow(IWindow window, SaveAction saveAction, Dictionary<string, object> additionalParameters);

        /// <summary>
        /// Closes the windows.
        /// </summary>
        /// <param name="windows">The windows.</param>
        /// <returns>False if some window has not been closed for the necessary.</returns>
		bool CloseWindows(IList<IWindow> windows);

		/// <summary>
		/// Closes the windows.
		/// </summary>
		/// <param name="windows">The windows.</param>
		/// <param name="saveAction">The save action.</param>
		/// <returns>False if some window has not been closed for the necessary.</returns>
		bool CloseWindows(IList<IWindow> windows, SaveAction saveAction);

        /// <summary>
        /// Closes all windows.
        /// </summary>
        /// <returns>False if some window has not been closed for the necessary.</returns>
        bool CloseAllWindows();

        /// <summary>
        /// Closes all windows.
        /// </summary>
        /// <param name="saveAction">The save action.</param>
        /// <returns>False if some window has not been closed for the necessary.</returns>
        bool CloseAllWindows(SaveAction saveAction);
    }
}
