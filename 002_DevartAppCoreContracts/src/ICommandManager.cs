using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Provides command management functions.
    /// </summary>
    public interface ICommandManager : ICommandTarget, IFilterCommands
    {
        /// <summary>
        /// Gets the list of available commands.
        /// </summary>
        /// <value>The list of available commands.</value>
        ICollection<ICommand> CommandList { get; }

        /// <summary>
        /// Gets the list of available commands groups.
        /// </summary>
        /// <value>The list of available commands groups.</value>
        ICollection<ICommandGroup> GroupList { get; }

        /// <summary>
        /// Returns the command with the specified identifier.
        /// </summary>
        /// <param name="commandUID">An identifier of the command.</param>
        /// <returns>
        /// The instance of the <see cref="ICommand"/> class representing the command with
        /// the specified identifier. Returns null if a command is not found.
        /// </returns>
        ICommand GetCommand(string commandUID);

        /// <summary>
        /// Attempts to get a command with the specified identifier.
        /// </summary>
        /// <param name="commandUID">An identifier of the command.</param>
        /// <param name="command">
        /// When the method returns, contains the  <see cref="ICommand"/> object that corresponds
        /// to the specified command identifier, if the found is successful, or the null reference
        /// if the operation failed. This parameter is passed uninitialized.</param>
        /// <returns>true if a command was found; otherwise, false.</returns>
        bool TryGetCommand(string commandUID, out ICommand command);

        /// <summary>
        /// Returns the definition of a command group with the specified name (UIDName).
        /// </summary>
        /// <param name="groupName">The name of the group (UIDName).</param>
        /// <returns>
        /// An instance of the <see cref="ICommandGroup"/> that represents the definition of
        /// the specified command group. Returns null if a group is not found.
        /// </returns>
        ICommandGroup GetCommandGroup(string groupName);

        /// <summary>
        /// Attempts to get a definition of a commands group with the specified name (UIDName).
        /// </summary>
        /// <param name="groupName">The name of the group (UIDName).</param>
        /// <param name="group">
        /// When the method returns, contains the  <see cref="ICommandGroup"/> object
        /// that corresponds to the definition of the group with the specified name,
        /// if the found is successful, or the null reference
        /// if the operation failed. This parameter is passed uninitialized.
        /// </param>
        /// <returns>true if a group was found; otherwise, false.</returns>
        bool TryGetCommandGroup(string groupName, out ICommandGroup group);

        /// <summary>
        /// Registers a command group.
        /// </summary>
        /// <param name="groupName">The name of the group (UIDName).</param>
        /// <param name="groupText">The user interface element name.</param>
        void RegisterGroup(string groupName, string groupText);

        /// <summary>
        /// Adds a command.
        /// </summary>
        /// <param name="commandUID">The unique identifier of the command.</param>
        /// <param name="pluginId">The plug-in identifier.</param>
        /// <param name="text">The command text.</param>
        /// <param name="hint">The hint.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="flags">The command flags.</param>
        /// <returns>An instance of the <see cref="ICommand"/> that represents the added command.</returns>
        ICommand AddCommand(string commandUID, string pluginId, 
                    string text, string hint, string icon, CommandFlags flags);

        /// <summary>
        /// Removes a command.
        /// </summary>
        /// <param name="commandUID">The unique identifier of the command.</param>
        void RemoveCommand(string commandUID);

        /// <summary>
        /// Returns the first command target that is responsible for
        /// execution and update of its target command.
        /// </summary>
        /// <param name="command">The target command.</param>
        /// <returns>
        /// Returns null if a command target with the specified identifier is not found.
        /// </returns>
        ICommandTarget GetDefaultCommandTarget(ICommand command);
    }
}
