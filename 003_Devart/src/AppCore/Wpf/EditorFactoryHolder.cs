/*
 * Stands for one editor factory ID, backed either by a ready factory instance or by a plugin ID.
 * GetFactory resolves a plugin's IDocumentEditorFactory through the service manager the first time
 * it is called and caches it. Both constructors need a service manager and a factory ID; the first
 * also needs the instance, the second the plugin ID.
 */
#region Using directives

using System;
using Devart.AppCore.Services;
using Devart.AppCore.Contracts;

#endregion
namespace Devart.AppCore.Wpf
{
	internal sealed class EditorFactoryHolder
	{
		#region Fields

		private string factoryID;
		private string pluginID;
		private IDocumentEditorFactory factory;
		private IServiceManager serviceManager;

		#endregion

		#region Contructors

		public EditorFactoryHolder(
			string factoryID, IDocumentEditorFactory factory, 
			IServiceManager serviceManager)
		{
            if (serviceManager == null)
                throw new ArgumentNullException("serviceManager");
            if (string.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (factory == null)
				throw new ArgumentNullException("factory");

			this.factoryID = factoryID;
			this.factory = factory;
			this.serviceManager = serviceManager;
		}

		public EditorFactoryHolder(
			string factoryID, string pluginID, 
			IServiceManager serviceManager)
		{
            if (serviceManager == null)
                throw new ArgumentNullException("serviceManager");
            if (string.IsNullOrEmpty(factoryID))
				throw new ArgumentNullException("factoryID");
			if (string.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");

			this.factoryID = factoryID;
			this.pluginID = pluginID;
            this.serviceManager = serviceManager;
        }
		#endregion

		#region Public Properties

		public string FactoryID
		{
			get { return this.factoryID; }
		}

		#endregion

		#region Public Interface

		public IDocumentEditorFactory GetFactory()
		{
			if (this.factory == null)
			{
				if (this.serviceManager == null)
					throw new InvalidOperationException("The service manager is not initialized.");
#pragma warning disable 612, 618
				// The result is cached, so the plugin is looked up once per holder. If the lookup
				// returns null, the next call tries again.
				this.factory = (IDocumentEditorFactory)this.serviceManager.GetPluginService<IDocumentEditorFactory>(pluginID);
#pragma warning restore 612, 618
			}
			return this.factory;
		}

		#endregion
	}
}
