/*
 * Declares the structures that the kernel32 imports fill in. One holds processor facts. The other
 * two hold memory status: an extended form with 64-bit counters and an older form with
 * pointer-sized counters.
 */
using System;
using System.Runtime.InteropServices;

namespace Devart.Common
{
	/// <summary>
	/// Structures passed to the kernel32 calls in UnsafeNativeMethods.
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// Sequential layout keeps the fields in their declared order, so they line up with the
		/// native structure that the call writes into.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SYSTEMINFO
		{
			internal ushort wProcessorArchitecture;
			internal ushort wReserved;
			internal uint dwPageSize;
			internal IntPtr lpMinimumApplicationAddress;
			internal IntPtr lpMaximumApplicationAddress;
			internal UIntPtr dwActiveProcessorMask;
			internal uint dwNumberOfProcessors;
			internal uint dwProcessorType;
			internal uint dwAllocationGranularity;
			internal ushort wProcessorLevel;
			internal ushort wProcessorRevision;
		}

		/// <summary>
		/// Before GlobalMemoryStatusEx, the caller must set dwLength to this structure's marshalled
		/// size, or the call fails.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct MEMORYSTATUSEX
		{
			internal uint dwLength;
			internal uint dwMemoryLoad;
			internal ulong ullTotalPhys;
			internal ulong ullAvailPhys;
			internal ulong ullTotalPageFile;
			internal ulong ullAvailPageFile;
			internal ulong ullTotalVirtual;
			internal ulong ullAvailVirtual;
			internal ulong ullAvailExtendedVirtual;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct MEMORYSTATUS
		{
			internal uint dwLength;
			internal uint dwMemoryLoad;
			/// <summary>
			/// UIntPtr is 4 bytes in a 32-bit process and 8 bytes in a 64-bit one, which matches
			/// the native pointer-sized counters.
			/// </summary>
			internal UIntPtr dwTotalPhys;
			internal UIntPtr dwAvailPhys;
			internal UIntPtr dwTotalPageFile;
			internal UIntPtr dwAvailPageFile;
			internal UIntPtr dwTotalVirtual;
			internal UIntPtr dwAvailVirtual;
		}
	}
}
