namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a command visible to the end user of the program.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Gets the unique identifier of the command.
        /// </summary>
        /// <value>The unique identifier of the command.</value>
        string UID { get; }

        /// <summary>
        /// Gets the command name (the usual UID limitations are imposed).
        /// </summary>
        /// <value>The command name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the command group.
        /// </summary>
        /// <value>The command group.</value>
        string Group { get; }

        /// <summary>
        /// Gets the plug-in identifier.
        /// </summary>
        /// <value>The plug-in identifier.</value>
        string PluginID { get; }

        /// <summary>
        /// Gets or sets the command text.
        /// </summary>
        /// <value>The command text.</value>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the hint.
        /// </summary>
        /// <value>The hint.</value>
        string Hint { get; set; }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        string Icon { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the command is visible.
        /// </summary>
        /// <value>True if the command is visible; otherwise, false.</value>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ICommand"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the command is checked.
        /// </summary>
        /// <value>True if the command is checked; otherwise, false.</value>
        bool Checked { get; set; }
    }
}
