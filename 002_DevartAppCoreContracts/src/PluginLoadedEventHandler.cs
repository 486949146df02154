namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate used in the event <see cref="IPluginManager.PluginLoaded"/>.
    /// </summary>
    public delegate void PluginLoadedEventHandler(string pluginId, IPlugin plugin);
}
