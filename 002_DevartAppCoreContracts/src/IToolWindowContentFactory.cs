namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a factory of tool window content.
    /// </summary>
    public interface IToolWindowContentFactory
    {
        /// <summary>
        /// Creates a new content instance for the specified window identifier.
        /// </summary>
        /// <param name="windowID">The tool window identifier.</param>
        /// <returns>A new instance of the tool window content.</returns>
        IToolWindowContent CreateContent(string windowID);
    }
}
