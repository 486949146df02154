namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Super set of the <see cref="IWindowContent"/> interface.
	/// </summary>
	public interface IDocumentWindowContent : IWindowContent
	{
		/// <summary>
		/// Gets the window icon.
		/// </summary>
		/// <value>The window icon.</value>
		string Icon { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IDocumentWindowContent"/> is modified.
		/// </summary>
		/// <value><c>true</c> if modified; otherwise, <c>false</c>.</value>
		bool Modified { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IDocumentWindowContent"/> is locked.
		/// </summary>
		/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
		bool Locked { get; }

		/// <summary>
		/// Gets the tooltip.
		/// </summary>
		/// <value>The tooltip.</value>
		string ToolTip { get; }

		/// <summary>
		/// Closes this document window.
		/// </summary>
		bool Close();
	}
}
