using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Process helpers for the error report.
	/// </summary>
	internal static class MiscUtils
	{
		/// <summary>
		/// Returns the running processes that share the current process's name, the current one
		/// included, or null when the process list cannot be read.
		/// </summary>
		internal static IList<Process> GetCurrentProcessInstances()
		{
			try
			{
				return Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
