/*
 * Holds a document type detector, given either directly or as a plugin ID that is resolved lazily
 * through the service manager. DocumentManager wraps each registered detector in one and calls
 * GetDetector while detecting document types.
 */
using System;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	internal sealed class DocumentTypeDetectorHolder
	{
		private string pluginID;
		private IDocumentTypeDetector detector;
		private IServiceManager serviceManager;

		public DocumentTypeDetectorHolder(IDocumentTypeDetector detector, IServiceManager serviceManager)
		{
			if (serviceManager == null)
				throw new ArgumentNullException("serviceManager");
			if (detector == null)
				throw new ArgumentNullException("detector");

			this.detector = detector;
			this.serviceManager = serviceManager;
		}

		public DocumentTypeDetectorHolder(string pluginID, IServiceManager serviceManager)
		{
			if (serviceManager == null)
				throw new ArgumentNullException("serviceManager");
			if (String.IsNullOrEmpty(pluginID))
				throw new ArgumentNullException("pluginID");


			this.pluginID = pluginID;
			this.serviceManager = serviceManager;
		}

		public IDocumentTypeDetector GetDetector()
		{
			// After the plugin-ID constructor the detector starts null, so the first call fetches
			// it and later calls reuse the cached instance.
			if (detector == null)
			{
				if (serviceManager == null)
					throw new InvalidOperationException("The service manager is not initialized.");

				detector = serviceManager.GetPluginService<IDocumentTypeDetector>(pluginID);
			}

			return detector;
		}
	}
}
