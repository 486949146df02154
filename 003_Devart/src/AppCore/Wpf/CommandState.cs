namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// A snapshot of a command's text, hint and flags, taken to tell what an update changed.
	/// </summary>
	internal sealed class CommandState
	{
		public string Text;
		public string Hint;
		public bool Visible;
		public bool Enabled;
		public bool Checked;
	}
}
