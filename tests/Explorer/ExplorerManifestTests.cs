using System.Linq;
using Devart.AppCore;
using Devart.AppCore.Contracts;
using Devart.AppCore.Plugins;
using Xunit;

namespace BackEnd.Tests.Explorer
{
  public class ExplorerManifestTests
  {
    // The window manager gives the "Object Explorer" window the owner of its /UI/Toolwindows
    // item as plugin ID and asks that plugin for its content; the plugin must be registered
    // under that ID with the class that creates the content.
    [Fact]
    public void ShippedManifestDeclaresToolWindowOwnedByItsPlugin()
    {
      var core = new Core();
      var loader = new CoreLoader(core);
      loader.Initialize(new CoreInitParams { UserSettingsFolderName = "BackEnd.Tests.Explorer", SharedSettingsFolderName = "BackEnd.Tests.Explorer" });
      loader.Load(new CoreLoadParams { DoNotUseCache = true });

      IDataItem window = core.Tree.GetNode(null, "/UI/Toolwindows").Items
        .Single(item => item.GetValue("id", null) == "EntityExplorer");
      Assert.Equal("Object Explorer", window.GetValue("title"));
      Assert.True(core.Plugins.IsPluginRegistered(window.Owner));
      Assert.True(core.Plugins.IsPluginEnabled(window.Owner));

      PluginInfo info = PluginManager.ReadPluginInfo(null, core.Tree.GetNode(null, "plugins/" + window.Owner));
      Assert.Equal("Devart.EntityExplorer.Wpf.EntityExplorerPlugin", info.ClassName);
      Assert.Equal("Devart.EntityExplorer.Wpf", info.AssemblyName);
    }
  }
}
