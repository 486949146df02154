/*
 * Assembles an error report by asking every provider for each ErrorReportPart in enum value order
 * and joining the answers. BuildErrorReportPart concatenates the non-empty texts of all providers
 * for one part, swallows provider exceptions, and returns empty when the result is only
 * whitespace. BuildErrorReport then puts a captioned banner from GetPartDelimeter before each
 * non-empty part. Parts that come back empty get neither banner nor text.
 */
using System;
using System.Collections.Generic;
using Devart.AppCore.Contracts;
using System.Text;
using System.Runtime.CompilerServices;

namespace Devart.AppCore.Services
{
	internal static class ErrorReportBuilder
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal static string BuildErrorReport(IList<IErrorInfoProvider> infoProviders, Exception error,
			object catcher, IProductInfo productInfo)
		{
			if (infoProviders == null)
				throw new ArgumentNullException("infoProviders");

			if (error == null)
				throw new ArgumentNullException("error");

			if (productInfo == null)
				throw new ArgumentNullException("productInfo");

			StringBuilder sb = new StringBuilder();

			// Enum.GetValues returns values sorted by numeric value, so the report order follows
			// the enum, not the declaration order. A part without a caption case gets a bare
			// dashed line.
			Array parts = Enum.GetValues(typeof(ErrorReportPart));
			for (int i = 0; i < parts.Length; i++)
			{
				ErrorReportPart part = (ErrorReportPart)parts.GetValue(i);
				string text = BuildErrorReportPart(part, infoProviders, error, catcher, productInfo);
				if (!string.IsNullOrEmpty(text))
				{
					string delimeter = GetPartDelimeter(part);
					if (!string.IsNullOrEmpty(delimeter))
						sb.AppendLine(delimeter);

					sb.AppendLine(text);
				}
			}

			string result = sb.ToString();
			sb.Length = 0;
			return result;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal static string BuildErrorReportPart(ErrorReportPart part, IList<IErrorInfoProvider> infoProviders, Exception error,
			object catcher, IProductInfo productInfo)
		{
			if (infoProviders == null)
				throw new ArgumentNullException("infoProviders");

			if (error == null)
				throw new ArgumentNullException("error");

			StringBuilder sb = new StringBuilder();

			// Null providers are skipped. A line break follows a provider's text unless it is the
			// last entry in the list.
			for (int i = 0; i < infoProviders.Count; i++)
			{
				IErrorInfoProvider provider = infoProviders[i];
				if (provider != null)
				{
					string part2 = null;
					// Swallowing the exception keeps one failing provider from losing the other
					// providers' text for this part.
					try
					{
						part2 = provider.BuildReportPart(part, error, catcher, productInfo);
					}
					catch
					{ }

					if (!string.IsNullOrEmpty(part2))
					{
						sb.Append(part2);
						if (i != infoProviders.Count - 1)
							sb.AppendLine();
					}
				}
			}

			if (sb.Length == 0)
				return string.Empty;

			// Text made only of whitespace, such as a lone newline from a provider, counts as
			// empty, so the part and its banner are dropped.
			bool empty = true;
			for (int i = 0; i < sb.Length; i++)
			{
				if (!char.IsWhiteSpace(sb[i]))
				{
					empty = false;
					break;
				}
			}

			if (empty)
				return string.Empty;

			string result = sb.ToString();
			sb.Length = 0;
			return result;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private static string GetPartDelimeter(ErrorReportPart part)
		{
			string caption = null;
			switch (part)
			{
				case ErrorReportPart.Title:
					caption = "Application Information";
					break;

				case ErrorReportPart.Exception:
					caption = "Exception Details";
					break;

#pragma warning disable 0618
				case ErrorReportPart.Environment:
                    caption = "Environment and Settings";
                    break;
#pragma warning restore 0618

				case ErrorReportPart.System:
					caption = "Operation System and Hardware";
					break;

				case ErrorReportPart.Misc:
					caption = "Miscellaneous";
					break;
			}

			if (string.IsNullOrEmpty(caption))
				return delim;

			// The caption is centered in 70 columns. For "Miscellaneous" (13 characters), (70 -
			// 13) / 2 = 28, so it is padded to 41 characters with 28 leading spaces.
			int len = (SizeOfSection - caption.Length) / 2;
			if (len > 0)
				caption = caption.PadLeft(len + caption.Length);

			return delim + Environment.NewLine + caption + Environment.NewLine + delim;
		}

		const int SizeOfSection = 70;
		private static readonly string delim = new string('-', SizeOfSection);
	}
}
