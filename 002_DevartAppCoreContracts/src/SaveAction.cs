namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Defines a behavior of the editor when they are closed.
    /// </summary>
    public enum SaveAction
    {
        /// <summary>
        /// Discards all changes made to the document.
        /// </summary>
        Discard,
        /// <summary>
        /// Saves changes made to the document without user prompting.
        /// </summary>
        Save,
        /// <summary>
        /// Prompts the user to save changes made to the document.
        /// </summary>
        Prompt,
        /// <summary>
        /// Saves changes made to the document even if there haven't been any changes.
        /// </summary>
        Force,
        /// <summary>
        /// Prompts the user to specify a path for saving the file.
        /// </summary>
        ChooseDestination
    }
}
