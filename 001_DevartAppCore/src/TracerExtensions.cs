/*
 * Logs an exception and its whole inner-exception chain as one error entry, and does nothing for a
 * null tracer or a level below Error.
 */
using System;
using System.Text;
using System.Runtime;
using System.Runtime.CompilerServices;

using Devart.Foundation;

namespace Devart.AppCore
{
	internal static class TracerExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void TraceUnexpectedException(this ITracer tracer, string message, Exception ex)
		{
			if (tracer == null || tracer.TraceLevel < TraceLevel.Error)
				return;

			StringBuilder b = new StringBuilder();

			b.Append("CRITICAL: ").Append(message).AppendLine();

			int indent = 0;

			// Each level indents two more spaces: the outer exception at 2, its inner at 4, and so
			// on.
			while (ex != null)
			{
				indent += 2;
				string innder = "".PadRight(indent);

				b.Append(innder).Append("Type: ").Append(ex.GetType().FullName).AppendLine();
				b.Append(innder).Append("Message: ").Append(ex.Message).AppendLine();
				if (ex.TargetSite != null)
					b.Append(innder).Append("Target site: ").Append(ex.TargetSite.ReflectedType.FullName).AppendLine();
				b.Append(innder).Append("Stack trace: ").Append(ex.StackTrace).AppendLine();

				ex = ex.InnerException;
			}

			tracer.Error(b.ToString());
		}
	}
}
