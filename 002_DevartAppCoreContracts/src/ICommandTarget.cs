namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents an object to that forwards <see cref="UpdateCommandDelegate"/> and 
    /// <see cref="ExecuteCommandDelegate"/> calls.
    /// </summary>
    public interface ICommandTarget
    {
        /// <summary>
        /// Updates the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="context">The command context.</param>
        /// <param name="source">The command source.</param>
        bool UpdateCommand(ICommand command, object context, object source);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="context">The command context.</param>
        /// <param name="source">The command source.</param>
        bool ExecuteCommand(ICommand command, object context, object source);
    }
}
