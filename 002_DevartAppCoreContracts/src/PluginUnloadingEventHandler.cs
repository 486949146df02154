namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate used in the event <see cref="IPluginManager.PluginUnloading" />.
    /// </summary>
    public delegate void PluginUnloadingEventHandler(string pluginId, IPlugin plugin, ref bool cancelUnloading);
}
