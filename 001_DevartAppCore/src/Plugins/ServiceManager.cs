using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using Devart.Foundation;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Plugins
{
  /// <summary>
  /// Contains information about a plugin that is registered in the plugin manager.
  /// </summary>
  internal sealed class PluginInfo
  {
    internal string PluginId;
    internal string AssemblyName;
    internal string CodeBase;
    internal string ClassName;
    internal bool LoadAtStartup;
    internal bool DefaultDisabled;
  }

  /// <summary>
  /// Contains information about a plugin that is loaded and initialised in the plugin manager.
  /// </summary>
  internal sealed class PluginHandle
  {
    internal PluginInfo Info;
    internal Assembly Assembly;
    internal IPlugin Plugin;
    internal bool Enabled = true;
  }

  /// <summary>
  /// Manages the activity of services that are registered in the plugin manager.
  /// </summary>
  internal sealed class ServiceManager : IServiceManager
  {
    ITracer tracer;
    IPluginManager pluginManager;

    Dictionary<Type, object> serviceObjects = new Dictionary<Type, object>();
    Dictionary<string, object> serviceHandlers = new Dictionary<string, object>();

    object syncRoot = new object();
    bool isDisposed = false;

    /// <summary>
    /// Creates the instance of <see cref="ServiceManager"/>.
    /// </summary>
    /// <param name="tracer">The <see cref="ITracer"/> object used for tracing service actions.</param>
    /// <param name="pluginManager">The plugin manager that is used to load plugins.</param>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal ServiceManager(ITracer tracer, IPluginManager pluginManager)
    {
      // The tracer is optional and every trace call checks it for null, but a plugin manager is
      // required.
      if (pluginManager == null)
        throw new ArgumentNullException("pluginManager");

      this.tracer = tracer;
      this.pluginManager = pluginManager;

      // Each trace is guarded by the level check, so the message is only formatted when that level
      // is enabled.
      if ((tracer != null) && (tracer.TraceLevel >= TraceLevel.Verbose))
        tracer.Write("Service manager created.");
    }

    #region IServiceManager Members

    /// <summary>
    /// Registers a service of a specific type in the effectiveservice manager.
    /// </summary>
    /// <typeparam name="T">The type of the service to register.</typeparam>
    /// <param name="createDelegate">The <see cref="CreateServiceDelegate"/> invoked to create the service of the specific type.</param>
    /// <exception cref="System.ArgumentNullException">No create delegate is specified.</exception>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public void RegisterService<T>(CreateServiceDelegate createDelegate) where T : class
    {
      if (createDelegate == null)
        throw new ArgumentNullException("createDelegate");

      // Registrations are keyed by the ServiceId value, not by the type. Two interfaces carrying
      // the same id share one registration slot.
      string serviceId = (GetServiceId(typeof(T)));
      if (string.IsNullOrEmpty(serviceId))
        throw new System.ArgumentException(string.Format("The interface '{0}' must have ServiceId attribute declared on it.", typeof(T).Name), "T");
      if (serviceHandlers.ContainsKey(serviceId))
        throw new InvalidOperationException(string.Format("The service '{0}' is already registered.", serviceId));
      serviceHandlers.Add(serviceId, createDelegate);
    }

    /// <summary>
    /// Determines if a service of a specific type is registered in the effective service manager.
    /// </summary>
    /// <typeparam name="T">The type of the service.</typeparam>
    /// <returns><b>true</b>, if a service of the specific type is registered in the effective service manager; otherwise, <b>false</b>.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public bool IsServiceRegistered<T>() where T : class
    {
      lock (syncRoot)
      {
        // A service that is already created counts as registered, even if no handler is found for
        // its id.
        if (serviceObjects.ContainsKey(typeof(T)))
          return true;
        else
        {
          string serviceId = GetServiceId(typeof(T));
          return (!string.IsNullOrEmpty(serviceId)) && serviceHandlers.ContainsKey(serviceId);
        }
      }
    }

    /// <summary>
    /// Determines if a service of a specific type is loaded in the effective service manager.
    /// </summary>
    /// <typeparam name="T">The type of the service.</typeparam>
    /// <returns><b>true</b>, if a service of the specific type is loaded in the effective service manager; otherwise, <b>false</b>.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public bool IsServiceLoaded<T>() where T : class
    {
      lock (syncRoot)
      {
        return serviceObjects.ContainsKey(typeof(T));
      }
    }

    /// <summary>
    /// Requests and returns a service of a specific type from the global service provider.
    /// </summary>
    /// <typeparam name="T">The type of the service to get.</typeparam>
    /// <returns>An object of the specific service type.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public T GetService<T>() where T : class
    {
      lock (syncRoot)
      {
        Type serviceType = typeof(T);
        // A cache hit returns before the disposed check. This is only reachable while the manager
        // is live, because Finalise clears serviceObjects, so after it every call falls through to
        // CheckDisposed and throws.
        if (serviceObjects.TryGetValue(serviceType, out object service))
          return (T)service;

        CheckDisposed();

        string serviceId = GetServiceId(serviceType);
        if (string.IsNullOrEmpty(serviceId))
          throw new System.ArgumentException(string.Format("The interface '{0}' has no ServiceId attribute defined.", serviceType.FullName));

        if (!serviceHandlers.TryGetValue(serviceId, out object handler))
        {
          // Unregistered ids are traced and then thrown as ArgumentException, so GetService never
          // returns null.
          if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
            tracer.Warning("The required service '{0}' is not registered.", serviceId);
          throw new System.ArgumentException(string.Format("The required service '{0}' is not registered.", serviceId));
        }

        // A handler is one of two things. It is a CreateServiceDelegate when added by
        // RegisterService, or the owner string taken from the /Services data when added by
        // Initialize. That string is passed to LoadPlugin as the plugin id.
        CreateServiceDelegate createDelegate = handler as CreateServiceDelegate;
        string pluginId;
        if (createDelegate != null)
          service = (T)createDelegate(serviceId);
        else if (!(pluginManager.LoadPlugin(pluginId = (string)handler) is IServiceProvider provider))
        {
          if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
            tracer.Warning("The '{0}' plugin's object does not implement IServiceProvider interface.", pluginId);
          throw new InvalidOperationException(string.Format("The '{0}' plugin's object does not implement IServiceProvider interface.", pluginId));
        }
        else
        {
          service = provider.GetService(serviceType);
          if (service == null)
          {
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
              tracer.Warning("Unkwonow service type '{0}'.", serviceType.FullName);
            throw new System.ArgumentException(string.Format("Unkwonow service type '{0}'.", serviceType.FullName));
          }
          // The cast throws InvalidCastException before caching if the provider returns an object
          // that is not a T.
          service = (T)service;
        }

        // The instance is cached only after creation has fully succeeded. If the delegate or the
        // plugin throws, nothing is stored and the next call tries again. Later requests for the
        // same T then return this same instance without calling the handler.
        serviceObjects.Add(serviceType, service);
        // Subscribers run while syncRoot is still held, so their handlers execute under the
        // manager's lock.
        ServiceCreated?.Invoke(serviceId, service);
        return (T)service;
      }
    }

    /// <summary>
    /// Tries to request and return a service of a specific type from the global service provider.
    /// </summary>
    /// <typeparam name="T">The type of the service to try gettting.</typeparam>
    /// <param name="service">An object of the specific service type, if it is found; otherwise, <b>null</b>.</param>
    /// <returns><b>true</b>, if an object of the specific service type is found in the effective service manager; otherwise, <b>false</b>.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public bool TryGetService<T>(out T service) where T : class
    {
      lock (syncRoot)
      {
        // Only services already created by GetService are returned here. This method never calls a
        // factory or loads a plugin.
        if (serviceObjects.TryGetValue(typeof(T), out object obj))
        {
          service = (T)obj;
          return true;
        }
        service = null;
        return false;
      }
    }

    /// <summary>
    /// Gets a service of the specific type from a specific plugin.
    /// </summary>
    /// <typeparam name="T">The type of the service to get.</typeparam>
    /// <param name="pluginID">The unique identifier of the plugin where a service of the specific type is defined.</param>
    /// <returns>A service of the specific type, if it is available in the specific plugin; otherwise, <b>null</b>.</returns>
    /// <exception cref="System.ArgumentNullException"><b>pluginID</b> argument is <b>null</b> or an empty string.</exception>
    /// <exception cref="System.NotImplementedException">The plugin's object does not implement the IServiceProvider interface.</exception>
    /// <exception cref="System.InvalidOperationException">The plugin manager is not available.</exception>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public T GetPluginService<T>(string pluginID) where T : class
    {
      if (string.IsNullOrEmpty(pluginID))
        throw new ArgumentNullException("pluginID");

      if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
        this.tracer.Write("Request the service '{0}' from the plugin '{1}'.", typeof(T).FullName, pluginID);

      // This check matters after Finalise, which sets pluginManager to null.
      if (this.pluginManager == null)
      {
        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
          this.tracer.Error("Failed to get service '{0}' from the plugin '{1}', because the plugin manager is not available.", typeof(T).FullName, pluginID);
        throw new InvalidOperationException("The plugin manager is not available.");
      }

      IPlugin plugin = this.pluginManager.LoadPlugin(pluginID);

      // If the plugin object itself implements T, it is returned directly and IServiceProvider is
      // not consulted.
      if (plugin is T typedPlugin)
        return typedPlugin;

      if (!(plugin is IServiceProvider provider))
      {
        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
          this.tracer.Error("The '{0}' plugin's object does not implement IServiceProvider interface.", pluginID);
        throw new NotImplementedException(string.Format("The '{0}' plugin's object does not implement IServiceProvider interface.", pluginID));
      }

      object service = provider.GetService(typeof(T));
      if (service == null && this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning)
        this.tracer.Warning("The plugin '{0}' returned an empty instance of a service '{1}'.", pluginID, typeof(T).FullName);

      // A null service passes through this cast as null. A non-null object that is not a T throws
      // InvalidCastException.
      return (T)service;
    }

    /// <summary>
    /// Tries to get a service of the specific type from a specific plugin.
    /// </summary>
    /// <typeparam name="T">The type of the service to get.</typeparam>
    /// <param name="pluginID">The unique identifier of the plugin where a service of the specific type is defined.</param>
    /// <param name="forceLoadPlugin"><b>true</b>, to force loading of the plugin; <b>false</b>, to return the requested service only if the plugin is loaded already.</param>
    /// <param name="service">A service of the specific type, if it is available in the specific plugin; otherwise, <b>null</b>.</param>
    /// <returns><b>true</b>, if a service of the specific type is found in the specific plugin; otherwise, <b>false</b>.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public bool TryGetPluginService<T>(string pluginID, bool forceLoadPlugin, out T service) where T : class
    {
      try
      {
        service = null;
        if (string.IsNullOrEmpty(pluginID))
          return false;

        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
          this.tracer.Write("Safely request the service '{0}' from the plugin '{1}'.", typeof(T).FullName, pluginID);

        if (this.pluginManager == null)
        {
          if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
            this.tracer.Error("Failed to get service '{0}' from the plugin '{1}', because the plugin manager is not available.", typeof(T).FullName, pluginID);
          return false;
        }

        if (!this.pluginManager.IsPluginRegistered(pluginID))
        {
          if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
            this.tracer.Error("Failed to get service '{0}' from the plugin '{1}', because the plugin is not registered.", typeof(T).FullName, pluginID);
          return false;
        }

        if (!this.pluginManager.IsPluginEnabled(pluginID))
        {
          if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
            this.tracer.Error("Failed to get service '{0}' from the plugin '{1}', because the plugin is disabled.", typeof(T).FullName, pluginID);
          return false;
        }

        // Whether the plugin is loaded is checked only when the caller does not force loading.
        // With forceLoadPlugin set, LoadPlugin is always attempted.
        if (!this.pluginManager.IsPluginLoaded(pluginID) && !forceLoadPlugin)
        {
          if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Information)
            this.tracer.Information("The requested service '{0}' will not be returned, because the plugin '{1}' is not loaded and the caller didn't force its loading.", typeof(T).FullName, pluginID);
          return false;
        }

        IPlugin plugin = null;
        // A failure while loading the plugin is swallowed and reported as false, without tracing.
        try
        {
          plugin = this.pluginManager.LoadPlugin(pluginID);
        }
        catch
        {
          return false;
        }

        // As in GetPluginService, a plugin object that implements T is returned itself.
        service = plugin as T;
        if (service != null)
          return true;

        if (!(plugin is IServiceProvider provider))
        {
          if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
            this.tracer.Error("The '{0}' plugin's object does not implement IServiceProvider interface.", pluginID);
          return false;
        }

        object obj = provider.GetService(typeof(T));
        if (obj == null)
        {
          if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning)
            this.tracer.Warning("The plugin '{0}' returned an empty instance of a service '{1}'.", pluginID, typeof(T).FullName);
        }
        else
        {
          // The soft cast turns a provider result of the wrong type into false instead of
          // throwing.
          service = obj as T;
          if (service == null && this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
            this.tracer.Error("The requested service '{0}' from the plugin '{1}' does not implement its interface. (service object type = {2})", typeof(T).FullName, pluginID, obj.GetType().FullName);
        }
        return service != null;
      }
      catch (Exception ex)
      {
        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
          this.tracer.Error("An unexpected exception occurred in TryGetPluginService when trying to get service '{0}' from the plugin '{1}': {2} ({3})", typeof(T).FullName, pluginID, ex.Message, ex.GetType().FullName);
        // Only failures outside the guarded load step reach this handler. They are traced and
        // rethrown unchanged.
        throw;
      }
    }

    /// <summary>
    /// Occurs when the effective service manager has just created a service.
    /// </summary>
    public event ServiceCreatedEventHandler ServiceCreated;

    #endregion IServiceManager Members

    #region Internal methods

    /// <summary>
    /// Initialises the instance of <see cref="ServiceManager"/>.
    /// </summary>
    /// <param name="tree">The <see cref="IDataTree"/> object containing information about registered services.</param>
    /// <exception cref="System.ArgumentNullException"><b>tree</b> argument is <b>null</b>.</exception>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal void Initialize(IDataTree tree)
    {
      if (tree == null)
        throw new ArgumentNullException("tree");

      if ((tracer != null) && (tracer.TraceLevel >= TraceLevel.Verbose))
        tracer.Write("Service manager initialization started.");

      // A missing /Services node and an empty one are treated alike. Both give a warning, not an
      // error, and leave the registry unchanged.
      if (!tree.TryGetNode(null, "/Services", out IDataNode node) || node.Items.Count == 0)
      {
        if ((tracer != null) && (tracer.TraceLevel >= TraceLevel.Warning))
          tracer.Warning("Registration of services is absent.");
      }
      else
      {
        foreach (IDataItem item in node.Items)
        {
          // The type match ignores case, so "Service" and "SERVICE" items are registered too.
          if (!string.Equals(item.Type, "service", StringComparison.OrdinalIgnoreCase))
          {
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
              tracer.Warning("Unknow data item '{0}'.", item.Type);
          }
          else if (!item.TryGetValue("id", out string id))
          {
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
              tracer.Warning("Invalid service data item. 'ID' attribute is not found. Owner: '{0}'.", item.Owner);
          }
          else if (serviceHandlers.TryGetValue(id, out object existing))
          {
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
              tracer.Warning("The service '{0}' is already registered by '{1}'. Owner: '{2}'.", id, existing, item.Owner);
          }
          else
          {
            // The item's owner is stored as the handler, so GetService will load that owner as a
            // plugin and ask it for the service.
            serviceHandlers.Add(id, item.Owner);
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
              tracer.Write("The service '{0}' was successfully registered.", id);
          }
        }
      }

      if ((tracer != null) && (tracer.TraceLevel >= TraceLevel.Verbose))
        tracer.Write("Service manager initialization finished.");
    }

    /// <summary>
    /// Finalises the instance of <see cref="ServiceManager"/>.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal void Finalise()
    {
      lock (syncRoot)
      {
        // Finalise may run only once. A second call throws ObjectDisposedException.
        CheckDisposed();

        // The flag is set before any Dispose call. A service that asks for an uncached service
        // while being disposed therefore gets ObjectDisposedException and no new service is
        // created.
        isDisposed = true;

        // The entries are copied first because removing from serviceObjects while enumerating it
        // would throw. The copy is then walked from the last entry to the first, so services are
        // disposed in the reverse of the dictionary's enumeration order.
        List<KeyValuePair<Type, object>> list = new List<KeyValuePair<Type, object>>(serviceObjects);
        // Counting down from Count makes --count stop at zero, so an empty cache skips the loop
        // entirely.
        int count = list.Count;
        while (--count >= 0)
        {
          KeyValuePair<Type, object> item = list[count];
          if (item.Value is IDisposable disposable)
          {
            // Each Dispose is isolated, so one failing service is traced and the remaining
            // services are still disposed and removed.
            try
            {
              disposable.Dispose();
            }
            catch (Exception exc)
            {
              if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
                tracer.Error("The service '{0}' failed to dispose. '{1}'", disposable.GetType().FullName, exc.Message);
            }
          }
          serviceObjects.Remove(item.Key);
        }

        list.Clear();
        // After the loop has removed each copied key, this clears the dictionary as a final step.
        serviceObjects.Clear();

        // The manager drops its tracer and plugin manager. After this, CheckDisposed throws
        // without tracing, and the plugin methods see a null plugin manager.
        this.tracer = null;
        this.pluginManager = null;
      }
    }

    #endregion Internal methods

    #region Private methods

    /// <summary>
    /// Checks the effective service manager is not disposed.
    /// </summary>
    /// <exception cref="System.ObjectDisposedException">The effective service manager is disposed.</exception>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private void CheckDisposed()
    {
      if (isDisposed)
      {
        string message = "Service Manager is disposed.";
        if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
          tracer.Error(message);
        throw new ObjectDisposedException("ServiceManager", message);
      }
    }

    /// <summary>
    /// Returns the identifier of a service.
    /// </summary>
    /// <param name="serviceType">The type of a service.</param>
    /// <exception cref="System.ArgumentNullException"><b>serviceType</b> argument is <b>null</b>.</exception>
    /// <returns>The identifier of the service if available; otherwise an empty string.</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private string GetServiceId(Type serviceType)
    {
      if (serviceType == null)
        throw new ArgumentNullException("serviceType");

      // Inherited attributes are not searched, so ServiceIdAttribute must be declared on the
      // requested type itself. If several are present, the first one returned is used.
      object[] custom = serviceType.GetCustomAttributes(typeof(ServiceIdAttribute), false);
      if (custom.Length == 0)
      {
        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
          tracer.Warning("The interface '{0}' has no ServiceId attribute defined.", serviceType.FullName);
        // An empty string signals "no id". Callers treat null or empty as unregistered, or throw
        // ArgumentException.
        return string.Empty;
      }

      return ((ServiceIdAttribute)custom[0]).ID;
    }

    #endregion Private methods
  }
}
