using System;
using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a bug catcher in the service code.
    /// </summary>
    public interface IExceptionService
    {
        /// <summary>
        /// Gets all error information providers.
        /// </summary>
        /// <value>All error information providers.</value>
        IList<IErrorInfoProvider> InfoProviders { get; }

        /// <summary>
        /// Adds a new error information provider.
        /// </summary>
        /// <param name="provider">A new error information provider.</param>
        void AddInfoProvider(IErrorInfoProvider provider);

        /// <summary>
        /// Removes the error information provider.
        /// </summary>
        /// <param name="provider">An error information provider.</param>
        /// <returns>True if succeeds; otherwise, false.</returns>
        bool RemoveInfoProvider(IErrorInfoProvider provider);

        /// <summary>
        /// Handles the exception, otherwise re-throws it.
        /// </summary>
        /// <param name="ex">The catched exception.</param>
        /// <param name="catcher">The object supposed the exceptions handling.</param>
        /// <returns>True if an exception is handled; otherwise, false.</returns>
        bool HandleException(Exception ex, object catcher);

        /// <summary>
        /// Handles exceptions and sends information to the tracer.
        /// </summary>
        /// <param name="message">Information message for the tracer.</param>
        /// <param name="ex">Optional; the exception catches.</param>
        /// <param name="catcher">Object making the record.</param>
        void TraceException(string message, Exception ex, object catcher);

        /// <summary>
        /// Adds exception handler to the AppDomain.UnhandledException event.
        /// </summary>
        /// <param name="domain">Subject application domain.</param>
        void TrackDomainExceptions(AppDomain domain);
    }
}
