using System;
using System.IO;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	internal sealed class FilePathEqualityComparer : IMonikerEqualityComparer
	{
		public static readonly FilePathEqualityComparer Instance = new FilePathEqualityComparer();

		private FilePathEqualityComparer()
		{
		}

		/// <summary>
		/// A new document's moniker is compared as it is, without resolving to a full path. For a
		/// saved document both monikers are resolved against the current directory, so a relative
		/// name matches only within that directory.
		/// </summary>
		public bool AreEqual(IDocument documentX, string documentType, string monikerX, string monikerY)
		{
			if (!documentX.IsNew)
			{
				monikerX = Path.GetFullPath(monikerX);
				monikerY = Path.GetFullPath(monikerY);
			}

			// Comparison ignores case using the current culture, so "A.txt" and "a.TXT" count as
			// the same document.
			return String.Equals(monikerX, monikerY, StringComparison.CurrentCultureIgnoreCase);
		}
	}
}
