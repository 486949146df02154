using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate used in the event <see cref="IPluginManager.PluginLoadFailed"/>.
    /// </summary>
    public delegate void PluginLoadFailedEventHandler(string pluginId, PluginLoadFailReason reason, Exception exception);
}
