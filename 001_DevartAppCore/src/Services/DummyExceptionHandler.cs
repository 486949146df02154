/*
 * Implements IExceptionHandler by discarding traces and refusing the two user-facing actions.
 * ShowMessage and SendReport each throw a private exception whose message names the action and
 * quotes the original error, which it keeps as InnerException. Every member is marked NoInlining,
 * so each keeps its own stack frame.
 */
using System;
using System.Collections.Generic;
using Devart.AppCore.Contracts;
using System.Runtime.CompilerServices;

namespace Devart.AppCore.Services
{
	internal sealed class DummyExceptionHandler : IExceptionHandler
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void TraceError(Exception error, object catcher)
		{
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void ShowMessage(string message, Exception error, object catcher)
		{
			throw new VerySpecificException("Show Message", error);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void SendReport(string errorReportText, Exception error, object catcher, IProductInfo productInfo, IList<IErrorInfoProvider> providers)
		{
			throw new VerySpecificException("Send Report", error);
		}

		private class VerySpecificException : Exception
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public VerySpecificException(string action, Exception error)
				: base(BuildMessage(action, error), error)
			{ }

			/// <summary>
			/// For example, ShowMessage with an error whose message is "Disk full" produces "The
			/// action 'Show Message' was not performed for the unexpected exception:", a newline,
			/// then "Disk full".
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private static string BuildMessage(string action, Exception error)
			{
				return string.Format("The action '{0}' was not performed for the unexpected exception:{1}{2}",
					action, Environment.NewLine, error.Message);
			}
		}
	}
}
