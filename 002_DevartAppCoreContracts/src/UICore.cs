/*
 * Wraps a Core instance and adds a second tier of user-interface services, answering
 * IServiceProvider requests for both tiers. GetService first checks its own types and then hands
 * everything else to core.GetService, so one provider covers both sets. Documents, Editors and
 * Messages are filled lazily: when their field is null and core.Services is set, the getter asks
 * the service manager and caches whatever it returns. The remaining properties only return fields
 * that internal setters assign. A failed lookup leaves the field null, so the next read tries
 * again.
 */
using System;
using System.Resources;
using Devart.Foundation;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Defines a minimal set of functionality for most Devart products.
    /// </summary>
    public sealed class UICore : IServiceProvider
    {
        /// <summary>
        /// Set once in the constructor and never null; it is used both for the lazy lookups through
        /// core.Services and as the fallback provider in GetService.
        /// </summary>
        private Core core;
        private IImageResourceManager images;
        private ICommandManager commands;
        private IMenuManager menus;
        private IToolbarManager toolbars;
        private IWindowManager windows;
        /// <summary>
        /// Documents, editors and messages act as caches for the lazy getters; a non-null value
        /// stops further lookups.
        /// </summary>
        private IDocumentManager documents;
        private IDocumentEditorManager editors;
        private IShell shell;
        /// <summary>
        /// Messages has no setter, so the service manager lookup is the only way this field gets
        /// filled.
        /// </summary>
        private IMessageService messages;
        private IProductUpdateService productUpdates;
        private IProductNewsService productNews;

		/// <summary>
		/// The constructor rejects a null core with ArgumentNullException, because the lazy getters
		/// and the GetService fallback both dereference it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal UICore(Core core)
    	{
            if (core == null)
                throw new ArgumentNullException("core");
            this.core = core;
    	}

		/// <summary>Images property.</summary>
		/// <returns>Value of the Images property.</returns>
		/// <remarks>Gets Images property value.</remarks>
        public IImageResourceManager Images
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return images; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { images = value; }
        }

		/// <summary>Commands property.</summary>
		/// <returns>Value of the Commands property.</returns>
		/// <remarks>Gets Commands property value.</remarks>
		public ICommandManager Commands
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return commands; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { commands = value; }
        }

		/// <summary>Menus property.</summary>
		/// <returns>Value of the Menus property.</returns>
		/// <remarks>Gets Menus property value.</remarks>
		public IMenuManager Menus
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return menus; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { menus = value; }
        }

		/// <summary>Toolbars property.</summary>
		/// <returns>Value of the Toolbars property.</returns>
		/// <remarks>Gets Toolbars property value.</remarks>
		public IToolbarManager Toolbars
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return toolbars; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { toolbars = value; }
        }

		/// <summary>Windows property.</summary>
		/// <returns>Value of the Windows property.</returns>
		/// <remarks>Gets Windows property value.</remarks>
		public IWindowManager Windows
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return windows; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { windows = value; }
        }

		/// <summary>Documents property.</summary>
		/// <returns>Value of the Documents property.</returns>
		/// <remarks>Gets Documents property value.</remarks>
        public IDocumentManager Documents
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // core.Services is read on each call; while it is null, the getter returns null
                // without caching anything, so a later read after Services has been assigned will
                // still find the manager.
                if (documents == null && core.Services != null)
                    documents = core.Services.GetService<IDocumentManager>();
                return documents;
            }
			// An assigned value takes precedence over the lookup; assigning null reopens the lazy
			// lookup on the next read.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { documents = value; }
        }

		/// <summary>Editors property.</summary>
		/// <returns>Value of the Editors property.</returns>
		/// <remarks>Gets Editors property value.</remarks>
        public IDocumentEditorManager Editors
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Follows the same lazy pattern as Documents: it resolves IDocumentEditorManager
                // through the service manager only while the field is null.
                if (editors == null && core.Services != null)
                    editors = core.Services.GetService<IDocumentEditorManager>();
                return editors;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { editors = value; }
        }

		/// <summary>Shell property.</summary>
		/// <returns>Value of the Shell property.</returns>
		/// <remarks>Gets Shell property value.</remarks>
		public IShell Shell
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return shell; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { shell = value; }
        }

		/// <summary>Messages property.</summary>
		/// <returns>Value of the Messages property.</returns>
		/// <remarks>Gets Messages property value.</remarks>
        public IMessageService Messages
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // If the service manager returns null, nothing is cached and each later read
                // repeats the request.
                if (messages == null && core.Services != null)
                    messages = core.Services.GetService<IMessageService>();
                return messages;
            }
        }

		/// <summary>ProductUpdates property.</summary>
		/// <returns>Value of the ProductUpdates property.</returns>
		/// <remarks>Gets ProductUpdates property value.</remarks>
		public IProductUpdateService ProductUpdates
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return productUpdates; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { productUpdates = value; }
        }

		/// <summary>ProductNews property.</summary>
		/// <returns>Value of the ProductNews property.</returns>
		/// <remarks>Gets ProductNews property value.</remarks>
		public IProductNewsService ProductNews
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return productNews; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal set { productNews = value; }
        }

		/// <summary>
		/// Checks run in this order: this instance, the wrapped Core, the UI slots, and finally the
		/// Core fallback, so a UI slot always wins over anything Core would return for the same
		/// type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetService(Type serviceType)
        {
            if (serviceType == null) return null;
            if (serviceType == typeof(UICore)) return this;
            // Returns the wrapped instance itself, not core.GetService, so callers receive the
            // Core object with all of its properties.
            if (serviceType == typeof(Core)) return core;

            // These slots return the raw field, so an unassigned one yields null without falling
            // back to core.
            if (serviceType == typeof(IImageResourceManager)) return images;
            if (serviceType == typeof(ICommandManager)) return commands;
            if (serviceType == typeof(IMenuManager)) return menus;
            if (serviceType == typeof(IToolbarManager)) return toolbars;
            if (serviceType == typeof(IWindowManager)) return windows;
            // These go through the property so a request by type also triggers the lazy lookup.
            if (serviceType == typeof(IDocumentManager)) return Documents;
            if (serviceType == typeof(IDocumentEditorManager)) return Editors;
            // Shell, ProductUpdates and ProductNews have no lazy lookup, so they stay null until
            // an internal setter assigns them.
            if (serviceType == typeof(IShell)) return shell;
            if (serviceType == typeof(IMessageService)) return Messages;
            if (serviceType == typeof(IProductUpdateService)) return productUpdates;
            if (serviceType == typeof(IProductNewsService)) return productNews;
            // Any other type goes to Core. For example, typeof(ITracer) returns core's tracer
            // field, and typeof(IFileSystem) returns null rather than throwing when no file system
            // is set.
            return core.GetService(serviceType);
        }
	}
}
