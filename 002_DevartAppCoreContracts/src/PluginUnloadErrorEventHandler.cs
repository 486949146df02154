using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate used in the event <see cref="IPluginManager.PluginUnloadError"/>.
    /// </summary>
    public delegate void PluginUnloadErrorEventHandler(string pluginId, Exception ex);
}
