using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Defines the interface all plug-ins are supposed to.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Called by plug-in manager after the plug-in is loaded.
        /// </summary>
        /// <param name="serviceProvider">
        /// Object representing service provider (<see cref="Core"/> usually).
        /// </param>
        void SetSite(IServiceProvider serviceProvider);
    }
}
