using System;

namespace Devart.AppCore.Contracts {
	/// <summary>
	/// Provides extension methods for the interface <see cref="IServiceProvider"/> .
	/// </summary>
	public static class ServiceProviderExtensions {
		/// <summary>
		/// Retrieves a service of a certain type.
		/// </summary>
		/// <param name="serviceProvider">Service provider that retrieves a service.</param>
		/// <param name="serviceType">Type of the requested service.</param>
		/// <param name="throwException">If <c>true</c>, then an exception of type <see cref="ServiceNotAvailableException"/> rises, when the service is not available. Otherwise, null is returned.</param>
		/// <returns>
		/// An object of the requested type that is an instance of the service. If the requested service is not available and <paramref name="throwException"/> = <c>false</c> then null is returned.
		/// </returns>
		/// <remarks>
		/// <para>The following example illustrates usage of the method <see cref="GetService(IServiceProvider, Type, Boolean)"/>.</para>
		/// <example>
		/// <code>
		/// public void SampleMethod(IServiceProvider serviceProvider) {
		///   IComponentChangeService changeService = 
		///                      serviceProvider.GetService(typeof(IComponentChangeService), true) as IComponentChangeService;
		///   // use changeService
		/// }
		/// </code>
		/// </example>
		/// </remarks>
		public static Object GetService(this IServiceProvider serviceProvider, Type serviceType, Boolean throwException) {
			// A null service type follows the same throw-or-null rule as a missing service.
			if (serviceType == null) {
				if (throwException)
					throw new ArgumentNullException("serviceType");
				return null;
			}

			// A null serviceProvider fails here with NullReferenceException, since extension calls
			// on null are allowed.
			Object service = serviceProvider.GetService(serviceType);
			if (service == null) {
				if (throwException)
					throw new ServiceNotAvailableException(serviceType);
			}

			return service;
		}

		/// <summary>
		/// Retrieves a service of a certain type.
		/// </summary>
		/// <param name="serviceProvider">Service provider that retrieves a service.</param>
		/// <typeparam name="T">Type of the requested service.</typeparam>
		/// <returns>
		/// An object of the requested type that is an instance of the service. If the requested service is not available null is returned.
		/// </returns>
		public static T GetService<T>(this IServiceProvider serviceProvider) where T : class {
			// The direct cast throws InvalidCastException if the provider returns an object of
			// another type, while null passes through.
			return (T)(serviceProvider.GetService(typeof(T), false));
		}

		/// <summary>
		/// Retrieves a service of a certain type.
		/// </summary>
		/// <param name="serviceProvider">Service provider that retrieves a service.</param>
		/// <param name="throwException">If <c>true</c>, then an exception of type <see cref="ServiceNotAvailableException"/> rises, when the service is not available. Otherwise, null is returned.</param>
		/// <typeparam name="T">Type of the requested service.</typeparam>
		/// <returns>
		/// An object of the requested type that is an instance of the service. If the requested service is not available and <paramref name="throwException"/> = <c>false</c> then null is returned.
		/// </returns>
		public static T GetService<T>(this IServiceProvider serviceProvider, Boolean throwException) where T : class {
			// Same cast behavior as above, and it also throws when throwException is true and the
			// service is missing.
			return (T)(serviceProvider.GetService(typeof(T), throwException));
		}
	}
}
