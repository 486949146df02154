/*
 * Holds a plain-text file in memory as one string. The encoding detected at load is kept and
 * reused when saving. The format comes from a name or the file's extension. Setting Text marks the
 * document modified and raises DataChanged. Load and Save clear the new and modified flags and
 * raise Reloaded or Saved. Saving under a different path also moves the moniker and name and
 * reports both changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// A plain-text file held in memory as one string. The file's encoding is kept from loading
	/// to saving; the format is chosen by the file's extension.
	/// </summary>
	internal sealed class TextDocument : IFileDocument
	{
		/// <summary>
		/// The first entry, sql, is what SelectFormat falls back to when neither the format name
		/// nor the extension matches.
		/// </summary>
		private static readonly BriefFileFormatInfo[] formats = new BriefFileFormatInfo[]
		{
			new BriefFileFormatInfo { Format = "sql", Name = "ProgramStrings.SqlFiles", Extension = ".sql" },
			new BriefFileFormatInfo { Format = "txt", Name = "ProgramStrings.TextFiles", Extension = ".txt" }
		};

		private string factoryID;
		private string type;
		private string moniker;
		private string name;
		private bool isNew;
		private bool isModified;
		private string text = string.Empty;
		/// <summary>
		/// UTF-8 without a byte order mark is the encoding for new documents, and the reader's
		/// fallback for files without one.
		/// </summary>
		private Encoding encoding = new UTF8Encoding(false);
		private BriefFileFormatInfo currentFormat;

		internal TextDocument(string factoryID, string type, string moniker, bool isNew, string name)
		{
			this.factoryID = factoryID;
			this.type = type;
			this.moniker = moniker;
			this.isNew = isNew;
			// A moniker of C:\work\a.sql with no suggested name gives the name a.sql.
			this.name = string.IsNullOrEmpty(name) ? Path.GetFileName(moniker) : name;
			// The format passed is null, so the extension decides: .txt gives txt, and .log
			// matches nothing and gives sql.
			this.currentFormat = SelectFormat(moniker, null);
		}

		/// <summary>
		/// Setting a different text marks the document modified and raises DataChanged.
		/// </summary>
		internal string Text
		{
			get { return this.text; }
			set
			{
				// String equality compares by value. When the editor refills its box after Reload,
				// the box's change sends back the same text, and the document stays unmodified.
				if (value == this.text)
					return;

				this.text = value;
				this.isModified = true;

				if (DataChanged != null)
					DataChanged(this, null);
			}
		}

		#region IDocument Members

		public string FactoryID
		{
			get { return this.factoryID; }
		}

		public string Type
		{
			get { return this.type; }
		}

		public object DocumentData
		{
			get { return this.text; }
		}

		public string Moniker
		{
			get { return this.moniker; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public bool IsNew
		{
			get { return this.isNew; }
		}

		public bool IsModified
		{
			get { return this.isModified; }
		}

		public void Load(Dictionary<string, object> additionalParameters)
		{
			this.Load(this.moniker, additionalParameters);
		}

		public void Save(Dictionary<string, object> additionalParameters)
		{
			this.Save(this.moniker, this.currentFormat.Format, additionalParameters);
		}

		public event DocumentMonikerChangedEventHandler MonikerChanged;

		public event DocumentNameChangedEventHandler NameChanged;

		public event DocumentReloadedEventHandler Reloaded;

		public event DocumentDataChangedEventHandler DataChanged;

		public event DocumentSavedEventHandler Saved;

		#endregion

		#region IFileDocument Members

		public BriefFileFormatInfo CurrentFormat
		{
			get { return this.currentFormat; }
		}

		public IList<BriefFileFormatInfo> SupportedFileFormats
		{
			get { return formats; }
		}

		public void Load(string filePath, Dictionary<string, object> additionalParameters)
		{
			// The true flag lets a byte order mark in the file override the encoding passed in.
			using (StreamReader reader = new StreamReader(filePath, this.encoding, true))
			{
				this.text = reader.ReadToEnd();
				// CurrentEncoding is read after ReadToEnd, once detection has happened; Save
				// writes the file back with it.
				this.encoding = reader.CurrentEncoding;
			}

			// Loading replaces the text without raising DataChanged; Reloaded is the signal the
			// editor uses to refill its box.
			this.isNew = false;
			this.isModified = false;

			if (Reloaded != null)
				Reloaded(this);
		}

		/// <summary>
		/// Saving to another path makes that path the document's moniker and its file name the
		/// document's name.
		/// </summary>
		public void Save(string targetFilePath, string targetFormat, Dictionary<string, object> additionalParameters)
		{
			// The file is written before any state changes, so if WriteAllText throws, the
			// moniker, format and flags stay as they were.
			File.WriteAllText(targetFilePath, this.text, this.encoding);

			// A named format wins over the extension: saving b.txt with format sql keeps the sql
			// format.
			this.currentFormat = SelectFormat(targetFilePath, targetFormat);
			this.isNew = false;
			this.isModified = false;

			// Paths are compared without case, so C:\A.SQL and c:\a.sql count as the same file and
			// raise no change events.
			if (!string.Equals(targetFilePath, this.moniker, StringComparison.OrdinalIgnoreCase))
			{
				string oldMoniker = this.moniker;
				string oldName = this.name;

				// The new values are stored before the events, so handlers see them; the old
				// values go out as arguments.
				this.moniker = targetFilePath;
				this.name = Path.GetFileName(targetFilePath);

				if (MonikerChanged != null)
					MonikerChanged(this, oldMoniker, this.moniker);
				if (NameChanged != null)
					NameChanged(this, oldName, this.name);
			}

			// Saved is raised on every successful save, including one to the same path.
			if (Saved != null)
				Saved(this);
		}

		#endregion

		/// <summary>
		/// The named format wins; without one the file's extension picks it, and the first format
		/// is taken when neither matches.
		/// </summary>
		private static BriefFileFormatInfo SelectFormat(string filePath, string format)
		{
			// GetExtension includes the dot, which matches the Extension values such as .sql.
			string extension = Path.GetExtension(filePath);

			foreach (BriefFileFormatInfo info in formats)
			{
				// A null format matches no entry, so the extension loop decides.
				if (string.Equals(info.Format, format, StringComparison.OrdinalIgnoreCase))
					return info;
			}

			foreach (BriefFileFormatInfo info in formats)
			{
				if (string.Equals(info.Extension, extension, StringComparison.OrdinalIgnoreCase))
					return info;
			}

			return formats[0];
		}
	}
}
