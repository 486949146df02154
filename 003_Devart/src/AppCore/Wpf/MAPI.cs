using System;
using System.Runtime.InteropServices;

namespace Devart.AppCore.Wpf
{
#pragma warning disable 1591
	/// <summary>
	/// P/Invoke surface for Simple MAPI sending through the default mail client.
	/// </summary>
	internal static class MAPI
	{
		#region Constants

		// Flags
		internal const int ORIG = 0;
		/// <summary>
		/// Recipient classes used for RecipDesc.ulRecipClass.
		/// </summary>
		internal const int TO = 1;
		internal const int CC = 2;
		internal const int BCC = 3;
		/// <summary>
		/// Asks the mail client to show its compose window, so the user reviews the message and
		/// sends it.
		/// </summary>
		internal const int DIALOG = 0x00000008;
		internal const int OLE_STATIC = 0x00000002;
		/// <summary>
		/// Code page written into Message.ulReserved when the client advertises UTF-8 support.
		/// </summary>
		internal const int CP_UTF8 = 65001;

		// Error returns
		internal const int SUCCESS = 0;
		internal const int E_USER_ABORT = 1;
		internal const int E_FAILURE = 2;
		internal const int E_LOGIN_FAILURE = 3;
		internal const int E_DISK_FULL = 4;
		internal const int E_INSUFFICIENT_MEMORY = 5;
		internal const int E_ACCESS_DENIED = 6;
		internal const int E_TOO_MANY_SESSIONS = 8;
		internal const int E_TOO_MANY_FILES = 9;
		internal const int E_TOO_MANY_RECIPIENTS = 10;
		internal const int E_ATTACHMENT_NOT_FOUND = 11;
		internal const int E_ATTACHMENT_OPEN_FAILURE = 12;
		internal const int E_ATTACHMENT_WRITE_FAILURE = 13;
		internal const int E_UNKNOWN_RECIPIENT = 14;
		internal const int E_BAD_RECIPTYPE = 15;
		internal const int E_NO_MESSAGES = 16;
		internal const int E_INVALID_MESSAGE = 17;
		internal const int E_TEXT_TOO_LARGE = 18;
		internal const int E_INVALID_SESSION = 19;
		internal const int E_TYPE_NOT_SUPPORTED = 20;
		internal const int E_AMBIGUOUS_RECIPIENT = 21;
		internal const int E_MESSAGE_IN_USE = 22;
		internal const int E_NETWORK_FAILURE = 23;
		internal const int E_INVALID_EDITFIELDS = 24;
		internal const int E_INVALID_RECIPS = 25;
		internal const int E_NOT_SUPPORTED = 26;

		#endregion

		#region Structures

		/// <summary>
		/// Field order and sizes mirror the native struct. StructureToPtr uses sequential layout,
		/// so reordering or retyping a field corrupts the native call.
		/// </summary>
		internal struct Message
		{
			public int    ulReserved;          // reserved for future use (must be 0)
			public IntPtr lpszSubject;         // message subject (need not be set)
			public IntPtr lpszNoteText;        // message text
			public IntPtr lpszMessageType;     // message class (must be null)
			public IntPtr lpszDateReceived;    // date the message was received (must be null)
			public IntPtr lpszConversationID;  // conversation thread ID (must be null)
			public int    flFlags;             // unread,receipt request,etc.
			public IntPtr lpOriginator;        // originator descriptor
			public int    nRecipCount;         // number of recipients
			public IntPtr lpRecips;            // recipient descriptors
			public int    nFileCount;          // # of file attachments
			public IntPtr lpFiles;             // attachment descriptors
		}

		internal struct RecipDesc
		{
			public int    ulReserved;          // reserved for future use (must be 0)
			public int    ulRecipClass;        // recipient class
			public IntPtr lpszName;
			public IntPtr lpszAddress;
			public int    ulEIDSize;
			public IntPtr lpEntryID;
		}

		internal struct FileDesc
		{
			public int    ulReserved;          // reserved for future use (must be 0)
			public int    flFlags;             // flags 
			public int    nPosition;
			public IntPtr lpszPathName;        // full path name of attachment file
			public IntPtr lpszFileName;        // original file name (optional)
			public IntPtr lpFileType;          // attachment file type (can be lpOleType)
		}

		#endregion

		#region Methods: MAPI

#pragma warning disable 1591
		/// <summary>
		/// Strings are passed as pre-encoded byte pointers, not marshaled strings. The return value
		/// is one of the codes above.
		/// </summary>
		[DllImport("mapi32.dll", EntryPoint="MAPISendMail")]
		internal static extern int SendMail(IntPtr lhSession, IntPtr handle, ref Message lpMessage, int flFlags, int ulReserved);
#pragma warning restore 1591

		#endregion

		/// <summary>
		/// Any nonzero code throws, including a user cancel.
		/// </summary>
		internal static void ThrowExceptionForResult(int resultCode)
		{
			if (resultCode != SUCCESS)
				throw new MapiException(resultCode);
		}
	}
#pragma warning restore 1591
}
