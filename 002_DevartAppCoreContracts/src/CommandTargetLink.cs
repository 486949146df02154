using System;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a linked command target.
	/// </summary>
	public sealed class CommandTargetLink : ICommandTarget, IDisposable
	{
		/// <summary>
		/// Creates a new link to command target.
		/// </summary>
		/// <param name="targetProvider">
		/// Command target provider. This parameter must be one of the following:
		/// <list type="bullet">
		/// <term><see cref="ICommandTarget"/> instance</term>
		/// <term><see cref="IServiceProvider"/> instance</term>
		/// </list>
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CommandTargetLink(object targetProvider)
		{
			// Only the type is checked at the first use, not here, so a provider that is neither
			// interface leaves the link handling nothing.
			if (targetProvider == null)
			{
				throw new ArgumentNullException("targetProvider");
			}

			m_Provider = targetProvider;
		} //ctor

		/// <summary>
		/// Creates a new link to command target.
		/// </summary>
		/// <param name="initDelegate">
		/// A <see cref="Func&lt;T1,T2&gt;"/> delegate which takes <paramref name="initParameter"/> and produces <see cref="ICommandTarget"/> instance when it's required.
		/// </param>
		/// <param name="initParameter">Initialization parameter.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CommandTargetLink(Func<object, object>/*!*/initDelegate, object initParameter)
		{
			if (initDelegate == null)
			{
				// The parameter name reported differs from the actual parameter name
				// "initDelegate".
				throw new ArgumentNullException("initAction");
			}

			// The provider stays null until the first execute, so the target is created lazily by
			// the delegate.
			m_SdkInitDelegate = initDelegate;
			m_SdkInitParam = initParameter;
		} //ctor

		#region ICommandTarget Members

		/// <summary>
		/// Releases resources.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// After Dispose the link handles nothing, and because Initialize may not have run yet
			// it can still return false on every call.
			m_Provider = null;
			m_SdkInitDelegate = null;
			m_SdkInitParam = null;
			m_Target = null;
			m_ServiceTarget = null;
		} //Dispose
	
		/// <summary>
		/// Initializes linked object.
		/// </summary>
		/// <param name="initializeIfNull">Force initialization of a link.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Initialize(bool initializeIfNull)
		{
			//initialize command targets

			if (m_Initialized)
			{
				// Once initialised, the link never resolves its targets again, even if they would
				// now resolve differently.
				return;
			}

			//create underlying command target, if not created already

			if (m_Provider == null && initializeIfNull)
			{
				// The delegate runs at most once; its result is used only through the same
				// interface and service checks as a directly given provider.
				m_Provider = m_SdkInitDelegate(m_SdkInitParam);

				// The delegate and its parameter are released after use, so whatever they capture
				// is not kept alive.
				m_SdkInitDelegate = null;
				m_SdkInitParam = null;
			}

			// If the delegate returned null, m_Initialized stays false and the next execute runs
			// the delegate again only if it was not cleared; here it was cleared, so a later call
			// fails on a null delegate.
			if (m_Provider != null)
			{
				//try know interfaces

				m_Target = m_Provider as ICommandTarget;

				//try known services

				IServiceProvider provider = m_Provider as IServiceProvider;

				if (provider != null)
				{
					// An ArgumentException from GetService is treated as "no service"; any other
					// exception propagates and leaves the link uninitialised.
					try
					{
						m_ServiceTarget = provider.GetService(typeof(ICommandTarget)) as ICommandTarget;
					}
					catch (ArgumentException)
					{
					} //catch
				} //if
				
				//delete provider

				m_Provider = null;

				//prevent further initializations

				m_Initialized = true;
			} //if
		} //Initialize

		/// <summary>
		/// Offers <see cref="ICommand.Update"/> method to this link aggregated command targets or until <see langword="true"/> is returned.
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
		public bool UpdateCommand(ICommand/*!*/command, object context, object/*?*/source)
		{
			//initialize command targets

			Initialize(false);

			//offer this command to higher priority command target

			if (m_Target != null && m_Target.UpdateCommand(command, context, source))
			{
				// The provider acting directly as a target wins over the target it supplies as a
				// service.
				return true;
			}

			//offer this command to lower priority command target

			if (m_ServiceTarget != null && m_ServiceTarget.UpdateCommand(command, context, source))
			{
				// Update never creates the target, so before the first execute a delegate-based
				// link returns false here.
				return true;
			}

			//the command ha been not updated

			return false;
		} //UpdateCommand

		/// <summary>
		/// Offers <see cref="ICommand.ExecuteCommand()"/> method to this link aggregated command targets or until <see langword="true"/> is returned.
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
			//initialize command targets

			Initialize(true);

			//offer this command to higher priority command target

			if (m_Target != null && m_Target.ExecuteCommand(command, context, source))
			{
				// Execute forces creation, so the first execute may run the delegate given to the
				// constructor.
				return true;
			}

			//offer this command to lower priority command target

			if (m_ServiceTarget != null && m_ServiceTarget.ExecuteCommand(command, context, source))
			{
				// When the provider returns itself as the service, the same object can be asked
				// twice.
				return true;
			}

			//the command has not been executed

			return false;
		} //ExecuteCommand

		#endregion ICommandTarget Members

		private object m_Provider;
		private Func<object, object> m_SdkInitDelegate;
		private object m_SdkInitParam;
		private ICommandTarget m_Target;
		private ICommandTarget m_ServiceTarget;
		private bool m_Initialized;
	} //CommandTargetLink
} //Devart.AppCore.Contracts
