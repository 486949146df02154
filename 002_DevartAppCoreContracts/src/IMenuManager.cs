namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Supports menu management.
    /// </summary>
    public interface IMenuManager
    {
        /// <summary>
        /// Shows the context menu.
        /// </summary>
        /// <param name="path">The pass to the menu root item.</param>
        /// <param name="left">The screen horizontal coordinate (top-left menu corner is expected).</param>
        /// <param name="top">The screen vertical coordinate (top-left menu corner is expected).</param>
        void ShowContextMenu(string path, int left, int top);
    }
}
