using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Plugins
{
	/// <summary>
	/// One element of a manifest tree. Value names are stored lower-cased, so lookups ignore case.
	/// </summary>
	internal class DataItem : IDataItem
	{
		private string type;
		private string owner;
		private Dictionary<string, string> values;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataItem()
		{
			this.values = new Dictionary<string, string>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataItem(DataItem item)
		{
			this.type = item.type;
			this.owner = item.owner;
			// The values dictionary is copied so a clone can be changed without touching the
			// source.
			this.values = new Dictionary<string, string>(item.values);
		}

		public string Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.type; }
		}

		public string Owner
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.owner; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.owner = value; }
		}

		public ICollection<string> ValueNames
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.values.Keys; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValue(string name)
		{
			// An empty name throws ArgumentNullException as well.
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			string value;

			// A missing value throws; GetValue(name, default) and TryGetValue do not.
			if (!this.values.TryGetValue(name.ToLowerInvariant(), out value))
				throw new ArgumentException(string.Format("Can't find value '{0}'.", name));

			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValue(string name, string defaultValue)
		{
			string result;

			if (!this.TryGetValue(name, out result))
				result = defaultValue;

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryGetValue(string name, out string result)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			return this.values.TryGetValue(name.ToLowerInvariant(), out result);
		}

		#region Serialization

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataItem Clone()
		{
			return new DataItem(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataItem LoadXml(XmlReader reader)
		{
			DataItem result = new DataItem();

			result.type = reader.Name;

			if (reader.HasAttributes)
			{
				// Only an owner attribute in the plugin schema namespace counts as the owner; the
				// loop below stores every other attribute as a value, under its local name.
				result.owner = reader.GetAttribute("owner", DataTree.XmlNamespace);

				for (int i = 0; i < reader.AttributeCount; i++)
				{
					reader.MoveToAttribute(i);

					if (reader.LocalName == "owner" && reader.NamespaceURI == DataTree.XmlNamespace)
						continue;

					result.values[reader.LocalName.ToLowerInvariant()] = reader.Value;
				}

				reader.MoveToElement();
			}

			// Nested child elements become values too: each text node is stored under the
			// lower-cased name of the element read last, which is the item itself for text before
			// any child. Example: <a><b>1</b></a> gives value b = "1".
			if (!reader.IsEmptyElement)
			{
				int level = 0;
				string name = reader.LocalName.ToLowerInvariant();

				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						// Only a closing tag at depth zero that matches this item's name ends the
						// read, so nested elements of the same name do not cut it short.
						if (level == 0 && string.Equals(result.Type, reader.LocalName, StringComparison.OrdinalIgnoreCase))
							break;
						else
							level--;
					}
					else if (reader.NodeType == XmlNodeType.Element)
					{
						name = reader.LocalName.ToLowerInvariant();
						// An empty child has no end tag, so it does not go a level down.
						if (!reader.IsEmptyElement)
							level++;
					}
					else if (reader.NodeType == XmlNodeType.Text)
					{
						result.values[name] = reader.Value;
					}
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SaveXml(XmlWriter writer)
		{
			writer.WriteStartElement(this.type);

			// The owner is written with the "pm" prefix and no namespace URI, so it relies on that
			// prefix being declared by an outer element.
			if (!string.IsNullOrEmpty(this.owner))
				writer.WriteAttributeString("pm", "owner", null, this.owner);

			foreach (var pair in this.values)
			{
				writer.WriteAttributeString(pair.Key, pair.Value);
			}

			writer.WriteEndElement();
		}

		#endregion
	}
}
