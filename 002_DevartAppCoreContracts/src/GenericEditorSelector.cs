using System;
using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Generic implementation of <see cref="IDocumentEditorSelector"/> interface.
	/// </summary>
	/// <remarks>
	/// This class accepts pairs of document type IDs and editor IDs.
	/// The list of the editors this class returns is null if the requested document type does not match,
	/// or an editor ID otherwise.
	/// </remarks>
	public sealed class GenericEditorSelector : IDocumentEditorSelector
	{
		/// <summary>
		/// Default editor priority.
		/// </summary>
		public const int DefaultPriority = 100;

		/// <summary>
		/// Creates a new editor selector.
		/// </summary>
		/// <param name="documentType">Requested document type ID.</param>
		/// <param name="editorID">Editor ID that can edit the document type specified.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public GenericEditorSelector(string documentType, string editorID)
			: this(documentType, editorID, GenericEditorSelector.DefaultPriority)
		{
		} //ctor

		/// <summary>
		/// Creates a new editor selector.
		/// </summary>
		/// <param name="documentType">Requested document type ID.</param>
		/// <param name="editorID">Editor ID that can edit the document type specified.</param>
		/// <param name="priority">Editor priority.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public GenericEditorSelector(string documentType, string editorID, int priority)
		{
			//validate arguments
		
			if (string.IsNullOrEmpty(documentType))
			{
				// Empty IDs are refused as well, so a selector always has a type and an editor to
				// report.
				throw new ArgumentNullException("documentType");
			}

			if (string.IsNullOrEmpty(editorID))
			{
				throw new ArgumentNullException("editorID");
			}

			//init object

			m_DocType = documentType;

			// This single-entry list is shared by every call that matches, so callers must not
			// modify it.
			m_DocEditors = new List<EditorPriority>(1);
			m_DocEditors.Add(new EditorPriority(editorID, priority));
		} //ctor

		#region IDocumentEditorSelector Members

		/// <summary>
		/// Returns a list of editors that are able to edit the specified document type.
		/// </summary>
		/// <param name="documentType">Document type to edit.</param>
		/// <param name="moniker">Path of the source file.</param>
		/// <returns>List of editor IDs.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IList<EditorPriority>/*?*/ SelectEditors(string/*!*/documentType, string moniker)
		{
			// The comparison is ordinal and case-sensitive, and the moniker is ignored, so the one
			// editor is offered for every file of this type.
			if (documentType == m_DocType)
			{
				return m_DocEditors;
			}
			else
			{
				// Null rather than an empty list tells the caller this selector has no editor for
				// the type.
				return null;
			}
		} //SelectEditors

		#endregion IDocumentEditorSelector Members

		private string m_DocType;

		private List<EditorPriority>/*!*/ m_DocEditors;
	} //GenericEditorSelector
} //Devart.AppCore.Contracts
