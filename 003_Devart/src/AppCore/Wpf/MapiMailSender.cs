/*
 * Hands a message to the default mail client through Simple MAPI, passing the DIALOG flag, with
 * one To recipient, a subject, a body and file attachments. Every string and structure is copied
 * into unmanaged memory. Each pointer is recorded in one list and freed in the finally block,
 * whether the call succeeds or fails. Strings are encoded as UTF-8 or in the system default
 * encoding, depending on the OS version and on whether the registered mail client claims UTF-8
 * support. A non-zero result is raised as a MapiException.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace Devart.AppCore.Wpf
{
	internal static class MapiMailSender
	{
        internal static void Send(string mailToAddress, string mailToName, string mailSubject, string mailText, IList<string> attachments, IntPtr windowHandle)
		{
			if (string.IsNullOrEmpty(mailToAddress))
				throw new ArgumentNullException("mailToAddress");

			// The originator is left empty apart from its recipient class.
			MAPI.RecipDesc origRecipDesc = new MAPI.RecipDesc();
			origRecipDesc.ulRecipClass = MAPI.ORIG;

			MAPI.RecipDesc recipDesc = new MAPI.RecipDesc();
			recipDesc.ulRecipClass = MAPI.TO;

			MAPI.Message message = new MAPI.Message();
			message.nRecipCount = 1;

			Encoding encoding;
			// UTF-8 is chosen only on Windows major version 6 or later when the client's registry
			// entry allows it. Putting the UTF-8 code page in ulReserved marks the strings as
			// UTF-8.
			if (Environment.OSVersion.Version.Major >= 6 && CheckUTF8Support())
			{
				encoding = Encoding.UTF8;
				message.ulReserved = MAPI.CP_UTF8;
			}
			else
			{
				encoding = Encoding.Default;
			}

			// Each pointer is added right after it is allocated, so an exception at any later step
			// still frees everything created so far.
			List<IntPtr> pointersToFree = new List<IntPtr>();

			try
			{
				recipDesc.lpszAddress = EncodeString("SMTP:" + mailToAddress, encoding);
				pointersToFree.Add(recipDesc.lpszAddress);

				recipDesc.lpszName = EncodeString(mailToName, encoding);
				pointersToFree.Add(recipDesc.lpszName);

				message.lpszSubject = EncodeString(mailSubject, encoding);
				pointersToFree.Add(message.lpszSubject);

				message.lpszNoteText = EncodeString(mailText, encoding);
				pointersToFree.Add(message.lpszNoteText);

				message.lpOriginator = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPI.RecipDesc)));
				pointersToFree.Add(message.lpOriginator);
				Marshal.StructureToPtr(origRecipDesc, message.lpOriginator, false);

				message.lpRecips = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPI.RecipDesc)));
				pointersToFree.Add(message.lpRecips);
				Marshal.StructureToPtr(recipDesc, message.lpRecips, false);

				if (attachments != null && attachments.Count > 0)
				{
					int attachmentStructSize = Marshal.SizeOf(typeof(MAPI.FileDesc));
					message.nFileCount = attachments.Count;
					// One contiguous block holds every FileDesc. Example: with a struct size of S
					// bytes, entry 2 is written at lpFiles plus 2×S.
					message.lpFiles = Marshal.AllocHGlobal(attachmentStructSize * attachments.Count);
					pointersToFree.Add(message.lpFiles);

					for (int i = 0; i < attachments.Count; i++)
					{
						MAPI.FileDesc attachment = new MAPI.FileDesc();
						attachment.nPosition = -1;
						// Paths are passed through unchecked, so a missing file is reported by the
						// mail call's result code.
						attachment.lpszPathName = EncodeString(attachments[i], encoding);
						pointersToFree.Add(attachment.lpszPathName);

						Marshal.StructureToPtr(attachment, new IntPtr(message.lpFiles.ToInt64() + (i * attachmentStructSize)), false);
					}
				}

				// Uses IntPtr.Zero as the session because one is not supplied
				int result = MAPI.SendMail(IntPtr.Zero, windowHandle, ref message, MAPI.DIALOG, 0);
				// Any non-zero code throws, including a user cancelling the dialog.
				MAPI.ThrowExceptionForResult(result);
			}
			finally
			{
				// Destroy pointers to unmanaged memory that were allocated
				for (int i = 0; i < pointersToFree.Count; i++)

					if (pointersToFree[i] != IntPtr.Zero)
						Marshal.FreeHGlobal(pointersToFree[i]);
			}
		}

		/// <summary>
		/// Returns a zero-terminated copy of the string in unmanaged memory, which the caller must
		/// free with FreeHGlobal. A null string gives IntPtr.Zero. Example: "abc" in UTF-8 is 3
		/// bytes plus 4 zero bytes, so 7 bytes are allocated.
		/// </summary>
		private static IntPtr EncodeString(string str, Encoding encoding)
		{
			if (str == null)
				return IntPtr.Zero;

			byte[] bytes = encoding.GetBytes(str);
			IntPtr ptr = Marshal.AllocHGlobal(bytes.Length + 4);
			Marshal.Copy(bytes, 0, ptr, bytes.Length);
			// Four zero bytes end the string for encodings whose code units are up to 4 bytes
			// wide.
			Marshal.WriteInt32(new IntPtr(ptr.ToInt64() + bytes.Length), 0);
			return ptr;
		}

		/// <summary>
		/// Reads the default mail client's name from the default value of
		/// HKLM\SOFTWARE\Clients\Mail, then reads SupportUTF8 from that client's subkey.
		/// </summary>
		private static bool CheckUTF8Support()
		{
			try
			{
				RegistryKey lmKey = Registry.LocalMachine;
				using (RegistryKey mailClient = lmKey.OpenSubKey("SOFTWARE\\Clients\\Mail", false))
				{
					if (mailClient != null)
					{
						string appName = mailClient.GetValue(string.Empty) as string;

						if (!string.IsNullOrEmpty(appName))
						{
							using (RegistryKey app = lmKey.OpenSubKey("SOFTWARE\\Clients\\Mail\\" + appName, false))
							{
								if (app != null)
								{
									object value = app.GetValue("SupportUTF8");

									if (value != null)
									{
										// DWORD registry values come back as int and QWORD values
										// as long. Any non-zero integer counts as supported, while
										// other value types count as unsupported.
										if (value is int && (int)value != 0)
										{
											return true;
										}
										else if (value is uint && (uint)value != 0)
										{
											return true;
										}
										else if (value is long && (long)value != 0)
										{
											return true;
										}
										else if (value is ulong && (ulong)value != 0)
										{
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}

			// A missing key, an empty client name, a zero or non-integer value, or any exception
			// raised while reading gives false.
			return false;
		}
	}
}
