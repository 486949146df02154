/*
 * Keeps an ordered list of error info providers and uses it to decide how each exception is
 * handled. The public HandleException takes a snapshot of the providers, and ChooseAction picks an
 * action and the provider that chose it. The private HandleException then carries out that action:
 * it ignores the exception, traces it through ITracer, shows a message or sends a report. For a
 * message or report it uses the chosen provider's own handler when that provider implements
 * IExceptionHandler, and otherwise, or when that handler fails, the default m_ExceptionHandler.
 * Both provider lists are guarded by locking m_InfoProviders. TrackDomainExceptions routes an
 * AppDomain's unhandled exceptions straight to SendReport, and the subscription is removed when
 * that domain unloads.
 */
namespace Devart.AppCore.Services
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using Devart.AppCore.Contracts;
	using Devart.Foundation;

	internal sealed class ExceptionService : IExceptionService
	{
		#region Fields

		private IServiceProvider m_ServiceProvider;
		/// <summary>
		/// Fallback handler used when the chosen provider is not itself a handler or its handler
		/// call fails; it is never null, because the setter rejects null.
		/// </summary>
		private IExceptionHandler m_ExceptionHandler;
		/// <summary>
		/// Built-in providers. Each is also placed in m_InfoProviders and cannot be removed through
		/// RemoveInfoProvider.
		/// </summary>
		private List<IErrorInfoProvider> m_NativeInfoProviders;
		private List<IErrorInfoProvider> m_InfoProviders;

		#endregion Fields

		#region Lifecycle

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExceptionService(IServiceProvider serviceProvider)
		{
			m_ServiceProvider = serviceProvider;
			m_ExceptionHandler = new DummyExceptionHandler();
			m_NativeInfoProviders = new List<IErrorInfoProvider>();
			m_InfoProviders = new List<IErrorInfoProvider>();
		}

		#endregion Lifecycle

		#region Properties

		internal IExceptionHandler ExceptionHandler
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_ExceptionHandler;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "The exception handler cannot be NULL.");
				m_ExceptionHandler = value;
			}
		}

		#endregion Properties

		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AddNativeProvider(IErrorInfoProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			// m_InfoProviders is the single lock object for both lists, so the check, insert and
			// add happen as one step.
			lock (m_InfoProviders)
			{
				if (m_NativeInfoProviders.Contains(provider))
					return;
				// Inserting at the current native count keeps built-in providers ahead of the
				// added ones, so they are asked last. Example: [N1, A, B] with one native; adding
				// N2 inserts at index 1, giving [N1, N2, A, B].
				m_InfoProviders.Insert(m_NativeInfoProviders.Count, provider);
				m_NativeInfoProviders.Add(provider);
			}
		}

		#endregion Methods

		#region IExceptionService Members

		public IList<IErrorInfoProvider> InfoProviders
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				List<IErrorInfoProvider> result;
				lock (m_InfoProviders)
				{
					// Returns a copy made under the lock, so callers can enumerate it while
					// providers are added or removed, and changes to the copy do not reach the
					// service.
					result = new List<IErrorInfoProvider>(m_InfoProviders);
				}
				return result;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddInfoProvider(IErrorInfoProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			lock (m_InfoProviders)
			{
				// New providers go to the end of the list, which the Choose methods read first, so
				// the latest provider gets the first say.
				if (!m_InfoProviders.Contains(provider))
					m_InfoProviders.Add(provider);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RemoveInfoProvider(IErrorInfoProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			bool result;
			lock (m_InfoProviders)
			{
				if (m_NativeInfoProviders.Contains(provider))
					throw new InvalidOperationException("You cannot remove built-in provider.");
				result = m_InfoProviders.Remove(provider);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool HandleException(Exception ex, object catcher)
		{
			if (ex == null)
				throw new ArgumentNullException("ex");

			IErrorInfoProvider targetProvider = null;
			// One snapshot is used for choosing the action and for every later choice, so a single
			// exception is handled against one consistent provider list.
			IList<IErrorInfoProvider> providers = InfoProviders;
			ActionForError action = ChooseAction(ex, catcher, providers, ref targetProvider);

			return HandleException(action, ex, catcher, targetProvider, providers);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TraceException(string message, Exception ex, object catcher)
		{
			if (ex == null)
				throw new ArgumentNullException("ex");

			TraceException(message, ex, catcher, InfoProviders);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TrackDomainExceptions(AppDomain domain)
		{
			if (domain == null)
				throw new ArgumentNullException("domain");

			domain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
			domain.DomainUnload += new EventHandler(OnDomainUnload);
		}

		#endregion IExceptionService Members

		#region Internal Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ActionForError ChooseAction(Exception ex, object catcher, IList<IErrorInfoProvider> providers, ref IErrorInfoProvider targetProvider)
		{
			// Extend a provider list with current target provider to
			// enumerate it first if it has not done before.
			List<IErrorInfoProvider> extendedProviders = new List<IErrorInfoProvider>(providers);
			if (targetProvider != null)
			{
				extendedProviders.Remove(targetProvider);
				extendedProviders.Add(targetProvider);
			}

			// Walks from the end, so the provider moved there is asked first and the remaining
			// providers follow in reverse order. Example: [N, A, B] with target A becomes [N, B,
			// A], and the order asked is A, B, N.
			for (int k = extendedProviders.Count - 1; k >= 0; k--)
			{
				ActionForError action = ActionForError.Unknown;
				IErrorInfoProvider provider = extendedProviders[k];
				try
				{
					// A provider that throws is treated like one returning Unknown, and the loop
					// moves on to the next provider.
					action = provider.GetAction(ex, catcher);
				}
				catch
				{
				}
				// Any value outside these four, including Unknown, passes the decision on to the next
				// provider.
				if (action == ActionForError.Ignore || action == ActionForError.IgnoreAndTrace || 
					action == ActionForError.ShowMessage || action == ActionForError.SendReport)
				{
					targetProvider = provider;
					return action;
				}
			}

			// No provider decided, so a report is the default and no target provider is set.
			targetProvider = null;
			return ActionForError.SendReport;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ChooseMessage(Exception ex, object catcher, IList<IErrorInfoProvider> providers, ref IErrorInfoProvider targetProvider)
		{
			// Extend a provider list with current target provider to
			// enumerate it first if it has not done before.
			List<IErrorInfoProvider> extendedProviders = new List<IErrorInfoProvider>(providers);
			if (targetProvider != null)
			{
				extendedProviders.Remove(targetProvider);
				extendedProviders.Add(targetProvider);
			}

			for (int k = extendedProviders.Count - 1; k >= 0; k--)
			{
				string message = null;
				IErrorInfoProvider provider = extendedProviders[k];
				try
				{
					message = provider.GetMessage(ex, catcher);
				}
				catch
				{
				}
				// A null or empty message counts as no answer; when every provider gives none, the
				// exception's own Message is used.
				if (!string.IsNullOrEmpty(message))
				{
					targetProvider = provider;
					return message;
				}
			}

			targetProvider = null;
			return ex.Message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IProductInfo ChooseProductInfo(Exception ex, object catcher, IList<IErrorInfoProvider> providers, ref IErrorInfoProvider targetProvider)
		{
			// Extend a provider list with current target provider to enumerate it first if it has not done before.
			List<IErrorInfoProvider> extendedProviders = new List<IErrorInfoProvider>(providers);
			if (targetProvider != null)
			{
				extendedProviders.Remove(targetProvider);
				extendedProviders.Add(targetProvider);
			}

			for (int k = extendedProviders.Count - 1; k >= 0; k--)
			{
				IProductInfo productInfo = null;
				IErrorInfoProvider provider = extendedProviders[k];
				try
				{
					productInfo = provider.GetProductInfo(ex, catcher);
				}
				catch
				{
				}
				// When no provider supplies product info, null is returned and the SendReport path
				// gives up with false.
				if (productInfo != null)
				{
					targetProvider = provider;
					return productInfo;
				}
			}

			targetProvider = null;
			return null;
		}

		#endregion Internal Methods

		#region Private Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetExceptionDetails(Exception ex, object catcher)
		{
			return ErrorReportBuilder.BuildErrorReportPart(ErrorReportPart.Exception, InfoProviders, ex, catcher, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetTraceMessage(Exception ex, object catcher, IList<IErrorInfoProvider> providers)
		{
			return ErrorReportBuilder.BuildErrorReportPart(ErrorReportPart.Exception, providers, ex, catcher, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IExceptionHandler GetConcreteErrorHandler(IErrorInfoProvider provider)
		{
			// A provider that also implements IExceptionHandler handles the errors it chose an
			// action for.
			if (provider != null)
			{
				IExceptionHandler result = provider as IExceptionHandler;
				if (result != null)
					return result;
			}
			return m_ExceptionHandler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TraceException(string message, Exception ex, object catcher, IList<IErrorInfoProvider> providers)
		{
			// Every failure here, including the missing service provider thrown just below, is
			// swallowed, so tracing never raises from error handling.
			try
			{
				if (m_ServiceProvider == null)
					throw new InvalidOperationException("The service provider is not defined.");
				ITracer tracer = m_ServiceProvider.GetService<ITracer>(true);
				// Nothing is traced when no tracer is found or its level is below Error.
				if (tracer == null || tracer.TraceLevel < TraceLevel.Error)
					return;
				string details = GetTraceMessage(ex, catcher, providers);
				if (string.IsNullOrEmpty(details))
					return;
				if (string.IsNullOrEmpty(message))
					message = "An unexpected exception occurred.";
				tracer.Error(message + Environment.NewLine + details);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool HandleException(ActionForError action, Exception ex, object catcher,
			IErrorInfoProvider terminalProvider, IList<IErrorInfoProvider> providers)
		{
			// Unknown means the exception was not handled, so false is returned; Ignore counts as
			// handled.
			if (action == ActionForError.Unknown)
				return false;
			if (action == ActionForError.Ignore)
				return true;
			if (action == ActionForError.IgnoreAndTrace)
			{
				TraceException(null, ex, catcher, providers);
				return true;
			}
			if (action == ActionForError.ShowMessage)
			{
				IErrorInfoProvider targetProvider = terminalProvider;
				string message = ExceptionService.ChooseMessage(ex, catcher, providers, ref targetProvider);
				// ChooseMessage sets the target to null when no provider gave a message, so the
				// provider that chose the action is used to pick the handler instead.
				IExceptionHandler handler = GetConcreteErrorHandler(targetProvider ?? terminalProvider);
				bool hasConfirmed = false;
				try
				{
					handler.ShowMessage(message, ex, catcher);
					hasConfirmed = true;
				}
				catch (NotSupportedException)
				{
				}
				catch
				{
				}
				// Retries with the default handler only when a different handler was tried first.
				// If the default handler also throws, the result is false.
				if (!hasConfirmed && !object.ReferenceEquals(handler, m_ExceptionHandler))
				{
					try
					{
						m_ExceptionHandler.ShowMessage(message, ex, catcher);
						hasConfirmed = true;
					}
					catch
					{
						return false;
					}
				}
				return hasConfirmed;
			}
			if (action == ActionForError.SendReport)
			{
				// The exception is traced before any report is attempted, so it is logged even
				// when no report is sent.
				TraceException(null, ex, catcher, providers);

				IErrorInfoProvider targetProvider = terminalProvider;
				IProductInfo productInfo = ExceptionService.ChooseProductInfo(ex, catcher, providers, ref targetProvider);
				if (productInfo == null)
					return false;

				// Same handler choice and fallback rule as for ShowMessage, applied to the report.
				IExceptionHandler handler = GetConcreteErrorHandler(targetProvider ?? terminalProvider);
				string report = ErrorReportBuilder.BuildErrorReport(providers, ex, catcher, productInfo);
				bool hasConfirmed = false;
				try
				{
					handler.SendReport(report, ex, catcher, productInfo, providers);
					hasConfirmed = true;
				}
				catch (NotSupportedException)
				{
				}
				catch
				{
				}
				if (!hasConfirmed && !object.ReferenceEquals(handler, m_ExceptionHandler))
				{
					try
					{
						m_ExceptionHandler.SendReport(report, ex, catcher, productInfo, providers);
						hasConfirmed = true;
					}
					catch
					{
						return false;
					}
				}
				return hasConfirmed;
			}
			// Only the five known actions are accepted; any other value throws.
			throw new ArgumentException(string.Format("The value '{0}' is not a valid action for an unexpected error.", action), "action");
		}

		#region Event Handlers

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception ex = e.ExceptionObject as Exception;
			if (ex != null)
			{
				// Stores the termination flag in the exception's Data so providers and report
				// builders can read it. The action is fixed to SendReport without asking
				// providers, and the null terminal provider makes ChooseProductInfo start from the
				// last provider.
				ex.Data["IsTerminating"] = e.IsTerminating;
				HandleException(ActionForError.SendReport, ex, this, null, InfoProviders);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDomainUnload(object sender, EventArgs e)
		{
			AppDomain domain = (AppDomain)sender;
			// Removal works with new delegate instances because delegates compare equal when they
			// have the same target and method.
			domain.UnhandledException -= new UnhandledExceptionEventHandler(OnUnhandledException);
			domain.DomainUnload -= new EventHandler(OnDomainUnload);
		}

		#endregion Event Handlers

		#endregion Private Methods
	}
}
