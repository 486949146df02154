namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate used in the event <see cref="IPluginManager.PluginUnloaded"/>.
    /// </summary>
    public delegate void PluginUnloadedEventHandler(string pluginId);
}
