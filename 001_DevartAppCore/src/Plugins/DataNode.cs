/*
 * Holds a case-insensitive tree of named nodes, addressed by slash-separated paths, where each
 * node has an ordered list of data items and child nodes. Children are found through a dictionary
 * keyed by lowercased name and are listed in insertion order in a parallel list, and each method
 * that adds a child updates both. Merge and Clone copy subtrees deeply, while LoadXml and SaveXml
 * read and write the manifest's Node elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Devart.AppCore.Contracts;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Devart.AppCore.Plugins
{
	internal class DataNode : IDataNode
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataNode(DataNode parent, string name)
			: this()
		{
			// The name keeps its casing but the path is lowercased, so child "Foo" of root child
			// "Bar" gets path "/bar/foo".
			this.parent = parent;
			this.name = name;
			if (parent != null)
			{
				if (parent.path != "/")
					this.path = parent.path + "/" + name.ToLowerInvariant();
				else this.path = parent.path + name.ToLowerInvariant();
			}
			else
				this.path = "/";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataNode()
		{
			// Clone relies on this constructor to get empty collections without a path being
			// computed.
			this.nodes = new Dictionary<string, DataNode>();
			this.subNodes = new List<IDataNode>();
			this.subNodesReadonly = new ReadOnlyCollection<IDataNode>(this.subNodes);
			this.items = new List<IDataItem>();
			this.itemsReadonly = new ReadOnlyCollection<IDataItem>(this.items);
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.name; }
		}

		public string Path
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.path; }
		}

		public IDataNode Parent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.parent; }
		}

		public IList<IDataNode> SubNodes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.subNodesReadonly; }
		}

		public IList<IDataItem> Items
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.itemsReadonly; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Merge(DataNode mergedNode)
		{
			// Items are cloned and appended, not matched, so merging the same source twice leaves
			// every item twice.
			foreach (DataItem item in mergedNode.items)
				this.items.Add((IDataItem)item.Clone());
			foreach (DataNode subNode in mergedNode.subNodes)
			{
				var lowerCaseName = subNode.name.ToLowerInvariant();
				DataNode node;
				// A child whose lowercased name already exists is merged recursively; any other
				// child is deep-cloned under this node.
				if (this.nodes.TryGetValue(lowerCaseName, out node))
				{
					node.Merge(subNode);
				}
				else
				{
					node = subNode.Clone(this);
					this.nodes.Add(lowerCaseName, node);
					this.subNodes.Add(node);
				}
			}
		}

		/// <summary>
		/// Builds a deep copy under the given parent that keeps this node's path unchanged and
		/// shares no lists with the source.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataNode Clone(DataNode parent)
		{
			var clonedNode = new DataNode();
			clonedNode.path = this.path;
			clonedNode.name = this.name;
			clonedNode.parent = parent;
			foreach (DataItem item in this.items)
				clonedNode.items.Add((IDataItem)item.Clone());
			foreach (DataNode subNode in this.subNodes)
			{
				var clonedSubNode = subNode.Clone(clonedNode);
				clonedNode.subNodes.Add(clonedSubNode);
				clonedNode.nodes.Add(clonedSubNode.name.ToLowerInvariant(), clonedSubNode);
			}
			return clonedNode;
		}

		/// <summary>
		/// Empty segments are ignored, so "/a//B" and "a/b" reach the same node. A null or empty
		/// path throws even when throwException is false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataNode GetNodeInternal(string path, bool throwException)
		{
			if (string.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
			var node = this;
			foreach (var split in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// On a miss TryGetValue sets node to null, so the non-throwing mode returns null,
				// not the deepest node found.
				if (!node.nodes.TryGetValue(split.ToLowerInvariant(), out node))
				{
					if (!throwException)
						break;
					throw new ArgumentException(string.Format("Node '{0}' is not found.", path));
				}
			}
			return node;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadXml(XmlTextReader reader)
		{
			// Read first, because once the reader moves onto the attribute it no longer describes
			// the element.
			var empty = reader.IsEmptyElement;
			if (!reader.MoveToAttribute(DataTree.XmlAttributePath))
				throw new XmlException(string.Format("Element '{0}' has no path attribute.", reader.LocalName), (Exception)null, reader.LineNumber, reader.LinePosition);
			var path = reader.Value;
			if (string.IsNullOrEmpty(path))
				throw new XmlException(string.Format("Attribute '{0}' is empty.", reader.LocalName), (Exception)null, reader.LineNumber, reader.LinePosition);
			// Resolved relative to this node, creating missing segments, so a nested Node with
			// path "c" inside one with path "/a/b" lands at /a/b/c.
			var parent = GetNodeOrCreateNew(path);
			if (!empty)
			{
				reader.MoveToElement();
				while (reader.Read())
				{
					// Nested Node elements are read by the recursive call, so the first Node end
					// tag seen here belongs to this element.
					if (reader.NodeType == XmlNodeType.EndElement &&
						 string.Equals(reader.LocalName, DataTree.XmlElementNode, StringComparison.OrdinalIgnoreCase) &&
						 string.Equals(reader.NamespaceURI, DataTree.XmlNamespace, StringComparison.Ordinal))
						break;
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (string.Equals(reader.LocalName, DataTree.XmlElementNode, StringComparison.OrdinalIgnoreCase) &&
							 string.Equals(reader.NamespaceURI, DataTree.XmlNamespace, StringComparison.Ordinal))
							parent.LoadXml(reader);
						else
							parent.items.Add((IDataItem)DataItem.LoadXml(reader));
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SaveXml(XmlWriter writer, string emptyParentPath)
		{
			// A node with no items and one child, and always the root, writes no element and
			// passes its name down as a prefix. For example, an item-less "a" whose one child "b"
			// has items gives a single Node with path "/a/b". Children of a written node start
			// again with an empty prefix, so their paths are relative, as LoadXml expects.
			if (items == null || items.Count == 0)
			{
				if (subNodes != null && subNodes.Count == 1 || name == "/")
				{
					if (name != "/")
						emptyParentPath += name;
					emptyParentPath += "/";
					foreach (DataNode subNode in subNodes)
						subNode.SaveXml(writer, emptyParentPath);
					return;
				}
			}
			writer.WriteStartElement(DataTree.XmlElementNode);
			writer.WriteAttributeString(DataTree.XmlAttributePath, emptyParentPath + name);
			foreach (DataItem item in items)
				item.SaveXml(writer);
			foreach (DataNode subNode in subNodes)
				subNode.SaveXml(writer, String.Empty);
			writer.WriteEndElement();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataNode GetNodeOrCreateNew(string path)
		{
			if (string.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
			var node = this;
			foreach (var split in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var nextNodeLoweredName = split.ToLowerInvariant();
				DataNode nextNode;
				if (!node.nodes.TryGetValue(nextNodeLoweredName, out nextNode))
				{
					nextNode = new DataNode(node, split);
					node.nodes.Add(nextNodeLoweredName, nextNode);
					node.subNodes.Add(nextNode);
				}
				node = nextNode;
			}
			return node;
		}

		private DataNode parent;
		private string name;
		private string path;
		/// <summary>
		/// Keyed by lowercased name and holding the same nodes as subNodes, which keeps insertion
		/// order.
		/// </summary>
		private Dictionary<string, DataNode> nodes;
		private List<IDataNode> subNodes;
		private ReadOnlyCollection<IDataNode> subNodesReadonly;
		private List<IDataItem> items;
		private ReadOnlyCollection<IDataItem> itemsReadonly;
	}
}
