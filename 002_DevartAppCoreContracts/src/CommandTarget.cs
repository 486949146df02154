using System;
using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a default command target.
	/// </summary>
	public class CommandTarget : ICommandTarget, IDisposable
	{
		/// <summary>
		/// Creates a new instance of command target.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CommandTarget()
		{
		} //ctor

		/// <summary>
		/// Releases resources.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void Dispose()
		{
			// Only the registrations are dropped; the delegates themselves are not disposed, and
			// the instance can be registered into again afterwards.
			m_Targets.Clear();
		} //Dispose
	
		#region Register Functions

		/// <summary>
		/// Registers handlers for a command.
		/// </summary>
		/// <param name="commandUID">The command handled by this instance of command target.</param>
		/// <param name="execute">The execution handler.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RegisterHandlers(string commandUID, ExecuteCommandDelegate execute)
		{
			// Commands registered without an update handler are always shown as visible, enabled
			// and unchecked.
			RegisterHandlers(commandUID, execute, CommandTarget.s_SimpleUpdate);
		} //RegisterHandlers
		
		/// <summary>
		/// Registers handlers for a command.
		/// </summary>
		/// <param name="commandUID">The command handled by this instance of command target.</param>
		/// <param name="execute">The execution handler.</param>
		/// <param name="update">The update handler.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RegisterHandlers(string commandUID, ExecuteCommandDelegate execute, UpdateCommandDelegate update)
		{
			//arguments validation

			if (string.IsNullOrEmpty(commandUID))
			{
				throw new ArgumentNullException("commandUID");
			}

			if (execute == null)
			{
				throw new ArgumentNullException("execute");
			}

			if (update == null)
			{
				throw new ArgumentNullException("update");
			}

			//the list of targets contains no more than one set, for one command UID
			
			if (m_Targets.ContainsKey(commandUID))
			{
				// A second registration for the same UID is an error instead of replacing the
				// first, so the handlers that are in place never change silently.
				throw new ArgumentException(string.Format("Handlers for command '{0}' are already registered.", commandUID));
			}

			//add target

			m_Targets.Add(
				commandUID,
				new KeyValuePair<UpdateCommandDelegate, ExecuteCommandDelegate>(update, execute)
			);
		} //RegisterHandlers

		#endregion Register Functions

		#region Update Functions

		/// <summary>
		/// An update handler that always returns true and makes command visible and enabled.
		/// </summary>
		/// <param name="command">Command to update.</param>
		/// <param name="context">Custom context of command.</param>
		/// <param name="source">Source of execution.</param>
		/// <returns>Value of <see langword="true"/>.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool SimpleUpdate(ICommand command, object context, object source)
		{
			// Checked is reset on every update, so a command using the default handler never keeps
			// a checked state.
			command.Visible = true;
			command.Enabled = true;
			command.Checked = false;
			return true;
		} //SimpleUpdate

		#endregion Update Functions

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
		public virtual bool UpdateCommand(ICommand command, object context, object/*?*/source)
		{
			//find target

			KeyValuePair<UpdateCommandDelegate, ExecuteCommandDelegate> target;
			
			// Lookup is by the command UID with ordinal, case-sensitive comparison; an unknown UID
			// returns false so an outer chain can offer the command to others.
			if (!m_Targets.TryGetValue(command.UID, out target))
			{
				return false;
			}

			//update command

			return target.Key(command, context, source);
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
		public virtual bool ExecuteCommand(ICommand command, object context, object/*?*/source)
		{
			//find target

			KeyValuePair<UpdateCommandDelegate, ExecuteCommandDelegate> target;

			// A null command throws here, because its UID is read before any check.
			if (!m_Targets.TryGetValue(command.UID, out target))
			{
				return false;
			}

			//execute command

			return target.Value(command, context, source);
		} //ExecuteCommand

		#endregion ICommandTarget Members

		/// <summary>
		/// The key of each pair is the update handler and the value is the execute handler; the
		/// pair order must stay in step with UpdateCommand and ExecuteCommand.
		/// </summary>
		private Dictionary<string, KeyValuePair<UpdateCommandDelegate, ExecuteCommandDelegate>>/*!*/ m_Targets = new Dictionary<string, KeyValuePair<UpdateCommandDelegate, ExecuteCommandDelegate>>();

		private static readonly UpdateCommandDelegate s_SimpleUpdate = new UpdateCommandDelegate(SimpleUpdate);
	} //CommandTarget
} //Devart.AppCore.Contracts
