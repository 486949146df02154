/*
 * Supplies the default answers for error handling: which action an exception calls for, a user
 * message taken from nested reflection-invocation wrappers, the product info held by a service
 * provider, and the text of two report parts. The Title part lists vendor, product, and version
 * with level. Each property read is guarded, so a failing getter writes only a "<threw ...>"
 * marker and the lines after it are still written. The Exception part comes from
 * AddErrorReportText. It appends, in a fixed order, a header, the exception chain, the loaded
 * assemblies, Windows hardware and OS facts read from the registry and native calls, and process
 * facts. Every other part gets null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;

using Devart.AppCore;
using Devart.AppCore.Contracts;
using Devart.Shell.Common.Utils;
using Devart.Common;

namespace Devart.AppCore.Services
{
	internal sealed class BasicErrorInfoProvider : IErrorInfoProvider
	{
		/// <summary>
		/// The provider may be null; GetProductInfo then returns null instead of querying it.
		/// </summary>
		public BasicErrorInfoProvider(IServiceProvider serviceProvider)
		{
			_serviceProvider = serviceProvider;
		}

		/// <summary>
		/// Matching uses "is", so derived types also match; for example, a TaskCanceledException is
		/// ignored because it derives from OperationCanceledException.
		/// </summary>
		public ActionForError GetAction(Exception error, object catcher)
		{
			if (error is OperationCanceledException)
				return ActionForError.Ignore;

			if (error is System.Threading.ThreadAbortException)
				return ActionForError.Ignore;

			if (error is WarningException)
				return ActionForError.ShowMessage;

			return ActionForError.Unknown;
		}

		/// <summary>
		/// Walks down nested TargetInvocationException wrappers and returns the message of the
		/// first inner exception that is not itself a wrapper with an inner exception. For
		/// TIE(TIE(IOException)), tex moves to the inner TIE, whose inner exception is the
		/// IOException, so the IOException's message is returned. Anything that is not a TIE with
		/// an inner exception yields null.
		/// </summary>
		public string GetMessage(Exception error, object catcher)
		{
			TargetInvocationException tex = error as TargetInvocationException;
			while (tex != null && tex.InnerException != null)
			{
				TargetInvocationException ti = tex.InnerException as TargetInvocationException;
				if (ti == null || ti.InnerException == null)
					return tex.InnerException.Message;

				tex = ti;
			}

			return null;
		}

		public IProductInfo GetProductInfo(Exception error, object catcher)
		{
			return _serviceProvider == null ? null : _serviceProvider.GetService<IProductInfo>(false);
		}

		public string BuildReportPart(ErrorReportPart part, Exception error, object catcher, IProductInfo productInfo)
		{
			// A null productInfo is also covered: each read throws a NullReferenceException that
			// its catch turns into a marker.
			if (part == ErrorReportPart.Title)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Vendor: ");
				try
				{
					sb.Append(productInfo.Company ?? string.Empty);
				}
				catch (Exception ex)
				{
					sb.Append(string.Format("<threw {0}>", ex.GetType().FullName));
				}
				sb.AppendLine();
				sb.Append("Product: ");
				try
				{
					sb.Append(productInfo.Name ?? string.Empty);
				}
				catch (Exception ex)
				{
					sb.Append(string.Format("<threw {0}>", ex.GetType().FullName));
				}
				sb.AppendLine();
				sb.Append("Version: ");
				try
				{
					sb.Append(productInfo.Version.ToString());
				}
				catch (Exception ex)
				{
					sb.Append(string.Format("<threw {0}>", ex.GetType().FullName));
				}
				// The level goes on the Version line after a space; for RTM that leaves only a
				// trailing space.
				try
				{
					sb.Append(' ');
					sb.Append(GetProductLevelString(productInfo.Level));
				}
				catch (Exception ex)
				{
					sb.Append(string.Format("<threw {0}>", ex.GetType().FullName));
				}
				sb.AppendLine();

				return sb.ToString();
			}

			// This part carries the whole diagnostic text, not only the exception, because
			// AddErrorReportText also adds assemblies, system, and process sections.
			if (part == ErrorReportPart.Exception)
			{
				StringBuilder sb = new StringBuilder();

				AddErrorReportText(sb, catcher, error);

				return sb.ToString();
			}

			return null;
		}

		/// <summary>
		/// RTM maps to an empty string, and values not listed fall back to the enum name.
		/// </summary>
		private static string GetProductLevelString(ProductLevel level)
		{
			switch (level)
			{
				case ProductLevel.Alpha:
					return "Alpha";
				case ProductLevel.CTP:
					return "Community Preview";
				case ProductLevel.Beta:
					return "Beta";
				case ProductLevel.RC:
					return "Release Candidate";
				case ProductLevel.RTM:
					return string.Empty;
				case ProductLevel.SP1:
					return "SP1";
				case ProductLevel.SP2:
					return "SP2";
				case ProductLevel.SP3:
					return "SP3";
				default:
					return level.ToString();
			}
		}

		/// <summary>
		/// Section order here is the order in the report: header, exception chain, assemblies,
		/// system, process facts. With a null sender the header names the entry assembly.
		/// </summary>
		public static void AddErrorReportText(StringBuilder text, object sender, Exception exception)
		{
			AddHeader(text, sender);
			AddExceptionInfo(text, sender, exception, 0);
			AddLoadedAssemblies(text);
			AddSystemInfo(text);
			AddOther(text);
		}

		private static void AppendExceptionText(Exception ex, StringBuilder text)
		{
			text.Append("Type: ");
			try
			{
				text.Append(ex.GetType().ToString());
			}
			catch (Exception e)
			{
				text.AppendLine(String.Format("<threw {0}>", e.GetType().FullName));
			}
			
			text.AppendLine();
			
			text.Append("Message: ");
			try
			{
				text.Append(ex.Message ?? string.Empty);
			}
			catch (Exception e)
			{
				text.AppendLine(String.Format("<threw {0}>", e.GetType().FullName));
			}
			
			text.AppendLine();
			
			text.AppendLine("Stack trace: ");
			try
			{
				text.Append(ex.StackTrace);
			}
			catch (Exception e)
			{
				text.AppendLine(String.Format("<threw {0}>", e.GetType().FullName));
			}
			text.AppendLine();
		}
		private static void AddHeader(StringBuilder text, object sender)
		{
			// With a null sender, the header describes the entry assembly instead of the catcher's
			// assembly.
			Assembly assembly = sender != null ? sender.GetType().Assembly : Assembly.GetEntryAssembly();
			text.Append("Assembly: ");
			text.Append(assembly.FullName);
			text.Append(Environment.NewLine);
			text.Append(assembly.Location);
			text.Append(Environment.NewLine);
			text.Append("Global cache: ");
			text.Append(assembly.GlobalAssemblyCache);
			text.Append(Environment.NewLine);

			text.Append("Framework: ");
			// No newline follows the Framework line; the next section's leading NewLine ends it.
			text.Append(Environment.Version);
		}
		private static void AddExceptionInfo(StringBuilder text, object sender, Exception exception, int nestedLevel)
		{
			if (exception == null)
				return;

			// Only the outermost call writes the section banner; inner exceptions follow directly
			// below it. When the exception is null, nothing at all is written here.
			if (nestedLevel == 0)
				text.AppendFormat("{0}{1}Exception Information{2}", Environment.NewLine, DelimiterTop, DelimiterBottom);

			text.Append(Environment.NewLine);

			text.Append("Message: ");
			text.Append(exception.Message);
			text.Append(Environment.NewLine);

			text.Append("Source: ");
			text.Append(exception.Source);
			text.Append(Environment.NewLine);

			text.Append("TargetSite: ");
			text.Append(exception.TargetSite);
			text.Append(Environment.NewLine);

			text.Append("HelpLink: ");
			text.Append(exception.HelpLink);
			text.Append(Environment.NewLine);

			text.Append("Type: ");
			text.Append(exception.GetType().ToString());
			text.Append(Environment.NewLine);

			string stackTrace = exception.StackTrace;
			// A null or empty trace is written unchanged. Otherwise, the text given to the first
			// Replace becomes "Controls" and every "Xtra" is deleted.
			if (!string.IsNullOrEmpty(stackTrace))
			{
				stackTrace = stackTrace.Replace("DevExpress", "Controls");
				stackTrace = stackTrace.Replace("Xtra", "");
			}

			text.Append("Stack:");
			text.Append(Environment.NewLine);
			text.Append(stackTrace);
			text.Append(Environment.NewLine);

			// The recursion stops when InnerException is null. The level only controls whether the
			// banner is written.
			AddExceptionInfo(text, sender, exception.InnerException, nestedLevel + 1);
		}
		private static void AddLoadedAssemblies(StringBuilder text)
		{
			// DelimiterTop already starts with a newline, so the banner needs no separator before
			// it; {0} ends the banner line.
			text.AppendFormat("{1}Loaded Assemblies{2}{0}", Environment.NewLine, DelimiterTop, DelimiterBottom);

			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				AssemblyName name = assembly.GetName();

				// CodeBase is reported with the file URI prefix stripped, leaving a plain local
				// path; a dynamic assembly has none.
				text.AppendFormat("{0} {1} {2} {3}", name.FullName, name.Version, (name.CodeBase ?? string.Empty).Replace("file:///", string.Empty), Environment.NewLine);
			}
		}
		private static void AddSystemInfo(StringBuilder text)
		{
			text.AppendFormat("{1}System Information{2}{0}", Environment.NewLine, DelimiterTop, DelimiterBottom);

			AddHardwareAndOSDescription(text);
			text.Append(Environment.NewLine);
			
			// The key may be missing, so the OS product name line is written only when the key
			// opens.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
			if (key != null)
			{
				text.Append("Operating System Name: " + key.GetValue("ProductName") + Environment.NewLine);
				key.Close();
			}

			text.Append("Operating System Version: " + Environment.OSVersion + Environment.NewLine);

			// UAC is reported only for OS major version 6 and above. An EnableLUA value of 0 or 1
			// maps to Disabled or Enabled, any other value maps to Unknown, and a missing key or
			// value leaves "Disabled/Unknown".
			if (Environment.OSVersion.Version.Major >= 6)
			{
				string uac = "Disabled/Unknown";
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System");
				if (key != null)
				{
					object o = key.GetValue("EnableLUA");
					if (o != null)
					{
						if (o.ToString() == "0") uac = "Disabled";
						else if (o.ToString() == "1") uac = "Enabled";
						else uac = "Unknown";
					}
					key.Close();
				}
				text.Append("UAC: " + uac + Environment.NewLine);
			}
		}
		private static void AddHardwareAndOSDescription(StringBuilder text)
		{
			Version OSVersion = Environment.OSVersion.Version;
			NativeMethods.SYSTEMINFO si = new NativeMethods.SYSTEMINFO();
			bool is64Bit = false;
			// A 32-bit process on OS version 5.1 or later asks whether it runs under WOW64. If it
			// does, the native system info is read, so the real hardware architecture is reported
			// rather than the emulated one.
			if (IntPtr.Size == 4)
			{
				bool w = OSVersion.Major > 5 || (OSVersion.Major == 5 && OSVersion.Minor >= 1);
				if (w)
					UnsafeNativeMethods.IsWow64Process(Process.GetCurrentProcess().Handle, ref is64Bit);
			}
			if (is64Bit)
			{
				text.Append("Wow64 detected." + Environment.NewLine);
				UnsafeNativeMethods.GetNativeSystemInfo(ref si);
			}
			else
			{
				UnsafeNativeMethods.GetSystemInfo(ref si);
			}
			// The architecture code indexes this table; for example, 9 prints "amd64". The value
			// 0xFFFF prints "unknown", and other codes print as raw numbers.
			string[] pa = new string[] {
				"intel", "mips", "alpha", "ppc", "shx", "arm", "ia64", "alpha64", "msil", "amd64", "ia32_on_win64" };
			text.Append("Processor architecture: ");
			if (si.wProcessorArchitecture >= 0 && si.wProcessorArchitecture < pa.Length)
				text.Append(pa[si.wProcessorArchitecture]);
			else if (si.wProcessorArchitecture == 0xFFFF)
				text.Append("unknown");
			else
				text.Append(si.wProcessorArchitecture);

			// The leading newline ends the architecture line, which has none of its own.
			text.AppendFormat("{1}Processor quantity: {0}{1}", si.dwNumberOfProcessors, Environment.NewLine);

			Microsoft.Win32.RegistryKey centralProcessors = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor");
			if (centralProcessors != null)
			{
				int i = 0;
				// Subkeys are opened as "0", "1", "2", and so on until the first missing one, so a
				// gap in the numbering ends the listing.
				while (true)
				{
					Microsoft.Win32.RegistryKey cpuDescription = centralProcessors.OpenSubKey(i.ToString());
					if (cpuDescription == null)
						break;
					
					text.AppendFormat("{0}  {1}{2}", cpuDescription.GetValue("ProcessorNameString"), cpuDescription.GetValue("Identifier"), Environment.NewLine);
							
					cpuDescription.Close();
					
					i++;
				}
				centralProcessors.Close();
			}
			text.Append(Environment.NewLine);

			ulong totalPhysicalMemory = 0;
			ulong freeVirtualMemory = 0;
			// The extended status needs dwLength set before the call. If the call fails, both
			// figures stay 0.
			if (OSVersion.Major >= 5)
			{
				NativeMethods.MEMORYSTATUSEX ms = new NativeMethods.MEMORYSTATUSEX();
				ms.dwLength = (uint)Marshal.SizeOf(ms);
				if (UnsafeNativeMethods.GlobalMemoryStatusEx(ref ms))
				{
					totalPhysicalMemory = ms.ullTotalPhys;
					freeVirtualMemory = ms.ullAvailPageFile;
				}
			}
			else
			{
				NativeMethods.MEMORYSTATUS ms = new NativeMethods.MEMORYSTATUS();
				UnsafeNativeMethods.GlobalMemoryStatus(ref ms);
				totalPhysicalMemory = ms.dwTotalPhys;
				freeVirtualMemory = ms.dwAvailPageFile;
			}
			// Shifting right by 20 converts bytes to whole megabytes, truncating the remainder;
			// for example, 8589934592 bytes prints 8192Mb. The second figure comes from the
			// available page file value.
			text.AppendFormat("Total physical memory: {0}Mb", totalPhysicalMemory >> 20);
			text.Append(Environment.NewLine);
			text.AppendFormat("Available virtual memory: {0}Mb", freeVirtualMemory >> 20);
			text.Append(Environment.NewLine);
		}
		private static void AddOther(StringBuilder text)
		{
			int instances = 0;
			// A null list and an empty list both produce "Instances: Unknown".
			IList<Process> processInstances = MiscUtils.GetCurrentProcessInstances();
			if (processInstances != null)
				instances = processInstances.Count;


			text.Append(Environment.NewLine);
			if (instances != 0)
				text.Append("Instances: " + instances);
			else
				text.Append("Instances: Unknown");
			text.Append(Environment.NewLine);
			text.Append("Culture: " + CultureInfo.CurrentCulture.EnglishName);
			text.Append(Environment.NewLine);

			text.Append("Process started at ");
			try
			{
				// Only InvalidOperationException from reading StartTime is turned into
				// "[forbidden]"; other exceptions propagate. Both timestamps use the invariant
				// culture's format, so the report does not depend on the user's culture.
				Process p = Process.GetCurrentProcess();
				text.Append(p.StartTime.ToString(CultureInfo.InvariantCulture.DateTimeFormat));
			}
			catch (InvalidOperationException)
			{
				text.Append("[forbidden]");
			}
			text.Append(Environment.NewLine);

			text.Append("Report created at ");
			text.Append(DateTime.Now.ToString(CultureInfo.InvariantCulture.DateTimeFormat));
		}

		/// <summary>
		/// DelimiterBottom is a newline followed by 25 '=' characters. DelimiterTop adds another
		/// newline and a space, so a section title sits one space in under the rule. DelimiterTop
		/// must stay declared after DelimiterBottom: static fields initialize in textual order, and
		/// concatenating the still-null field would silently drop the upper rule.
		/// </summary>
		protected static readonly string DelimiterBottom = Environment.NewLine + "".PadRight(25, '=');
		protected static readonly string DelimiterTop = DelimiterBottom + Environment.NewLine + " ";

		/// <summary>
		/// Read only by GetProductInfo.
		/// </summary>
		private IServiceProvider _serviceProvider;
	}
}
