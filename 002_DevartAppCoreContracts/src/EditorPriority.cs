namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents editor ID and its priority.
	/// </summary>
	public struct EditorPriority
	{
		/// <summary>
		/// Represents an editor ID.
		/// </summary>
		public string EditorID;

		/// <summary>
		/// Represents an editor priority for the document type and moniker specified.
		/// </summary>
		public int Priority;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorPriority"/> structure.
		/// </summary>
		/// <param name="editorID">The editor ID to store.</param>
		/// <param name="priority">The editor priority to store.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EditorPriority(string editorID, int priority)
		{
			// No validation is done here; a default-constructed value has a null EditorID and a
			// Priority of zero.
			EditorID = editorID;
			Priority = priority;
		} //ctor
	} //EditorPriority
} //Devart.AppCore.Contracts
