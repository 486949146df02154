/*
 * Hosts the application's main window. It builds menus, toolbars, tool windows and the update and
 * news UI from the services it is given, and applies an optional scale factor from the app config.
 * It restores its size, position and window state from a per-user registry key and saves them
 * there again. Load, activation, deactivation, closing and closed events are forwarded to the
 * Shell service, which can cancel a close. The position is saved in device pixels captured during
 * Closing and is checked against the screens on the next start, so the window is not placed where
 * no monitor shows it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;

using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore.Wpf
{
	public partial class MainWindow : Window, IServiceProvider, IWindow
	{
        private string registryRoot;
        private IServiceProvider serviceProvider;

		/// <summary>
		/// A null or empty registryRoot turns off both saving and restoring of window state.
		/// </summary>
		public MainWindow(IServiceProvider serviceProvider, string registryRoot)
		{
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			this.serviceProvider = serviceProvider;
            this.registryRoot = registryRoot;

			// InitializeComponent must run first, because the config step looks up mainGrid and
			// the registry step sets size and position before the window is shown.
			InitializeComponent();

            SetupFromConfigFile();
            LoadStateFromRegistry();
            InitializeUI();
        }

        internal void InitializeUI()
        {
            dockControl.SetValue(Devart.Wpf.Docking.DocumentTab.ShowsIconProperty, true);

            // The menu, toolbar and window managers fetched below are cast to their concrete
            // types, so any other implementation makes the cast throw.
            Loaded += Window_Loaded;
			Closing += new System.ComponentModel.CancelEventHandler(Window_Closing);
            Closed += Window_Closed;
            
            ((MenuManager)serviceProvider.GetService(typeof(IMenuManager))).BuildMainMenu(this.mainMenu);
			((ToolbarManager)serviceProvider.GetService(typeof(IToolbarManager))).BuildToolbars(this.toolbarTray);
			((WindowManager)serviceProvider.GetService(typeof(IWindowManager))).BuildToolwindows(this.dockControl);
            // The as casts here give null instead of throwing when the services are of other
            // types.
            UIUpdateService.Current.Initialize(this, serviceProvider.GetService(typeof(ICommandManager)) as ICommandManager, serviceProvider.GetService(typeof(IWindowManager)) as IWindowManager);

			((ProductUpdateService)serviceProvider.GetService<IProductUpdateService>()).InitializeUI(UpdatesContent, (ITracer)GetService(typeof(ITracer)));
			((ProductNewsService)serviceProvider.GetService<IProductNewsService>()).InitializeUI(NewsContent);
		}


		#region IServiceProvider Members

		/// <summary>
		/// Forwards every lookup to the provider given to the constructor, so the window exposes
		/// the same services.
		/// </summary>
		public object GetService(Type serviceType)
        {
            return serviceProvider.GetService(serviceType);
        }

        #endregion

        #region Registry access

        private void SaveStateToRegistry()
        {
            if (!string.IsNullOrEmpty(this.registryRoot))
            {
                Microsoft.Win32.RegistryKey key = null;
                try
                {
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(this.registryRoot);
                    // When maximized, only the state is written, and the last saved normal bounds
                    // stay in place. A minimized window writes its bounds but not its state, so
                    // the state saved earlier remains.
                    if (this.WindowState == System.Windows.WindowState.Maximized)
                    {
                        key.SetValue("MainWindowState", this.WindowState.ToString());
                    }
                    else
                    {
                        if (this.WindowState == System.Windows.WindowState.Normal)
                            key.SetValue("MainWindowState", this.WindowState.ToString());

                        // Both values use the invariant culture, to match Rect.Parse and
                        // Point.Parse on load. The rect is in WPF units; the location is in device
                        // pixels taken in Window_Closing.
                        key.SetValue("MainWindowRect", new Rect(this.Left, this.Top, this.Width, this.Height).ToString(CultureInfo.InvariantCulture));
                        key.SetValue("MainWindowLocation", pixelLocation.ToString(CultureInfo.InvariantCulture));
                    }
                }
                catch (Exception exc)
                {
                    ITracer tracer = serviceProvider.GetService<ITracer>();
                    // Write failures are only logged, and only when the tracer's level is at or
                    // above Error.
                    if ((int)tracer.TraceLevel >= (int)TraceLevel.Error)
                        tracer.Error(string.Format("Unable to write the state of main window to registry: " + exc.Message));
                }
                finally
                {
                    if (key != null)
                        key.Close();
                }
            }
        }

        private void LoadStateFromRegistry()
        {
            if (!string.IsNullOrEmpty(this.registryRoot))
            {
                Microsoft.Win32.RegistryKey key = null;
                try
                {
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this.registryRoot, false);
                    // With no saved key, the startup location from the markup is kept.
                    if (key == null)
                        return;

                    string rect = key.GetValue("MainWindowRect") as string;
                    string location = key.GetValue("MainWindowLocation") as string;
                    // Bounds are restored only when both the rect and the location were saved;
                    // otherwise the window is centered.
                    if (!String.IsNullOrEmpty(rect) && !String.IsNullOrEmpty(location))
                    {
                        try
                        {
                            Rect r = Rect.Parse(rect);
                            Point p = Point.Parse(location);

                            // Check if the location is inside some screen
                            bool inScreen = false;
                            // The saved pixel location is truncated to integers and tested against
                            // each screen's bounds. If a monitor has been removed, a point that
                            // was on it matches no screen, and the window is centered instead.
                            foreach (WpfScreen wpfScreen in WpfScreen.AllScreens)
                            {
                                if (wpfScreen.Bounds.Contains(new System.Drawing.Point((int)p.X, (int)p.Y)))
                                {
                                    inScreen = true;
                                    break;
                                }
                            }
                            if (inScreen)
                            {
                                // Manual is needed for Left and Top to decide where the window
                                // appears.
                                WindowStartupLocation = WindowStartupLocation.Manual;
                                this.Width = r.Width;
                                this.Height = r.Height;
                                Left = r.Left;
                                Top = r.Top;
                            }
                            else
                                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        }
                        catch
                        {
                        }
                    }
                    else
                        WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    // A stored state name that Enum.Parse rejects is ignored, and the default
                    // state stays.
                    string state = key.GetValue("MainWindowState") as string;
                    if (!String.IsNullOrEmpty(state))
                    {
                        try
                        {
                            this.WindowState = (WindowState)Enum.Parse(typeof(WindowState), state);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception exc)
                {
                    ITracer tracer = serviceProvider.GetService<ITracer>();
                    if ((int)tracer.TraceLevel >= (int)TraceLevel.Error)
                        tracer.Error(string.Format("Unable to read the state of main window from registry: " + exc.Message));
                }
                finally
                {
                    if (key != null)
                        key.Close();
                }
            }
        }

        #endregion

        #region Configuration file parsing

        private void SetupFromConfigFile()
        {
            ITracer tracer = serviceProvider.GetService<ITracer>();

            // MasterScale is parsed with the invariant culture, so "1.25" means one and a quarter
            // whatever the user's locale.
            string v = System.Configuration.ConfigurationManager.AppSettings.Get("MasterScale");
            if (!String.IsNullOrEmpty(v))
            {
                var cnv = new System.ComponentModel.DoubleConverter();
                try
                {
                    double d = (double)cnv.ConvertFrom(null, CultureInfo.InvariantCulture, v);
                    // Clamped to the range 0.5 to 4.0: "6" gives 4.0 and "0.2" gives 0.5.
                    if (d < 0.5)
                        d = 0.5;
                    if (d > 4.0)
                        d = 4.0;
                    Grid main_grid = (Grid)this.FindName("mainGrid");
                    // A LayoutTransform on the main grid scales everything inside it and takes
                    // part in layout, so the content grows or shrinks as a whole.
                    main_grid.LayoutTransform = new ScaleTransform(d, d);
                    if (tracer != null && (int)tracer.TraceLevel >= (int)TraceLevel.Verbose)
                        tracer.Information("The master scale set to {0}.", d);
                }
                catch (Exception e)
                {
                    // A value that is not a number, or a missing mainGrid, ends up here and only
                    // logs a warning; no scale is applied.
                    if (tracer != null && (int)tracer.TraceLevel >= (int)TraceLevel.Warning)
                        tracer.Warning("The value '{0}' cannot designate the master scale: {1} ({2})", v, e.Message, e.GetType().Name);
                }
            }
        }

        #endregion

        #region Window handlers

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching makes this run once. Activation handlers are attached only now, so if the
            // window is already active at load, the shell is told here instead.
            Loaded -= Window_Loaded;

            Activated += Window_Activated;
            Deactivated += Window_Deactivated;

            Shell shell = serviceProvider.GetService(typeof(IShell)) as Shell;
            if (shell != null)
            {
                shell.OnMainWindowLoaded();
                if (this.IsActive)
                    shell.OnMainWindowActivated();
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            Shell shell = serviceProvider.GetService(typeof(IShell)) as Shell;
            if (shell != null)
                shell.OnMainWindowActivated();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            Shell shell = serviceProvider.GetService(typeof(IShell)) as Shell;
            if (shell != null)
                shell.OnMainWindowDeactivated();
        }

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The top-left corner is converted to device pixels here, before Window_Closed writes
            // it to the registry.
            pixelLocation = WpfToPixels(this, new Point(this.Left, this.Top));

			Shell shell = serviceProvider.GetService(typeof(IShell)) as Shell;
			// The shell receives the cancel arguments, so it can stop the close.
			if (shell != null)
				shell.OnMainWindowClosing(e);
		}

        Point pixelLocation;
        /// <summary>
        /// TransformToDevice maps WPF units of 1/96 inch to device pixels. At 144 DPI the factor is
        /// 1.5, so (100, 40) becomes (150, 60).
        /// </summary>
        static Point WpfToPixels(System.Windows.Window w, Point p)
        {
            return PresentationSource.FromVisual(w).CompositionTarget.TransformToDevice.Transform(p);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The state is saved before the shell is told the window has closed.
            SaveStateToRegistry();

            Activated -= Window_Activated;
            Deactivated -= Window_Deactivated;

            Shell shell = serviceProvider.GetService(typeof(IShell)) as Shell;
            if (shell != null)
                shell.OnMainWindowClosed();
        }

        #endregion

        #region IWindow Members

        /// <summary>
        /// Hides Window.Content from callers that use this type; through this member the main
        /// window exposes no IWindowContent.
        /// </summary>
        public new IWindowContent Content
        {
            get { return null; }
        }

        /// <summary>
        /// This reports whether the window closed; false when a Closing handler canceled the close.
        /// </summary>
        public new bool Close()
        {
            // The temporary handler sets the flag only if Closed is raised during base.Close. A
            // canceled close never raises it, so false comes back. The handler is removed
            // afterwards so it does not stay attached.
            bool closed = false;
            EventHandler onClosed = delegate { closed = true; };
            Closed += onClosed;
            base.Close();
            Closed -= onClosed;
            return closed;
        }

        /// <summary>
        /// Explicit, so that IWindow callers reach Window.Show directly.
        /// </summary>
        void IWindow.Show()
        {
            base.Show();
        }

        #endregion
    }
}
