using System;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a window content. These user interface elements are displayed as dockable
	/// windows or editor panes.
	/// </summary>
	public interface IWindowContent
	{
		/// <summary>
		/// Gets the title of this document content.
		/// </summary>
		/// <value>The title.</value>
		string Title { get; }

		/// <summary>
		/// Gets the user interface object of this content.
		/// </summary>
		/// <value>The user interface object of this content.</value>
		object VisualContent { get; }

		/// <summary>
		/// Occurs when state of this window content is changed.
		/// </summary>
		event EventHandler StateChanged;
	}
}
