/*
 * Loads and saves a plugin manifest tree through an injected file system, and resolves paths
 * against the tree root or a given node. Load checks the root element and namespace, then passes
 * each top-level Node element to the base class's LoadXml. Nodes from several loads therefore
 * merge into one tree. Save always writes a ManifestCache root that wraps the output of SaveXml.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Devart.AppCore.Contracts;
using Devart.Foundation;
using System.Runtime.CompilerServices;

namespace Devart.AppCore.Plugins
{
	internal class DataTree : DataNode, IDataTree
	{
		#region Interface

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataTree(IFileSystem fs)
			: base(null, "/")
		{
			// Required because the file-path overloads of Load and Save open their streams through
			// it.
			if (fs == null)
				throw new ArgumentNullException("fs");
			this.fs = fs;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load(string filePath)
		{
			using (var xml = this.fs.CreateFileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				this.Load(xml);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load(Stream stream)
		{
			using (var xr = new XmlTextReader(stream))
			{
				// With no resolver, external resources that the document references, such as a
				// DTD, are not fetched.
				xr.XmlResolver = null;
				xr.MoveToContent();
				// The root must be in the manifest namespace and be either Plugin or
				// ManifestCache, so a file written by Save loads back.
				if (!string.Equals(xr.NamespaceURI, DataTree.XmlNamespace, StringComparison.Ordinal))
					throw new XmlException(string.Format("The given XML is not conformant to the following specification: {0}", DataTree.XmlNamespace), (Exception)null, xr.LineNumber, xr.LinePosition);
				if (!string.Equals(xr.LocalName, DataTree.XmlElementPlugin, StringComparison.OrdinalIgnoreCase) && !string.Equals(xr.LocalName, DataTree.XmlElementManifestCache, StringComparison.OrdinalIgnoreCase))
					throw new XmlException("The given XML is not a valid plugin manifest.", (Exception)null, xr.LineNumber, xr.LinePosition);
				// Plugin is readed for checking only, it's not stored in the tree.
				while (xr.Read())
				{
					// Only Node elements may appear below the root. Each one starts a subtree that
					// LoadXml reads up to its own end tag.
					if (xr.NodeType == XmlNodeType.Element)
					{
						if (!string.Equals(xr.LocalName, DataTree.XmlElementNode, StringComparison.OrdinalIgnoreCase))
							throw new XmlException(string.Format("Invalid element '{0}'.", xr.LocalName), (Exception)null, xr.LineNumber, xr.LinePosition);
						this.LoadXml(xr);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save(string filePath)
		{
			// FileMode.Create replaces any existing file.
			using (var xml = this.fs.CreateFileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
				this.Save(xml);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save(Stream stream)
		{
			using (var xw = new XmlTextWriter(stream, Encoding.UTF8))
			{
				xw.WriteStartDocument();
				xw.WriteStartElement(DataTree.XmlElementManifestCache);
				// Declares the namespace both as default and with the pm prefix; the unprefixed
				// Node elements from SaveXml fall in the default namespace.
				xw.WriteAttributeString("xmlns", null, null, DataTree.XmlNamespace);
				xw.WriteAttributeString("xmlns", DataTree.XmlNamespacePrefix, null, DataTree.XmlNamespace);
				this.SaveXml(xw, string.Empty);
				xw.WriteEndElement();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IDataNode GetNode(IDataNode root, string path)
		{
			// A null root means the tree itself; any other root must be a DataNode, or the cast
			// throws InvalidCastException.
			if (root == null)
				return this.GetNodeInternal(path, true);
			return ((DataNode)root).GetNodeInternal(path, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryGetNode(IDataNode root, string path, out IDataNode result)
		{
			if (root == null)
				result = this.GetNodeInternal(path, false);
			else
				result = ((DataNode)root).GetNodeInternal(path, false);
			// A path that is not found gives false, but a null or empty path still throws
			// ArgumentNullException.
			return result != null;
		}

		#endregion

		#region Constants

		internal const string XmlNamespace = "http://schemas.appcore.example/2010/plugins";
		internal const string XmlNamespacePrefix = "pm";
		internal const string XmlElementManifestCache = "ManifestCache";
		internal const string XmlElementPlugin = "Plugin";
		internal const string XmlElementNode = "Node";
		internal const string XmlAttributePath = "path";
		
		#endregion

		#region Fields

		private IFileSystem fs;

		#endregion
	}
}
