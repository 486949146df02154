namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// Docking settings of the window manager. The layout resource, when both names are given, is a
	/// XAML DockLayoutInfo embedded in the named assembly.
	/// </summary>
	public sealed class UISettings
	{
		public bool AllowDocking = true;
		public bool SDIMode;

		public string LayoutResource;
		public string LayoutResourceAssembly;
	}
}
