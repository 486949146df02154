/*
 * Sends a mail message straight to an SMTP server over the network, using the current user's
 * Windows credentials. Each listed file that exists is attached. A file that fails while being
 * read or attached is left out, and the message is still sent.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Collections.Generic;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	internal static class DirectMailSender
	{
		internal static void Send(string smtpServer, int smtpPort, string mailToAddress, string mailToName, string mailSubject, string mailText, IList<string> attachments)
		{
			if (string.IsNullOrEmpty(smtpServer))
				throw new ArgumentNullException("smtpServer");

			if (string.IsNullOrEmpty(mailToAddress))
				throw new ArgumentNullException("mailToAddress");

			// The same mailToAddress is used as both sender and recipient. Disposing the message
			// also disposes its attachments.
			using (MailMessage mailMessage = new MailMessage(mailToAddress, mailToAddress, mailSubject, mailText))
			{
				if (attachments != null && attachments.Count > 0)
				{
					for (int i = 0; i < attachments.Count; i++)
					{
						string attachment = attachments[i];
						// An exception here drops only this one file, and the loop moves on to the
						// next path.
						try
						{
							if (!File.Exists(attachment))
								continue;
							// Every file gets the application/zip media type whatever its
							// extension. Its file-system timestamps are copied into the content
							// disposition.
							Attachment mailAttachment = new Attachment(attachment, "application/zip");
							ContentDisposition disposition = mailAttachment.ContentDisposition;
							disposition.CreationDate = File.GetCreationTime(attachment);
							disposition.ModificationDate = File.GetLastWriteTime(attachment);
							disposition.ReadDate = File.GetLastAccessTime(attachment);

							mailMessage.Attachments.Add(mailAttachment);
						}
						catch
						{
						}
					}
				}

				SmtpClient smtp = new SmtpClient(smtpServer, smtpPort);
				smtp.Credentials = CredentialCache.DefaultNetworkCredentials;
				smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
				// The timeout is in milliseconds, so a send that runs past 5 seconds throws from
				// Send.
				smtp.Timeout = 5000;
				smtp.Send(mailMessage);
			}
		}
	}
}
