using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Provides functions of command delegation. 
    /// </summary>
    public interface IFilterCommands
    {
        /// <summary>
        /// Gets the commands filter list.
        /// </summary>
        /// <value>The commands filter list.</value>
        IList<ICommandTarget> CommandFilterList { get; }

        /// <summary>
        /// Adds the command filter.
        /// </summary>
        /// <param name="commandTarget">The command target.</param>
        void AddCommandFilter(ICommandTarget commandTarget);

        /// <summary>
        /// Removes the command filter.
        /// </summary>
        /// <param name="commandTarget">The command target.</param>
        void RemoveCommandFilter(ICommandTarget commandTarget);
    }
}
