namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents information about a file format.
	/// </summary>
	public struct BriefFileFormatInfo
	{
		/// <summary>
		/// A format identifier.
		/// </summary>
		public string Format;

		/// <summary>
		/// A human-readable format name.
		/// </summary>
		public string Name;

		/// <summary>
		/// Gets or sets the file extension.
		/// </summary>
		/// <value>The file extension.</value>
		public string Extension;
	}
}
