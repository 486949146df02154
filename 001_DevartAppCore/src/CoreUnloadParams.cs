/*
 * Input to CoreUnloader.Unload; it carries no values.
 */
using Devart.AppCore.Contracts;

namespace Devart.AppCore
{
	public sealed class CoreUnloadParams
	{
	}
}
