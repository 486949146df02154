namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a user interface part that can be hosted in tool window.
	/// </summary>
	public interface IToolWindowContent : IWindowContent
	{
		/// <summary>
		/// Gets the tool window tab text.
		/// </summary>
		/// <value>The tool window tab text.</value>
		string TabText { get; }
	}
}
