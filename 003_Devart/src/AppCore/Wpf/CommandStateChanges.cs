using System;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// The properties that differ between two command states.
	/// </summary>
	[Flags]
	internal enum CommandStateChanges
	{
		None = 0x00,
		Text = 0x01,
		Hint = 0x02,
		Visible = 0x04,
		Enabled = 0x08,
		Checked = 0x10,
	}
}
