namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a window of the product.
	/// </summary>
	public interface IWindow
	{
		/// <summary>
		/// Gets the content of this window.
		/// </summary>
		/// <value>The window content.</value>
		IWindowContent Content { get; }

		/// <summary>
		/// Makes the window visible and activates it.
		/// </summary>
		void Show();

		/// <summary>
		/// Closes this window.
		/// </summary>
		/// <returns>True if window is closed successfully; otherwise, false.</returns>
		bool Close();
	}
}
