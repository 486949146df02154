using System.Collections.Generic;
using System.IO;

using Devart.AppCore.Contracts;
using Devart.AppCore.Plugins;
using Devart.Foundation;
using Xunit;

namespace BackEnd.Tests.Start
{
	/// <summary>
	/// The manifest the program ships beside itself, read as CoreLoader reads it: one plugin
	/// whose class the plugin manager can create, the editors for .sql and .txt files, and the
	/// main menu's File and Edit submenus.
	/// </summary>
	public class ProgramManifestTests
	{
		[Fact]
		public void ShippedManifest_RegistersTextEditorPluginEditorsAndMenu()
		{
			DataTree tree = new DataTree(new IntrinsicFileSystemWrapper());
			tree.Load(Path.Combine(System.AppContext.BaseDirectory, "Start", "Devart.AppCore.Wpf.plugin"));

			IDataNode plugins = tree.GetNode(null, "plugins");
			Assert.Single(plugins.SubNodes);
			PluginInfo info = PluginManager.ReadPluginInfo(null, plugins.SubNodes[0]);
			Assert.Equal("TextEditor", info.PluginId);
			Assert.Equal("Devart.AppCore.Wpf", info.AssemblyName);
			Assert.Equal("Devart.AppCore.Wpf.TextDocumentPlugin", info.ClassName);

			List<string> extensions = new List<string>();
			foreach (IDataItem item in tree.GetNode(null, "Editors").Items)
			{
				Assert.Equal("Editor", item.Type);
				Assert.False(string.IsNullOrEmpty(item.GetValue("id")));
				extensions.Add(item.GetValue("extension"));
			}
			Assert.Equal(new[] { ".sql", ".txt" }, extensions);

			IDataNode menu = tree.GetNode(null, "/UI/MainMenu");
			foreach (IDataItem item in menu.Items)
				Assert.True(tree.TryGetNode(menu, item.GetValue("id"), out IDataNode submenu) && submenu.Items.Count > 0);
		}
	}
}
