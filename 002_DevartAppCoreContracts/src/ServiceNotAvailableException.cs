using System;

namespace Devart.AppCore.Contracts {
	/// <summary>
	/// Represents an exception rises when the service is not available.
	/// </summary>
	public sealed class ServiceNotAvailableException : Exception {
		/// <summary>
		/// A reference to the type of the requested service.
		/// </summary>
		public readonly Type ServiceType;

		/// <summary>
		/// Creates an instance of the <see cref="ServiceNotAvailableException"/> class.
		/// </summary>
		/// <param name="serviceType"><see cref="Type"/> object that represents the type of the requested service.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ServiceNotAvailableException(Type serviceType)
			: base(FormatMessage(serviceType)) {
			// Kept so handlers can inspect which service was requested without parsing the
			// message.
			ServiceType = serviceType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static String FormatMessage(Type serviceType) {
			// The assembly-qualified name tells apart same-named types from different assemblies.
			// A null serviceType would throw here while the message is built.
			return String.Format("The service of type '{0}' is not available.", serviceType.AssemblyQualifiedName);
		}
	}
}
