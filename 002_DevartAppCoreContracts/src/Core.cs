/*
 * Keeps one reference to each of a fixed set of application-wide services and hands them out
 * either through typed properties or through IServiceProvider.GetService. Every property has a
 * public getter and an internal setter, so only code in this assembly can fill the slots. No order
 * of assignment is enforced, and any slot left unassigned reads as null. FS is the one exception:
 * its getter throws when unset, while GetService(typeof(IFileSystem)) returns the raw field and
 * yields null instead. IsFileSystemDefined lets internal callers test for a file system without
 * catching that exception.
 */
using System;
using System.Resources;
using Devart.Foundation;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Defines a minimal set of functionality for almost any <see cref="System.AppDomain"/>.
    /// </summary>
    public sealed class Core : IServiceProvider
    {
        /// <summary>
        /// Every field stays null until its internal setter assigns it, and GetService returns
        /// these fields directly, so no getter logic runs on that path.
        /// </summary>
        private IProductInfo applicationInfo;
        private IFileSystem fileSystem;
        private ITracer tracer;
        private IExceptionService exceptions;
        private IDataTree tree;
        private IPluginManager plugins;
        private IServiceManager services;
        private IOptionManager options;
        private IStringResourceManager sr;

        /// <summary>
        /// The constructor is internal and assigns nothing, so outside code cannot create an
        /// instance, and a new instance holds no services.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Core()
        {
        }

        /// <summary>
        /// Reads the field directly, so asking whether a file system exists never raises the
        /// exception that the FS getter throws.
        /// </summary>
        internal bool IsFileSystemDefined
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return fileSystem != null; }
        }

		/// <summary>ApplicationInfo property.</summary>
		/// <returns>Value of the ApplicationInfo property.</returns>
		/// <remarks>Gets ApplicationInfo property value.</remarks>
        public IProductInfo ApplicationInfo
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return applicationInfo; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { applicationInfo = value; }
        }

		/// <summary>FS property.</summary>
		/// <returns>Value of the FS property.</returns>
		/// <remarks>Gets FS property value.</remarks>
		public IFileSystem FS
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Unlike the other getters, which return null when unset, FS throws
                // InvalidOperationException so that callers never receive a null file system from
                // this property.
                if (fileSystem == null)
                    throw new InvalidOperationException("The file system is not defined.");
                return fileSystem;
            }
			// Assigning null here is allowed and makes the getter throw again on its next read.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { fileSystem = value; }
        }

		/// <summary>Tracer property.</summary>
		/// <returns>Value of the Tracer property.</returns>
		/// <remarks>Gets Tracer property value.</remarks>
		public ITracer Tracer
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return tracer; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { tracer = value; }
        }

		/// <summary>Exceptions property.</summary>
		/// <returns>Value of the Exceptions property.</returns>
		/// <remarks>Gets Exceptions property value.</remarks>
        public IExceptionService Exceptions
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return exceptions; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { exceptions = value; }
        }

		/// <summary>Tree property.</summary>
		/// <returns>Value of the Tree property.</returns>
		/// <remarks>Gets Tree property value.</remarks>
		public IDataTree Tree
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return tree; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { tree = value; }
        }

		/// <summary>Plugins property.</summary>
		/// <returns>Value of the Plugins property.</returns>
		/// <remarks>Gets Plugins property value.</remarks>
		public IPluginManager Plugins
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return plugins; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { plugins = value; }
        }

		/// <summary>Services property.</summary>
		/// <returns>Value of the Services property.</returns>
		/// <remarks>Gets Services property value.</remarks>
		public IServiceManager Services
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return services; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { services = value; }
        }

		/// <summary>Options property.</summary>
		/// <returns>Value of the Options property.</returns>
		/// <remarks>Gets Options property value.</remarks>
		public IOptionManager Options
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return options; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { options = value; }
        }

		/// <summary>SR property.</summary>
		/// <returns>Value of the SR property.</returns>
		/// <remarks>Gets SR property value.</remarks>
		public IStringResourceManager SR
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return sr; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { sr = value; }
        }

		/// <summary>
		/// Matches the requested type with reference equality, one branch per slot, so only the
		/// exact declared types are recognised; asking for a concrete class that implements
		/// ITracer, or for typeof(object), yields null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetService(Type serviceType)
        {
            // A null type returns null instead of throwing.
            if (serviceType == null) return null;
            // Requests for this class itself return the instance, which lets any holder of an
            // IServiceProvider reach the full set of properties.
            if (serviceType == typeof(Core)) return this;
            // Returns the field rather than the FS property, so a missing file system gives null
            // here instead of an InvalidOperationException.
            if (serviceType == typeof(IFileSystem)) return fileSystem;
            if (serviceType == typeof(ITracer)) return tracer;
            if (serviceType == typeof(IDataTree)) return tree;
            if (serviceType == typeof(IPluginManager)) return plugins;
            if (serviceType == typeof(IServiceManager)) return services;
            if (serviceType == typeof(IOptionManager)) return options;
            if (serviceType == typeof(IStringResourceManager)) return sr;
            if (serviceType == typeof(IExceptionService)) return exceptions;
            if (serviceType == typeof(IProductInfo)) return applicationInfo;
            // Unrecognised types fall through to null; nothing here forwards the request to the
            // Services manager.
            return null;
        }
    }
}
