namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate used in the event <see cref="IPluginManager.PluginLoading"/>.
    /// </summary>
    public delegate void PluginLoadingEventHandler(string pluginId, ref bool cancelLoading);
}
