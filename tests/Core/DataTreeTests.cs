/*
 * Checks that item values survive a manifest load, a save and a reload of the tree, as the plugin
 * cache needs.
 */
using System.IO;
using System.Text;
using Devart.AppCore.Contracts;
using Devart.AppCore.Plugins;
using Devart.Foundation;
using Xunit;

namespace BackEnd.Tests.Core
{
	/// <summary>
	/// A manifest read into the tree and written back as the plugin cache, as CoreLoader does.
	/// </summary>
	public class DataTreeTests
	{
		[Fact]
		public void ItemsKeepTheirValuesThroughTheCache()
		{
			// The first item mixes a foreign-namespace attribute, leading text, an empty child and
			// a child with text; the second has only an id.
			string manifest = "<Plugin xmlns=\"" + DataTree.XmlNamespace + "\" xmlns:x=\"urn:x\"><Node path=\"Items\">" +
				"<Item x:Tag=\"t\">lead<Empty/><Child>2</Child></Item><Item id=\"second\"/></Node></Plugin>";
			DataTree tree = new DataTree(new IntrinsicFileSystemWrapper());
			tree.Load(new MemoryStream(Encoding.UTF8.GetBytes(manifest)));

			MemoryStream cache = new MemoryStream();
			tree.Save(cache);
			DataTree cached = new DataTree(new IntrinsicFileSystemWrapper());
			cached.Load(new MemoryStream(cache.ToArray()));

			IDataNode node = cached.GetNode(null, "Items");
			Assert.Equal(2, node.Items.Count);
			// Values are read by lowercase name: x:Tag by its local name, the item's own text as
			// item and Child's text as child.
			Assert.Equal("t", node.Items[0].GetValue("tag"));
			Assert.Equal("lead", node.Items[0].GetValue("item"));
			Assert.Equal("2", node.Items[0].GetValue("child"));
			Assert.Equal("second", node.Items[1].GetValue("id"));
		}
	}
}
