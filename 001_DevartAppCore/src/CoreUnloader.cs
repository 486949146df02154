/*
 * Takes down a core that CoreLoader.Load has finished, roughly in reverse order of loading. The
 * service manager is finalised first, then plugins are terminated, the string resource manager is
 * disposed and the tree is released. Each reference on the core is cleared after its teardown. The
 * tracer is cleared last so every step, including the closing message, can still be logged. Each
 * cast expects the concrete manager type the loader stored, so a null manager makes its teardown
 * call throw. The catch logs that failure and rethrows it unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime;

using Devart.AppCore.Contracts;
using Devart.AppCore.Plugins;
using Devart.AppCore.Services;
using Devart.Foundation;

namespace Devart.AppCore
{
	internal sealed class CoreUnloader
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Unload(Core core, CoreUnloadParams unloadParams)
		{
			try
			{
				if (core.Tracer != null && core.Tracer.TraceLevel >= TraceLevel.Verbose)
					core.Tracer.Write("Unload the core.");

				CheckUnloadOptions(unloadParams);

				if (core.Tracer != null && core.Tracer.TraceLevel >= TraceLevel.Verbose)
					core.Tracer.Write("Unload service manager.");

				ServiceManager svcManager = (ServiceManager)core.Services;

				svcManager.Finalise();

				core.Services = null;

				if (core.Tracer != null && core.Tracer.TraceLevel >= TraceLevel.Verbose)
					core.Tracer.Write("Unload plugin manager.");

				PluginManager plManager = (PluginManager)core.Plugins;

				plManager.Terminate();

				core.Plugins = null;

				if (core.Tracer != null && core.Tracer.TraceLevel >= TraceLevel.Verbose)
					core.Tracer.Write("Dispose SR manager.");

				StringResourceManager srManager = (StringResourceManager)core.SR;

				srManager.Dispose();

				core.SR = null;

				if (core.Tracer != null && core.Tracer.TraceLevel >= TraceLevel.Verbose)
					core.Tracer.Write("Release data tree.");

				core.Tree = null;

				if (core.Tracer != null && core.Tracer.TraceLevel >= TraceLevel.Information)
					core.Tracer.Information("Application ended.");

				core.Tracer = null;
			}
			catch (Exception ex)
			{
				if (core.Tracer != null)
					core.Tracer.TraceUnexpectedException("Failed to unload the core.", ex);
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckUnloadOptions(CoreUnloadParams parameters)
		{
		}
	
	}
}
