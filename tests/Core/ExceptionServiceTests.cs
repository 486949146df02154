/*
 * Tests the exception service that CoreLoader builds for a fresh Core. A recording handler is
 * wired in so the tests can see where each kind of exception is routed and what text the error
 * report holds. The second test makes the handler throw and checks the value HandleException
 * returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.AppCore;
using Devart.AppCore.Contracts;
using Xunit;

namespace BackEnd.Tests.Core
{
	using Core = Devart.AppCore.Contracts.Core;

	public sealed class ExceptionServiceTests
	{
		private sealed class RecordingHandler : IExceptionHandler
		{
			/// <summary>
			/// Calls keeps the order of calls; each ShowMessage entry carries its message, so the
			/// asserts compare whole sequences.
			/// </summary>
			public readonly List<string> Calls = new List<string>();
			public string Report;
			public bool Throw;

			public void ShowMessage(string message, Exception error, object catcher)
			{
				Calls.Add("ShowMessage:" + message);
				// The throw comes after the call is recorded, so a failing call is still counted
				// once, which the second test checks with Assert.Single.
				if (Throw)
					throw new InvalidOperationException("handler failed");
			}

			public void SendReport(string errorReportText, Exception error, object catcher, IProductInfo productInfo, IList<IErrorInfoProvider> providers)
			{
				Calls.Add("SendReport");
				Report = errorReportText;
			}
		}

		/// <summary>Gives the report parts that the built-in provider leaves empty.</summary>
		private sealed class PartsProvider : IErrorInfoProvider
		{
			public ActionForError GetAction(Exception error, object catcher) { return ActionForError.Unknown; }
			public string GetMessage(Exception error, object catcher) { return null; }
			public IProductInfo GetProductInfo(Exception error, object catcher) { return null; }
			public string BuildReportPart(ErrorReportPart part, Exception error, object catcher, IProductInfo productInfo)
			{
				// Returns text only for three parts and null for every other part.
				return part == ErrorReportPart.Environment || part == ErrorReportPart.System || part == ErrorReportPart.Misc ? "part " + part : null;
			}
		}

		private static IExceptionService Initialize(RecordingHandler handler)
		{
			Core core = new Core();
			new CoreLoader(new UICore(core)).Initialize(new CoreInitParams
			{
				ApplicationInfo = new TestProductInfo(),
				ExceptionHandler = handler,
				UserSettingsFolderName = "BackEnd.Tests.Core.Exceptions",
				SharedSettingsFolderName = "BackEnd.Tests.Core.Exceptions.Shared"
			});
			return core.Exceptions;
		}

		[Fact]
		public void HandleException_RoutesByActionToHandler_ReportHoldsEachPart()
		{
			RecordingHandler handler = new RecordingHandler();
			IExceptionService exceptions = Initialize(handler);
			exceptions.AddInfoProvider(new PartsProvider());

			// A cancellation counts as handled but never reaches the handler.
			Assert.True(exceptions.HandleException(new OperationCanceledException(), this));
			Assert.Empty(handler.Calls);

			// A WarningException goes to ShowMessage with its own message text, not to SendReport.
			Assert.True(exceptions.HandleException(new WarningException("careful"), this));
			Assert.Equal(new[] { "ShowMessage:careful" }, handler.Calls);

			// Any other exception, here with a null catcher, produces a report, so SendReport is
			// the second entry after the earlier ShowMessage. The report must hold the section
			// headings, the TestProductInfo values and the three strings from PartsProvider.
			Assert.True(exceptions.HandleException(new InvalidOperationException("boom"), null));
			Assert.Equal("SendReport", handler.Calls[1]);
			foreach (string text in new[] { "Application Information", "Vendor: TestCo", "Product: TestProduct", "Version: 1.2.3 Beta",
				"Environment and Settings", "part Environment", "Operation System and Hardware", "part System", "Miscellaneous", "part Misc" })
				Assert.Contains(text, handler.Report);
			// The exception part reads kernel32 and the registry, which only Windows has.
			if (OperatingSystem.IsWindows())
			{
				Assert.Contains("Exception Details", handler.Report);
				Assert.Contains("Message: boom", handler.Report);
			}
		}

		[Fact]
		public void HandleException_ReturnsFalseWhenTheHandlerThrows()
		{
			RecordingHandler handler = new RecordingHandler();
			handler.Throw = true;
			IExceptionService exceptions = Initialize(handler);

			// When the handler throws, HandleException returns false instead of passing the
			// exception on, and the handler has been called exactly once.
			Assert.False(exceptions.HandleException(new WarningException("careful"), this));
			Assert.Single(handler.Calls);
		}
	}
}
