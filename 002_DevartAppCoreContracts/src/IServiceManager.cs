namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Provides methods of the service management.
    /// </summary>
    public interface IServiceManager
    {
        /// <summary>
        /// Registers the service class via an instantiation function.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="createDelegate">The function allowed to instantiate this services.</param>
        void RegisterService<T>(CreateServiceDelegate createDelegate) where T : class;

        /// <summary>
        /// Query if the service has been registered.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>True if a service is registered; otherwise, false.</returns>
        bool IsServiceRegistered<T>() where T : class;

        /// <summary>
        /// Query if the service is already instantiated.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>True if a service is instantiated; otherwise, false.</returns>
        bool IsServiceLoaded<T>() where T : class;

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>A service instance.</returns>
        T GetService<T>() where T : class;

        /// <summary>
        /// Tries to gets a service object of the specified type.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="service">When this method returns, this argument
        /// contains the value associated with the specified service
        /// type, if the type is found; otherwise, this parameter
        /// contains null (Nothing).</param>
        /// <returns>True if a service instance was returned.</returns>
        bool TryGetService<T>(out T service) where T : class;

        /// <summary>
        /// Gets a service object with the specified identifier registered in the
        /// specified plugin.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="pluginID">The plugin that registers and instantiates service.</param>
        /// <returns>A service instance.</returns>
        T GetPluginService<T>(string pluginID) where T : class;

        /// <summary>
        /// Gets a service object of the specified type.
        /// </summary>
        /// <typeparam name="T">The plugin service type.</typeparam>
        /// <param name="pluginID">The plugin identifier.</param>
        /// <param name="forceLoadPlugin">Specifies whether or not a plugin
        /// should be forcedly loaded to instantiate the service instance.
        /// </param>
        /// <param name="service">When this method returns, this argument
        /// contains the value associated with the specified service
        /// type, if the type is found; otherwise, this parameter
        /// contains null (Nothing).</param>
        /// <returns>True if a service instance was returned.</returns>
        bool TryGetPluginService<T>(string pluginID, bool forceLoadPlugin, out T service) where T : class;

        /// <summary>
        /// Occurs when the service has been instantiated.
        /// </summary>
        event ServiceCreatedEventHandler ServiceCreated;
    }
}
