using System;
using System.Runtime.InteropServices;

namespace Devart.Common
{
	/// <summary>
	/// The kernel32 calls that read the processor and memory facts of an error report.
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool IsWow64Process(IntPtr hProcess, ref bool wow64Process);

		[DllImport("kernel32.dll")]
		internal static extern void GetNativeSystemInfo(ref NativeMethods.SYSTEMINFO systemInfo);

		[DllImport("kernel32.dll")]
		internal static extern void GetSystemInfo(ref NativeMethods.SYSTEMINFO systemInfo);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool GlobalMemoryStatusEx(ref NativeMethods.MEMORYSTATUSEX buffer);

		[DllImport("kernel32.dll")]
		internal static extern void GlobalMemoryStatus(ref NativeMethods.MEMORYSTATUS buffer);
	}
}
