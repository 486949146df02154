using System;
using Devart.AppCore.Contracts;

namespace Devart.EntityExplorer.Wpf
{
  /// <summary>
  /// The plugin that owns the "Object Explorer" tool window (EntityExplorer.plugin). The window
  /// manager asks it for the window's content the first time the window is shown.
  /// </summary>
  public sealed class EntityExplorerPlugin : IPlugin, IToolWindowContentFactory
  {
    private IServiceProvider serviceProvider;

    public void SetSite(IServiceProvider serviceProvider)
    {
      this.serviceProvider = serviceProvider;
    }

    public IToolWindowContent CreateContent(string windowID)
    {
      return new EntityExplorerContent(this.serviceProvider);
    }
  }
}
