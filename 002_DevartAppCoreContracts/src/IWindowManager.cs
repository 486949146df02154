using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Provides methods of the window management.
    /// </summary>
    public interface IWindowManager
    {
        /// <summary>
        /// Gets the main window.
        /// </summary>
        /// <value>The main window.</value>
        IWindow MainWindow { get; }

        /// <summary>
        /// Gets the active window.
        /// </summary>
        /// <value>The active window.</value>
        IWindow ActiveWindow { get; }

        /// <summary>
        /// Gets the active window if the active object is a document window.
        /// and if <see cref="ActiveWindow"/> nested in some product specific window.
        /// </summary>
        /// <value>The active document window.</value>
        IWindow ActiveDocumentWindow { get; }

        /// <summary>
        /// Gets the opened docment windows list.
        /// </summary>
        /// <value>The opened docment windows list.</value>
        IList<IWindow> OpenedWindows { get; }

        /// <summary>
        /// Shows the tool window.
        /// </summary>
        /// <param name="id">The tool window identifier.</param>
        /// <param name="activate">if set to <c>true</c> the tool window will be activated.</param>
        void ShowToolWindow(string id, bool activate);

        /// <summary>
        /// Finds the tool window.
        /// </summary>
        /// <param name="id">The tool window identifier.</param>
        /// <returns>An instance of the <see cref="IToolWindow"/> is found directly.</returns>
        IToolWindow FindToolWindow(string id);

        /// <summary>
        /// Creates the document window.
        /// </summary>
        /// <param name="content">The document window content.</param>
        /// <returns>The instance of the document window descriptor.</returns>
        IWindow CreateDocumentWindow(IDocumentWindowContent content);
    }
}
