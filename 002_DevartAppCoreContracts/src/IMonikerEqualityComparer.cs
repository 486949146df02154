namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents an object that provides algorithms for document moniker comparison.
	/// </summary>
	public interface IMonikerEqualityComparer
	{
		/// <summary>
		/// Compares two monikers for equality.
		/// </summary>
		/// <param name="documentX">The first document.</param>
		/// <param name="documentType">Type of the second document.</param>
		/// <param name="monikerX">The first moniker.</param>
		/// <param name="monikerY">The second moniker.</param>
		/// <returns><c>true</c> if monikers are equal; otherwise, <c>false</c>.</returns>
		bool AreEqual(IDocument documentX, string documentType, string monikerX, string monikerY);
	}
}
