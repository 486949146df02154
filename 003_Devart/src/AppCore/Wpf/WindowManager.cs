/*
 * Registers, builds and tracks the application's docked windows. Initialize reads tool window
 * entries under "/UI/Toolwindows" from the data tree, then BuildToolwindows turns each entry into
 * a ToolWindow on the given DockControl and attaches its toolbar. That order is required, because
 * building only covers what was registered. Tool window content is created lazily the first time
 * the window is shown, through the owning plugin's IToolWindowContentFactory. Document windows are
 * created on request, tracked until their dock content closes, and then disposed. When the dock
 * control loads, the layout comes from an embedded XAML resource or falls back to each window's
 * default position, and Dispose saves the layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Devart.AppCore.Contracts;
using Devart.Foundation;
using Devart.Wpf.Docking;

namespace Devart.AppCore.Wpf
{
	internal sealed class WindowManager : IWindowManager, IDisposable
	{
		/// <summary>
		/// Toolbars for a tool window live beneath this root, at "&lt;root&gt;/&lt;id&gt;/ToolBar".
		/// </summary>
		private const string ToolWindowsPath = "/UI/Toolwindows";

		private IServiceProvider serviceProvider;
		private ITracer tracer;
		private UISettings uiSettings;
		private DockControl dockControl;

		/// <summary>
		/// Filled by Initialize from the data tree; entries here have no UI objects yet.
		/// </summary>
		private Dictionary<string, ToolWindowInfo> registeredToolWindows;
		/// <summary>
		/// Keyed by the same IDs as registeredToolWindows, filled by BuildToolwindows; every lookup
		/// by ID goes through this map.
		/// </summary>
		private Dictionary<string, IToolWindow> loadedToolWindows;
		private List<IWindow> openedWindows;
		/// <summary>
		/// A live read-only view over openedWindows, so callers see adds and removes without
		/// getting a way to change the list.
		/// </summary>
		private System.Collections.ObjectModel.ReadOnlyCollection<IWindow> readonlyOpenedWindows;

		private IWindow mainWindow;

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
			Justification = "The objects are returned to the caller via internal interfaces and must not be disposed there.")]
		internal WindowManager(UISettings uiSettings, IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			this.serviceProvider = serviceProvider;

			this.tracer = serviceProvider.GetService<ITracer>();
			this.uiSettings = uiSettings;
			registeredToolWindows = new Dictionary<string, ToolWindowInfo>();
			loadedToolWindows = new Dictionary<string, IToolWindow>();
			openedWindows = new List<IWindow>();
			readonlyOpenedWindows = new System.Collections.ObjectModel.ReadOnlyCollection<IWindow>(openedWindows);

          if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) 
				this.tracer.Write("Window manager created.");
		}

		#region IDisposable Members

		/// <summary>
		/// The layout is saved first, while dockControl is still set; the dock control must have
		/// been supplied by BuildToolwindows before this runs.
		/// </summary>
		public void Dispose()
		{
			SaveLayout();
			tracer = null;
			uiSettings = null;
			registeredToolWindows.Clear();
			registeredToolWindows = null;

			foreach (ToolWindow toolWindow in loadedToolWindows.Values)
				toolWindow.Dispose();
			loadedToolWindows.Clear();
			loadedToolWindows = null;

			dockControl.DockContentStateChanging -= dockControl_DockContentStateChanging;
			dockControl = null;
		}
		#endregion

		#region private properties

		/// <summary>
		/// Resolved on first use and then cached.
		/// </summary>
		private IDataTree Tree
		{
			get
			{
				if (_tree == null)
					_tree = serviceProvider.GetService<IDataTree>(true);
				return _tree;
			}
		}

		private IDataTree _tree;

		private IServiceManager Services
		{
			get
			{
				if (_services == null)
					_services = serviceProvider.GetService<IServiceManager>(true);
				return _services;
			}
		}

		private IServiceManager _services;

		/// <summary>
		/// Cast to the concrete ToolbarManager so that BuildToolBarFromPath is reachable.
		/// </summary>
		private ToolbarManager Toolbars
		{
			get
			{
				if (_toolbars == null)
					_toolbars = (ToolbarManager)serviceProvider.GetService<IToolbarManager>(true);
				return _toolbars;
			}
		}

		private ToolbarManager _toolbars;
		#endregion

		#region IWindowManager Members

		public IWindow MainWindow
		{
			get { return mainWindow; }
			internal set
			{
				mainWindow = value;
			}
		}

		/// <summary>
		/// The active dock item's Tag carries the IWindow. The result is null when nothing is
		/// active or the Tag holds something else.
		/// </summary>
		public IWindow ActiveWindow
		{
			get
			{
				DockContent content = dockControl.ActiveItem;
				return content != null ? content.Tag as IWindow : null;
			}
		}

		public IWindow ActiveDocumentWindow
		{
			get
			{
				DockContent content = dockControl.ActiveDocument;
				return content != null ? content.Tag as IWindow : null;
			}
		}

		public IList<IWindow> OpenedWindows
		{
			get { return readonlyOpenedWindows; }
		}

		/// <summary>
		/// An unknown or empty ID throws from FindToolWindow before anything is shown.
		/// </summary>
		public void ShowToolWindow(string id, bool activate)
		{
			IToolWindow tw = FindToolWindow(id);
			if (activate)
				tw.Show();
			else
				tw.ShowNoActivate();
		}

		/// <summary>
		/// Only built windows are searched. Before BuildToolwindows, every ID throws
		/// ArgumentException, and an empty ID throws ArgumentNullException.
		/// </summary>
		public IToolWindow FindToolWindow(string id)
		{
			if (String.IsNullOrEmpty(id))
				throw new ArgumentNullException("id");

			IToolWindow window;
			if (!loadedToolWindows.TryGetValue(id, out window))
				throw new ArgumentException(String.Format("Tool window '{0}' is not found.", id));

			return window;
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="DocumentWindow instance will be disposed when corresponding the DockContent object is closed.")]
		public IWindow CreateDocumentWindow(IDocumentWindowContent content)
		{
			if (content == null)
				throw new ArgumentNullException("content");

			var documentWindow = new DocumentWindow(dockControl, serviceProvider);

			documentWindow.SetContent(content);

			openedWindows.Add(documentWindow);

			documentWindow.DockContent.Closing += DockContent_Closing;
			documentWindow.DockContent.Closed += DockContent_Closed;

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("A document window with content of type '{0}' is created.", content.GetType().FullName);

			return documentWindow;
		}

		/// <summary>
		/// The dock content's Tag holds the DocumentWindow. If the content's Close returns false,
		/// the closing is cancelled; content that is not IDocumentWindowContent never blocks
		/// closing.
		/// </summary>
		private void DockContent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DockContent dockContent = (DockContent)sender;
			DocumentWindow window = (DocumentWindow)dockContent.Tag;
			IDocumentWindowContent content = window.Content as IDocumentWindowContent;
			if (content != null)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("Closing a document window with content of type '{0}'...", content.GetType().FullName);

				e.Cancel = !content.Close();

				if (e.Cancel && tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
					tracer.Write("A document window closing with content of type '{0}' was canceled.", content.GetType().FullName);
			}
		}

		/// <summary>
		/// The handlers are detached before removal so the manager no longer references the closed
		/// content; the window is disposed last, after its content type has been traced.
		/// </summary>
		private void DockContent_Closed(object sender, EventArgs e)
		{
			DockContent dockContent = (DockContent)sender;

			dockContent.Closing -= DockContent_Closing;
			dockContent.Closed -= DockContent_Closed;

			DocumentWindow window = (DocumentWindow)dockContent.Tag;

			openedWindows.Remove(window);

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("A document window with content of type '{0}' is closed.", window.Content.GetType().FullName);

			window.Dispose();
		}

		#endregion

		/// <summary>
		/// Must run after Initialize. For an ID "Output", the toolbar path becomes
		/// "/UI/Toolwindows/Output/ToolBar", and a tool window without that node just gets no
		/// toolbar.
		/// </summary>
		internal void BuildToolwindows(DockControl dockControl)
		{
			this.dockControl = dockControl;

			DockManager.AllowDocking = uiSettings.AllowDocking;
			DockManager.HideDocumentTabs = uiSettings.SDIMode;

			AutoHide.SetAnimation(dockControl, AutoHideAnimation.Fade);

			foreach (ToolWindowInfo item in registeredToolWindows.Values)
			{
				var toolwindow = new ToolWindow(item, dockControl, serviceProvider);
				loadedToolWindows.Add(item.ID, toolwindow);

				ToolBar toolbar;
				if (Toolbars.BuildToolBarFromPath(ToolWindowsPath + "/" + item.ID + "/ToolBar",
					out toolbar))
				{
					// The style is looked up only when a WPF Application exists; otherwise the
					// toolbar keeps its default style.
					if (Application.Current != null)
						toolbar.Style = Application.Current.Resources["ToolWindowToolBarStyle"] as System.Windows.Style;
					toolwindow.SetToolbar(toolbar);
				}
			}

			// Layout restoring waits for Loaded, and content creation is hooked to state changes
			// so it runs when a window is first shown.
			dockControl.Loaded += dockControl_Loaded;
			dockControl.DockContentStateChanging += dockControl_DockContentStateChanging;
		}

		/// <summary>
		/// Runs the factory only when a tool window moves to a visible position with a show method
		/// other than Deselect or Hide. Content that is already set is skipped, so a successfully
		/// created window is not built again.
		/// </summary>
		private void dockControl_DockContentStateChanging(object sender, DockContentStateEventArgs e)
		{
			if (!DockPositionHelper.IsVisible(e.NewDockPosition) ||
				!e.ShowMethod.HasValue ||
				e.ShowMethod == DockContentShowMethod.Deselect ||
				e.ShowMethod == DockContentShowMethod.Hide)
				return;

			ToolWindowDockContent dockContent = e.DockContent as ToolWindowDockContent;
			if (dockContent == null || dockContent.Content != null)
				return;

			// The indexer throws if the dock content's ID was never registered.
			ToolWindowInfo toolwindow = registeredToolWindows[dockContent.ID];

			IToolWindowContentFactory factory;
			// Without the plugin's factory, the window shows an error message instead of content.
			if (!Services.TryGetPluginService<IToolWindowContentFactory>(toolwindow.PluginID, true, out factory))
			{
				string message = string.Format(
					"Can't create toolwindow content. Plugin service 'IToolWindowContentFactory' is not loaded. Plugin ID: '{0}', toolwindow ID: '{1}'",
					toolwindow.PluginID, toolwindow.ID);

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
					tracer.Error(message);

				((ToolWindow)loadedToolWindows[toolwindow.ID]).SetErrorContent(message);

				return;
			}

			IToolWindowContent content = null;
			string contentCreationError = null;

			// Factory exceptions are turned into error content rather than propagated into the
			// docking event.
			try
			{
				content = factory.CreateContent(dockContent.ID);
			}
			catch (Exception ex)
			{
				contentCreationError = "Error creating tool window content:\r\n" + ex.Message;
			}

			if (content == null)
			{
				// A null result without an exception gets its own message, so the two failures can
				// be told apart.
				if (contentCreationError == null)
				{
					contentCreationError = string.Format(
						"Content, returned by plugin service 'IToolWindowContentFactory' is 'null'. Plugin ID: '{0}', toolwindow ID: '{1}'",
						toolwindow.PluginID, toolwindow.ID);
				}

				if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
					tracer.Error(contentCreationError);

				((ToolWindow) loadedToolWindows[toolwindow.ID]).SetErrorContent(contentCreationError);

				return;
			}

			// A failure while installing the content is reported with its stack trace.
			try
			{
				((ToolWindow) loadedToolWindows[toolwindow.ID]).SetContent(content);
			}
			catch (Exception ex)
			{
				contentCreationError = ex.Message + Environment.NewLine + ex.StackTrace;
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
					tracer.Error(contentCreationError);

				((ToolWindow)loadedToolWindows[toolwindow.ID]).SetErrorContent(contentCreationError);
			}
		}

		private void dockControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing makes the layout apply only on the first Loaded.
			dockControl.Loaded -= dockControl_Loaded;

			DockLayoutInfo layout = LoadLayout();

			if (layout != null)
				dockControl.Load(layout, LoadLayoutCallback);
			else
			{
				foreach (ToolWindow toolWindow in loadedToolWindows.Values)
					toolWindow.ShowInDefaultPosition();
			}
		}

		/// <summary>
		/// Failures are only traced, so Dispose carries on clearing state even if saving throws.
		/// </summary>
		private void SaveLayout()
		{
			try
			{
				dockControl.Save();
			}
			catch (Exception ex)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
				{
					tracer.Error("Layout saving failed:");
					tracer.Error(ex.Message);
				}
			}
		}

		/// <summary>
		/// Both settings must be non-empty. Any failure, including a missing resource or XAML that
		/// is not a DockLayoutInfo, yields null, and tool windows then go to their default
		/// positions.
		/// </summary>
		private DockLayoutInfo LoadLayout()
		{
			if (String.IsNullOrEmpty(uiSettings.LayoutResource) ||
				String.IsNullOrEmpty(uiSettings.LayoutResourceAssembly))
				return null;

			try
			{
				Assembly assembly = Assembly.Load(uiSettings.LayoutResourceAssembly);
				using (Stream s = assembly.GetManifestResourceStream(uiSettings.LayoutResource))
					return XamlReader.Load(s) as DockLayoutInfo;
			}
			catch (Exception ex)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
				{
					tracer.Warning("Default layout is not loaded.");
					tracer.Warning(ex.Message);
				}

				return null;
			}
		}

		/// <summary>
		/// Maps an ID stored in the layout to a built tool window's dock content; unknown or
		/// non-string IDs give null.
		/// </summary>
		private DockContent LoadLayoutCallback(object id)
		{
			string windowID = id as string;
			IToolWindow toolWindow;
			if (!String.IsNullOrEmpty(windowID) && loadedToolWindows.TryGetValue(windowID, out toolWindow))
				return ((ToolWindow)toolWindow).DockContent;
			return null;
		}

		internal void Initialize()
		{
			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Window manager initialization started.");

			IDataNode toolwindows;
			// A missing or empty "/UI/Toolwindows" node leaves nothing registered, and
			// BuildToolwindows then builds no tool windows.
			if (!Tree.TryGetNode(null, ToolWindowsPath, out toolwindows) || toolwindows.Items.Count == 0)
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("Registration of toolwindows '{0}' is absent.", ToolWindowsPath);

				return;
			}

			ToolWindowInfo toolwindowInfo;
			foreach (IDataItem toolwindowItem in toolwindows.Items)
			{
				if (!TryReadToolwindowInfo(toolwindowItem, out toolwindowInfo))
					continue;

				// On a duplicate ID the first entry read is kept and later ones are only warned
				// about.
				if (registeredToolWindows.ContainsKey(toolwindowInfo.ID))
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
						tracer.Warning("Duplicate toolwindow id '{0}'.", toolwindowInfo.ID);
				}
				else
					registeredToolWindows.Add(toolwindowInfo.ID, toolwindowInfo);
			}

			if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
				tracer.Write("Window manager initialization finished.");
		}

		/// <summary>
		/// Only "id" is required. Missing title, tabtext or icon are warned about but still stored
		/// as read, possibly null or empty. The item's Owner becomes the plugin ID used to find the
		/// content factory.
		/// </summary>
		private bool TryReadToolwindowInfo(IDataItem toolwindowItem, out ToolWindowInfo toolwindowInfo)
		{
			toolwindowInfo = null;

			string id;
			if (!toolwindowItem.TryGetValue("id", out id) || String.IsNullOrEmpty(id))
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("Invalid toolwindow item (owner '{0}'): 'id' attribute is missing or empty.", toolwindowItem.Owner);
				return false;
			}

			string title;
			if (!toolwindowItem.TryGetValue("title", out title) || String.IsNullOrEmpty(title))
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("Invalid toolwindow item (owner '{0}'): 'title' attribute is missing or empty.", toolwindowItem.Owner);
			}

			string tabText;
			if (!toolwindowItem.TryGetValue("tabtext", out tabText) || String.IsNullOrEmpty(tabText))
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("Invalid toolwindow item (owner '{0}'): 'tabtext' attribute is missing or empty.", toolwindowItem.Owner);
			}

			string icon;
			if (!toolwindowItem.TryGetValue("icon", out icon) || String.IsNullOrEmpty(icon))
			{
				if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					tracer.Warning("Invalid toolwindow item (owner '{0}'): 'icon' attribute is missing or empty.", toolwindowItem.Owner);
			}

			string strPos;
			// Left is used when "position" is absent or does not parse; parsing ignores case, so
			// "left" gives Left.
			DockPosition position = DockPosition.Left;
			if (toolwindowItem.TryGetValue("position", out strPos) && !String.IsNullOrEmpty(strPos))
			{
				try
				{
					position = (DockPosition)Enum.Parse(typeof(DockPosition), strPos, true);
				}
				catch (ArgumentException ex)
				{
					if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
					{
						tracer.Warning("Invalid toolwindow item (owner '{0}'): 'defaultposition' attribute value is invalid ('{1}').",
							toolwindowItem.Owner, strPos);
						tracer.Warning(ex.Message);
					}
				}
			}

			bool closeButton = true;
			if (toolwindowItem.TryGetValue("closebutton", out strPos) && !String.IsNullOrEmpty(strPos))
			{
				// TryParse leaves false on failure, so the value is reset. "False" gives false,
				// but "no" gives true.
				if (!bool.TryParse(strPos, out closeButton))
					closeButton = true;
			}

			toolwindowInfo = new ToolWindowInfo(toolwindowItem.Owner, id, title, tabText, icon, position, closeButton);

			return true;
		}
	}
}
