namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a group of commands visible to the end user of the program.
    /// </summary>
    public interface ICommandGroup
    {
        /// <summary>
        /// Gets the unique identifier (name) of the command group (UIDName).
        /// </summary>
        /// <value>The unique identifier (name) of the command group (UIDName).</value>
        string Name { get; }

        /// <summary>
        /// Gets the text of the current group of commands (the user interface element name).
        /// </summary>
        /// <value>The text of the current group of commands (the user interface element name).</value>
        string Text { get; }
    }
}
