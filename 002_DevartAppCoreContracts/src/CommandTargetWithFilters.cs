using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a command target with command filtering functionality.
	/// </summary>
	public class CommandTargetWithFilters : CommandTarget, IFilterCommands
	{
		/// <summary>
		/// Creates a new instance of command target.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CommandTargetWithFilters()
			: base()
		{
			// The wrapper is a live read-only view, so filters added or removed later show through
			// CommandFilterList without rebuilding it.
			m_Filters = new ReadOnlyCollection<ICommandTarget>(m_ExternalCommandTargets);
		} //ctor

		/// <summary>
		/// Releases resources.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Dispose()
		{
			// The registered handlers are cleared first, then the filter list; the filters
			// themselves are not disposed.
			base.Dispose();
			m_ExternalCommandTargets.Clear();
		} //Dispose

		#region ICommandTarget Members

		/// <summary>
		/// Updates <paramref name="command"/> using data from <paramref name="context"/>.
		/// </summary>
		/// <remarks>
		/// When implemented in inherited classes must return <see langword="true"/>
		/// if the <paramref name="command"/> has been updated and <see langword="false"/> otherwise. 
		/// </remarks>
		/// <param name="command">Command to update.</param>
		/// <param name="context">Custom context of command.</param>
		/// <param name="source">Source of execution.</param>
		/// <returns>
		/// <see langword="true"/> if the command has been updated.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool UpdateCommand(ICommand command, object context, object/*?*/source)
		{
			//to handle the command by the command filter with the lowest priority

			if (m_ExternalCommandTargets.UpdateCommand(command, context, source))
			{
				// Filters take precedence over this target's own handlers; the first filter that
				// returns true stops the search, and the registered handlers are not consulted.
				return true;
			}

			//or proceed as normally

			return base.UpdateCommand(command, context, source);
		} //UpdateCommand

		/// <summary>
		/// Executes <paramref name="command"/> using data from <paramref name="context"/>.
		/// </summary>
		/// <remarks>
		/// When implemented in inherited classes must return <see langword="true"/>
		/// if the <paramref name="command"/> has been handled and <see langword="false"/> otherwise. 
		/// </remarks>
		/// <param name="command">Command to execute.</param>
		/// <param name="context">Custom context of command.</param>
		/// <param name="source">Source of execution.</param>
		/// <returns>
		/// <see langword="true"/> if the command has been executed.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool ExecuteCommand(ICommand command, object context, object/*?*/source)
		{
			//to handle the command by the command filter with the lowest priority

			if (m_ExternalCommandTargets.ExecuteCommand(command, context, source))
			{
				// The order is the same as for update, so a filter can take over execution of a
				// command that this target also registers.
				return true;
			}

			//or proceed as normally

			return base.ExecuteCommand(command, context, source);
		} //ExecuteCommand

		#endregion ICommandTarget Members

		#region IFilterCommands Members

		/// <summary>
		/// Gets the list of external command targets.
		/// </summary>
		/// <remarks>
		/// This property supports only <see cref="IList&lt;T&gt;.Count"/> property, <see cref="IList&lt;T&gt;.this"/> method and <see cref="IEnumerable&lt;T&gt;"/> handling.
		/// </remarks>
		/// <value>The list of external command targets.</value>
		public IList<ICommandTarget> CommandFilterList
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Callers get the read-only view, so filters can only be changed through
				// AddCommandFilter and RemoveCommandFilter.
				return m_Filters;
			}
		} //CommandFilterList

		/// <summary>
		/// Adds external command target to the list of command targets.
		/// </summary>
		/// <param name="commandTarget">An instance of <see cref="ICommandTarget"/> interface to add to the list.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AddCommandFilter(ICommandTarget commandTarget)
		{
			if (commandTarget == null)
			{
				throw new ArgumentNullException("commandTarget");
			}

			// Duplicates are not checked, so a target added twice is asked twice and needs two
			// removals.
			m_ExternalCommandTargets.Add(commandTarget);
		} //AddCommandFilter

		/// <summary>
		/// Removes external command target from the list of command targets.
		/// </summary>
		/// <param name="commandTarget">An instance of <see cref="ICommandTarget"/> interface to remove from the list.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RemoveCommandFilter(ICommandTarget commandTarget)
		{
			if (commandTarget == null)
			{
				throw new ArgumentNullException("commandTarget");
			}

			// Only the first occurrence is removed, and a target that is not in the list is
			// ignored without an error.
			m_ExternalCommandTargets.Remove(commandTarget);
		} //RemoveCommandFilter

		#endregion IFilterCommands Members

		/// <summary>
		/// Stores the list of external command targets.
		/// </summary>
		private CommandMultiTarget/*!*/ m_ExternalCommandTargets = new CommandMultiTarget();

		/// <summary>
		/// Stores the read-only copy of a list of external command targets.
		/// </summary>
		private ReadOnlyCollection<ICommandTarget>/*!*/ m_Filters;
	} //CommandTargetWithFilters
} //Devart.AppCore.Contracts
