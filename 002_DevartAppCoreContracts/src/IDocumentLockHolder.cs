namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Defines methods of document lock releasing.
	/// </summary>
	public interface IDocumentLockHolder
	{
		/// <summary>
		/// Queries the document for closing.
		/// </summary>
		bool QueryClose();

		/// <summary>
		/// Forces the holder closing.
		/// </summary>
		void Close();

		/// <summary>
		/// Shows the holder.
		/// </summary>
		void Show();
    }
}
