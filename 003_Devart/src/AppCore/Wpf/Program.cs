/*
 * Starts the WPF application. It builds the core and its UI counterpart, then initializes and
 * loads the core. Next it creates the image, command, menu, toolbar, window, document, editor and
 * message services, hangs each on the UI core, and registers some with the core's service
 * registry. Then it shows the main window and runs the dispatcher. After Run returns, it disposes
 * the window manager, saves options and unloads the core, in that order.
 */
using System;
using System.IO;
using System.Windows;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// The program's entry point: creates the core, the UI managers, the shell and the main window
	/// in the order their code needs, runs the dispatcher and shuts them down on exit.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// WPF requires the UI thread to run in a single-threaded apartment.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			// App holds the styles the window manager and the tool windows look up.
			App application = new App();
			application.InitializeComponent();
			// Closing the main window ends Run, which lets the shutdown steps at the end execute.
			application.ShutdownMode = ShutdownMode.OnMainWindowClose;

			Core core = new Core();
			UICore uiCore = new UICore(core);

			WpfExceptionHandler exceptionHandler = new WpfExceptionHandler(uiCore);
			exceptionHandler.TrackDispatcherExceptions(application.Dispatcher);

			ProductInfo productInfo = new ProductInfo();
			// For a product named Editor, the registry root is Software\Editor and the shared
			// settings folder is Editor\Shared.
			string registryRoot = @"Software\" + productInfo.Name;

			CoreInitParams initParams = new CoreInitParams();
			initParams.ApplicationInfo = productInfo;
			initParams.ExceptionHandler = exceptionHandler;
			initParams.UserSettingsFolderName = productInfo.Name;
			initParams.SharedSettingsFolderName = Path.Combine(productInfo.Name, "Shared");
			initParams.RegistryRoot = registryRoot;

			CoreLoader loader = new CoreLoader(uiCore);
			loader.Initialize(initParams);
			// Every manager below is built after Initialize and Load and is handed core.Tree from
			// the loaded core.
			loader.Load(new CoreLoadParams());

			ImageResourceManager images = new ImageResourceManager(core.Tracer);
			images.Initialize(core.Tree);
			// The image service goes both to the mediator's single instance and to the UI core, so
			// either route reaches the same object.
			ImageProviderMediator.Instance.SetImageService(images);
			uiCore.Images = images;

			CommandManager commands = new CommandManager(core.Tracer, core.SR, core.Plugins);
			commands.Initialize(core.Tree);
			uiCore.Commands = commands;

			uiCore.Menus = new MenuManager(uiCore);
			uiCore.Toolbars = new ToolbarManager(uiCore);

			WindowManager windows = new WindowManager(new UISettings(), uiCore);
			windows.Initialize();
			uiCore.Windows = windows;

			DocumentManager documents = new DocumentManager(core.Tracer, core.Services);
			documents.Initialize(core.Tree);
			uiCore.Documents = documents;
			// The registered delegate returns the instance already built, so callers through
			// core.Services get the same manager that uiCore.Documents holds.
			core.Services.RegisterService<IDocumentManager>(delegate { return documents; });

			DocumentEditorManager editors = new DocumentEditorManager(uiCore);
			editors.Initialize(core.Tree);
			uiCore.Editors = editors;
			core.Services.RegisterService<IDocumentEditorManager>(delegate { return editors; });

			MessageService messages = new MessageService(uiCore, core.SR, productInfo.Title);
			core.Services.RegisterService<IMessageService>(delegate { return messages; });

			uiCore.ProductUpdates = new ProductUpdateService();
			uiCore.ProductNews = new ProductNewsService();

			Shell shell = new Shell();
			uiCore.Shell = shell;
			shell.Initialize(core.Tree, uiCore);

			MainWindow mainWindow = new MainWindow(uiCore, registryRoot);
			mainWindow.Title = productInfo.Title;
			// Setting application.MainWindow is what ties the OnMainWindowClose shutdown mode to
			// this window.
			windows.MainWindow = mainWindow;
			application.MainWindow = mainWindow;
			mainWindow.Show();

			// The update and news checks start only once the window is shown; the handle from
			// BeginCheck goes straight to ShowStatus.
			uiCore.ProductUpdates.ShowStatus(uiCore.ProductUpdates.BeginCheck(productInfo));
			uiCore.ProductNews.BeginCheck(productInfo);

			application.Run();

			// The window manager saves the dock layout when it is disposed.
			windows.Dispose();
			// The core is unloaded last because the steps before it still use its options and
			// services.
			core.Options.SaveOptions(null);
			new CoreUnloader().Unload(core, new CoreUnloadParams());
		}
	}
}
