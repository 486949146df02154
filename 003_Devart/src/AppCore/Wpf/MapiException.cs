/*
 * An exception for a failed Simple MAPI call, carrying the raw result code and a message chosen
 * from that code.
 */
using System;

namespace Devart.AppCore.Wpf
{
	internal sealed class MapiException : Exception
	{
		#region Fields

		/// <summary>
		/// Holds the raw result code, so handlers can compare it with the MAPI constants instead of
		/// parsing the message text.
		/// </summary>
		public readonly int ErrorCode;

		#endregion

		#region Contructors

		/// <summary>
		/// The message is computed before the base constructor runs, which is why GetMessage has to
		/// be static.
		/// </summary>
		public MapiException(int errorCode) : base(GetMessage(errorCode))
		{
			this.ErrorCode = errorCode;
		}

		#endregion

		#region Private Methods: MAPI Data Processing

		private static string GetMessage(int errorCode)
		{
			// Maps each named result constant to a fixed text. E_FAILURE has no case of its own,
			// so code 2 falls to the default text, as does any code outside the constants.
			switch (errorCode)
			{
				// SUCCESS has a text even though ThrowExceptionForResult never creates an
				// exception for a zero result.
				case MAPI.SUCCESS: return "The MAPI call succeeded.";
				case MAPI.E_USER_ABORT: return "The user canceled one of the dialog boxes.";
				case MAPI.E_LOGIN_FAILURE: return "There was no default logon, and the user failed to log on successfully when the logon dialog box was displayed.";
				case MAPI.E_DISK_FULL: return "An attachment could not be written to a temporary file because there was not enough space on the disk.";
				case MAPI.E_INSUFFICIENT_MEMORY: return "There was insufficient memory to proceed.";
				case MAPI.E_ACCESS_DENIED: return "Access denied.";
				case MAPI.E_TOO_MANY_SESSIONS: return "The user had too many sessions open simultaneously.";
				case MAPI.E_TOO_MANY_FILES: return "There were too many file attachments.";
				case MAPI.E_TOO_MANY_RECIPIENTS: return "There were too many recipients.";
				case MAPI.E_ATTACHMENT_NOT_FOUND: return "The specified attachment was not found.";
				case MAPI.E_ATTACHMENT_OPEN_FAILURE: return "The specified attachment could not be opened.";
				case MAPI.E_ATTACHMENT_WRITE_FAILURE: return "An attachment could not be written to a temporary file. Check directory permissions.";
				case MAPI.E_UNKNOWN_RECIPIENT: return "A recipient did not appear in the address list.";
				case MAPI.E_BAD_RECIPTYPE: return "The type of a recipient was not MAPI_TO, MAPI_CC, or MAPI_BCC.";
				case MAPI.E_NO_MESSAGES: return "A matching message could not be found.";
				case MAPI.E_INVALID_MESSAGE: return "An invalid message identifier was passed in the lpszSeedMessageID parameter.";
				case MAPI.E_TEXT_TOO_LARGE: return "The text in the message was too large.";
				case MAPI.E_INVALID_SESSION: return "An invalid session handle was passed in the lhSession parameter.";
				case MAPI.E_TYPE_NOT_SUPPORTED: return "Type not supported.";
				case MAPI.E_AMBIGUOUS_RECIPIENT: return "The recipient requested has not been or could not be resolved to a unique address list entry.";
				case MAPI.E_MESSAGE_IN_USE: return "Message in use by another process.";
				case MAPI.E_NETWORK_FAILURE: return "Network failure.";
				case MAPI.E_INVALID_EDITFIELDS: return "The value of the nEditFields parameter was outside the range of 0 through 4.";
				case MAPI.E_INVALID_RECIPS: return "One or more recipients were invalid or did not resolve to any address.";
				case MAPI.E_NOT_SUPPORTED: return "Not supported.";
				default: return "One or more unspecified errors occurred.";
			}
		}

		#endregion
	}
}
