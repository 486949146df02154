/*
 * Gathers one WpfScreen per monitor handle passed to Callback, and keeps them in an untyped list
 * for later reading.
 */
namespace Devart.AppCore.Wpf
{
	using System;
	using System.Collections;
	using System.Windows.Interop;

	/// <summary>
	/// Represents the information about monitors.
	/// </summary>
	internal class MonitorEnumCallback
	{
		public ArrayList screens = new ArrayList();

		/// <summary>
		/// Returning true lets the caller go on enumerating, so every monitor reported is added.
		/// </summary>
		public virtual bool Callback(IntPtr monitor, IntPtr hdc, IntPtr lprcMonitor, IntPtr lparam)
		{
			this.screens.Add(new WpfScreen(monitor, hdc));
			return true;
		}
	}
}
