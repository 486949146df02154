/*
 * Holds a document factory under an ID, either as an instance given up front or as a plug-in ID.
 * In the second case the factory is fetched through the service manager on the first GetFactory
 * call and then reused.
 */
using System;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf {
    internal sealed class DocumentFactoryHolder {
        
        private string factoryID;
        private string pluginID;
        private IDocumentFactory factory;
        private IServiceManager serviceManager;

        public DocumentFactoryHolder(string factoryID, IDocumentFactory factory, IServiceManager serviceManager) {
            if(serviceManager == null) {
                throw new ArgumentNullException("serviceManager");
            }
            if (string.IsNullOrEmpty(factoryID)) {
                throw new ArgumentNullException("factoryID");
            }
            if (factory == null) {
                throw new ArgumentNullException("factory");
            }
            this.serviceManager = serviceManager;
            this.factoryID = factoryID;
            this.factory = factory;
        }

        /// <summary>
        /// Leaves factory null so that GetFactory resolves it from pluginID when first asked.
        /// </summary>
        public DocumentFactoryHolder(string factoryID, string pluginID, IServiceManager serviceManager) {
            if (serviceManager == null) {
                throw new ArgumentNullException("serviceManager");
            }
            if (string.IsNullOrEmpty(factoryID)) {
                throw new ArgumentNullException("factoryID");
            }
            if (string.IsNullOrEmpty(pluginID)) {
                throw new ArgumentNullException("pluginID");
            }
            this.serviceManager = serviceManager;
            this.factoryID = factoryID;
            this.pluginID = pluginID;            
        }

        public string FactoryID {
            get { return factoryID; }
        }

        /// <summary>
        /// Resolves lazily and caches the result; if the service manager returns null, factory
        /// stays null and the next call asks again.
        /// </summary>
        public IDocumentFactory GetFactory() {
            if (factory == null) {
                if (serviceManager == null) {
                    throw new InvalidOperationException("The service manager is not initialized.");
                }
                factory = serviceManager.GetPluginService<IDocumentFactory>(pluginID);
            }
            return factory;
        }
    }
}
