/*
 * Holds a tool window's registration: the owning plugin, its ID, its display texts and icon, where
 * it docks by default, and whether it has a close button. WindowManager builds it from data-tree
 * attributes.
 */
using Devart.Wpf.Docking;

namespace Devart.AppCore.Wpf
{
	internal sealed class ToolWindowInfo
	{
		internal readonly string PluginID;
		internal readonly string ID;
		internal readonly string Title;
		internal readonly string TabText;
		internal readonly string Icon;
		internal readonly DockPosition Position;
		internal readonly bool CloseButton;

		internal ToolWindowInfo(string pluginID, string id, string title,
			string tabText, string icon, DockPosition position, bool closeButton)
		{
			this.PluginID = pluginID;
			this.ID = id;
			this.Title = title;
			this.TabText = tabText;
			this.Icon = icon;
			this.Position = position;
			this.CloseButton = closeButton;
		}
	}
}
