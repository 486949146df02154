/*
 * Flags for CoreLoader.Load choosing whether the plugin cache is read, rebuilt or bypassed.
 */
namespace Devart.AppCore
{
	public sealed class CoreLoadParams
	{
		public bool ForceRebuildCache;
		public bool DoNotUseCache;
	}
}
