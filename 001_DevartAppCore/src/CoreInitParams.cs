/*
 * Input to CoreLoader.Initialize; UserSettingsFolderName also names the local folder holding the
 * plugin cache.
 */
using Devart.AppCore.Contracts;

namespace Devart.AppCore
{
	public sealed class CoreInitParams
	{
		public IProductInfo ApplicationInfo;
		public IExceptionHandler ExceptionHandler;
		public string UserSettingsFolderName;
		public string SharedSettingsFolderName;
		public string RegistryRoot;
	}
}
