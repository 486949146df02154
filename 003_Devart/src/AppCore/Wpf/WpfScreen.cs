namespace Devart.AppCore.Wpf
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A monitor and its bounds in device pixels, as user32 reports them.
	/// </summary>
	internal class WpfScreen
	{
		private readonly Rectangle bounds;

		/// <summary>
		/// Reads the monitor's bounds; hdc is the device context the enumeration was given, unused here.
		/// </summary>
		internal WpfScreen(IntPtr monitor, IntPtr hdc)
		{
			MONITORINFO info = new MONITORINFO();
			info.cbSize = Marshal.SizeOf(typeof(MONITORINFO));
			if (!GetMonitorInfo(monitor, ref info))
				throw new InvalidOperationException("The monitor information is not available.");

			this.bounds = Rectangle.FromLTRB(info.rcMonitor.left, info.rcMonitor.top, info.rcMonitor.right, info.rcMonitor.bottom);
		}

		/// <summary>
		/// Every monitor of the desktop, in enumeration order.
		/// </summary>
		public static WpfScreen[] AllScreens
		{
			get
			{
				MonitorEnumCallback closure = new MonitorEnumCallback();
				MonitorEnumProc proc = new MonitorEnumProc(closure.Callback);
				EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, proc, IntPtr.Zero);
				GC.KeepAlive(proc);

				WpfScreen[] screens = new WpfScreen[closure.screens.Count];
				closure.screens.CopyTo(screens, 0);
				return screens;
			}
		}

		public Rectangle Bounds
		{
			get { return this.bounds; }
		}

		private delegate bool MonitorEnumProc(IntPtr monitor, IntPtr hdc, IntPtr lprcMonitor, IntPtr lparam);

		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct MONITORINFO
		{
			public int cbSize;
			public RECT rcMonitor;
			public RECT rcWork;
			public int dwFlags;
		}

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumProc lpfnEnum, IntPtr dwData);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);
	}
}
