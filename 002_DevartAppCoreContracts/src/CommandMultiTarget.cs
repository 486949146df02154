using System;
using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a command target which handles commands by sent them to all command targets registered with this instance.
	/// </summary>
	public sealed class CommandMultiTarget : List<ICommandTarget>/*!*/, ICommandTarget, IDisposable
	{
		/// <summary>
		/// Creates a new instance of <see cref="CommandMultiTarget"/> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CommandMultiTarget()
		{
		} //ctor

		#region ICommandTarget Members

		/// <summary>
		/// Removes all aggregated command targets.
		/// </summary>	
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// Only the list is emptied; the contained targets are not disposed.
			Clear();
		} //Dispose
	
		/// <summary>
		/// Offers <see cref="ICommand.Update"/> method to each <see cref="ICommandTarget.UpdateCommand(ICommand,object,object)"/> method
		/// of all registered command targets or until <see langword="true"/> is returned.
		/// </summary>
		/// <remarks>
		/// When implemented in inherited classes must return <see langword="true"/> to break the chain
		/// if the <paramref name="command"/> has been updated and <see langword="false"/> otherwise. 
		/// </remarks>
		/// <param name="command">Command to update.</param>
		/// <param name="context">Custom context of command.</param>
		/// <param name="source">Source of execution.</param>
		/// <returns>
		/// <see langword="true"/> if the command has been updated.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UpdateCommand(ICommand/*!*/command, object context, object/*?*/source)
		{
			// Count is read on every pass, so a target that changes this list during a call
			// changes which targets are visited.
			for (int i = 0; i < Count; i++)
			{
				ICommandTarget commandTarget = this[i];

				// Null entries are skipped, since List allows adding null directly.
				if (commandTarget != null && commandTarget.UpdateCommand(command, context, source))
				{
					return true;
				}
			}

			return false;
		} //UpdateCommand

		/// <summary>
		/// Offers <see cref="ICommand.ExecuteCommand()"/> method to each <see cref="ICommandTarget.ExecuteCommand(ICommand,object,object)"/> method
		/// of all registered command targets or until <see langword="true"/> is returned.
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
		public bool ExecuteCommand(ICommand/*!*/command, object context, object/*?*/source)
		{
			// Targets are asked in insertion order, so an earlier target hides any later target
			// that would also handle the command.
			for (int i = 0; i < Count; i++)
			{
				ICommandTarget commandTarget = this[i];

				if (commandTarget != null && commandTarget.ExecuteCommand(command, context, source))
				{
					return true;
				}
			}

			return false;
		} //ExecuteCommand

		#endregion ICommandTarget Members
	} //CommandMultiTarget
} //Devart.AppCore.Contracts
