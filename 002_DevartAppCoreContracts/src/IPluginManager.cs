namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Supports plug-in management related functions.
    /// </summary>
    public interface IPluginManager
    {
        /// <summary>
        /// Query if the specified plug-in is registered in the environment.
        /// </summary>
        /// <param name="pluginID">An identifier of a plug-in.</param>
        /// <returns>True if a plug-in is registered; otherwise, false.</returns>
        bool IsPluginRegistered(string pluginID);

        /// <summary>
        /// Query if the specified plug-in is enabled in the environment.
        /// </summary>
        /// <param name="pluginID">An identifier of a plug-in.</param>
        /// <returns>True if a plug-in is enabled; otherwise, false.</returns>
        bool IsPluginEnabled(string pluginID);

        /// <summary>
        /// Query if the specified plug-in is already loaded.
        /// </summary>
        /// <param name="pluginID">An identifier of a plug-in.</param>
        /// <returns>True if a plug-in is loaded; otherwise, false.</returns>
        bool IsPluginLoaded(string pluginID);

        /// <summary>
        /// Loads the specified plug-in.
        /// </summary>
        /// <param name="pluginID">An identifier of a plug-in.</param>
        /// <returns>The interface to the first plug-in "creatable" instance.</returns>
        IPlugin LoadPlugin(string pluginID);

        /// <summary>
        /// Unloads the specified plug-in.
        /// </summary>
        /// <param name="pluginID">An identifier of a plug-in.</param>
        void UnloadPlugin(string pluginID);

        /// <summary>
        /// Registers a plug-in instance.
        /// </summary>
        /// <param name="pluginID">An identifier of a plug-in.</param>
        /// <param name="plugin">The plug-in instance.</param>
        void RegisterPlugin(string pluginID, IPlugin plugin);

        /// <summary>
        /// Occurs when a plugin is loading.
        /// </summary>
        event PluginLoadingEventHandler PluginLoading;

        /// <summary>
        /// Occurs when a plugin is loaded.
        /// </summary>
        event PluginLoadedEventHandler PluginLoaded;

        /// <summary>
        /// Occurs when a plugin has failed to load.
        /// </summary>
        event PluginLoadFailedEventHandler PluginLoadFailed;

        /// <summary>
        /// Occurs when a plugin is unloading.
        /// </summary>
        event PluginUnloadingEventHandler PluginUnloading;

        /// <summary>
        /// Occurs when a plugin has been unloaded.
        /// </summary>
        event PluginUnloadedEventHandler PluginUnloaded;

        /// <summary>
        /// Occurs when a plugin has failed to unload.
        /// </summary>
        event PluginUnloadErrorEventHandler PluginUnloadError;
    }
}
