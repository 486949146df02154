namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents a document lock placed by a document editor.
	/// </summary>
	public interface ILockDocumentEdit : IDocumentLockHolder
	{
		/// <summary>
		/// Gets the document editor.
		/// </summary>
		/// <value>The document editor.</value>
		IDocumentEditor Editor { get; }

		/// <summary>
		/// Gets a window a document editor is placed on.
		/// </summary>
		/// <value>A window a document editor is placed on.</value>
		IWindow Window { get; }
	}
}
