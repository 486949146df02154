/*
 * Window settings: title, minimum size defaulting to 800×600, and resizability.
 */
namespace Devart.AppCore.Wpf
{
	public sealed class MainWindowsSettings
	{
		public string Title;

		public int MinWidth = 800;
		public int MinHeight = 600;

		public bool Sizeable = true;
	}
}
