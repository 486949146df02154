namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a delegate that is used for <see cref="ICommandTarget.ExecuteCommand(ICommand,object,object)"/>
    /// notification.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="context">The command context.</param>
    /// <param name="source">The command source.</param>
    public delegate bool ExecuteCommandDelegate(ICommand command, object context, object source);
}
