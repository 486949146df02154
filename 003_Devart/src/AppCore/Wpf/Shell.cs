/*
 * Opens, saves and closes document editor windows for a WPF application shell, and registers the
 * standard file commands with their handlers. Initialize links the shell to the core services, and
 * the command handlers call the public IShell methods. Each save or close request becomes a list
 * of SaveEntry records, which SaveAndClose groups by document, settles through lock counts and the
 * ChooseSaveAction delegate, and then saves and closes, stopping at the first cancel. OpenEditor
 * tries document types, document factories and editor factories in turn until a locked editor
 * window is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Text;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore.Wpf
{
    #region Shell Implementation

    internal sealed partial class Shell : IShell, IPlugin, IServiceProvider
    {
        #region Constants

        /// <summary>
        /// Passed as the owner of each standard command in RegisterStandardUI, and used as the ID
        /// under which Initialize registers the shell with the plugin manager.
        /// </summary>
        internal const string ShellPluginID = "Shell";

        #endregion

        #region Fields

        /// <summary>
        /// Taken from core.Tracer in Initialize and possibly null; every trace call in this class
        /// checks for null and for the trace level before writing.
        /// </summary>
        private ITracer tracer;
        /// <summary>
        /// Created in RegisterStandardUI and returned by GetService for ICommandTarget. Before
        /// Initialize runs it is null, so GetService returns null for that type as well.
        /// </summary>
        private Contracts.CommandTarget commandTarget;
        private UICore uiCore;
        private Core core;
        /// <summary>
        /// Called by PromptSaveChanges once with every modified Prompt group. A false result
        /// cancels the whole save or close, and the action it sets must be Save, Force or Discard.
        /// If this field is null, PromptSaveChanges throws, but only when there is a modified
        /// document to ask about.
        /// </summary>
        internal ChooseSaveActionDelegate ChooseSaveAction;
        /// <summary>
        /// Called by SaveFileBasedDocument for new documents and for Save As. It sets the path and
        /// format, and a false result cancels the save for that group and for every later group.
        /// </summary>
        internal ChooseFilePathDelegate ChooseFilePath;

        #endregion

        #region Constructor

        /// <summary>
        /// Installs the default dialog-based choosers. Both fields are internal and can be replaced
        /// after construction, and the replacements are read each time they are needed.
        /// </summary>
        public Shell()
        {
            this.ChooseSaveAction = new ChooseSaveActionDelegate(this.SimpleSaveActionChooser);
            this.ChooseFilePath = new ChooseFilePathDelegate(this.DefaultFilePathChooser);
        }

        #endregion

        #region IPlugin Members

        /// <summary>
        /// The order of steps matters. core and tracer must be set before RegisterStandardUI,
        /// because that method reads core.SR and the uiCore managers. The shell is registered as a
        /// plugin before its commands exist, so a failure in RegisterStandardUI leaves the
        /// registration in place.
        /// </summary>
        public void Initialize(Contracts.IDataTree dataTree, UICore uiCore)
        {
            if (dataTree == null)
                throw new ArgumentNullException("dataTree");

            if (uiCore == null)
                throw new ArgumentNullException("uiCore");

            this.uiCore = uiCore;
            // The Core service is cast directly, so the shell depends on uiCore returning its Core
            // object for typeof(Core).
            this.core = (Core)uiCore.GetService(typeof(Core));
            this.tracer = core.Tracer;

            IPluginManager plugins = this.core.Plugins;
            if (plugins == null)
                throw new InvalidOperationException("The plugin manager is not available.");

            plugins.RegisterPlugin(Shell.ShellPluginID, this);

            this.RegisterStandardUI();

            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("Shell successfully initialized.");
        }

        #endregion

        #region Default Delegates

        /// <summary>
        /// This asks one Yes/No/Cancel question for all the listed documents. Cancel returns false,
        /// which aborts the operation. No means Discard and Yes means Save, and both return true.
        /// </summary>
        private bool SimpleSaveActionChooser(IList<SaveEntryGroup> groups, out SaveAction saveAction)
        {
            // Set before the dialog so the out parameter has a value on the Cancel path. The
            // caller ignores it there because the method returns false.
            saveAction = SaveAction.Discard;

            string message = "Do you want to save changes made to the following documents:";
            foreach (SaveEntryGroup group in groups)
            {
                // One moniker per line under the heading. For example, two groups give the heading
                // line followed by two moniker lines.
                message += Environment.NewLine + group.Document.Moniker;
            }

            MessageBoxResult messageResult = MessageBox.Show(message, "Save Changes", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (messageResult == MessageBoxResult.Cancel) return false;
            if (messageResult == MessageBoxResult.No) return true;

            saveAction = SaveAction.Save;
            return true;
        }

        /// <summary>
        /// Builds a save dialog filter from the document's supported formats, preselects the
        /// current format, and maps the chosen filter entry back to its format string. The cast
        /// requires an IFileDocument, and SaveFileBasedDocument calls this only for such documents.
        /// </summary>
        private bool DefaultFilePathChooser(SaveEntryGroup group, out string filePath, out string chosenFormat)
        {
            IFileDocument fileDocument = (IFileDocument)group.Document;

            // The current format is used only to pick which filter entry the dialog shows selected
            // at first.
            string oldFormat = fileDocument.CurrentFormat.Format;
            IList<BriefFileFormatInfo> formats = fileDocument.SupportedFileFormats;

            if (formats == null || formats.Count == 0)
                throw new InvalidOperationException(
                    string.Format("A file document of type '{0}' returned an empty lits of supported formats.",
                                  fileDocument.GetType().FullName));

            StringBuilder filter = new StringBuilder();
            IStringResourceManager stringManager = this.core.SR;
            if (stringManager == null)
                throw new InvalidOperationException("The string manager is not available.");

            // Stays 0, the first format, when no supported format matches the current one.
            int filterIndex = 0;

            for (int n = 0; n < formats.Count; n++)
            {
                BriefFileFormatInfo format = formats[n];

                if (string.IsNullOrEmpty(format.Extension))
                    throw new InvalidOperationException(
                        string.Format("A file document of type '{0}' returned a format with empty extension.",
                                      fileDocument.GetType().FullName));

                if (string.IsNullOrEmpty(format.Name))
                    throw new InvalidOperationException(
                        string.Format("A file document of type '{0}' returned a format with empty name.", fileDocument.GetType()));

                string extension = format.Extension;
                // Normalizes the extension to start with a dot, so "txt" and ".txt" both give the
                // pattern "*.txt".
                if (extension[0] != '.') extension = '.' + extension;

                // format.Name is a resource key, and the string manager turns it into the display
                // text for the filter.
                string name = stringManager.GetString(format.Name);

                if (filter.Length > 0) filter.Append('|');
                // Each format adds exactly one "Name (*.ext)|*.ext" pair, with a bar before every
                // pair after the first. For example, two formats with extensions txt and rtf give
                // "A (*.txt)|*.txt|B (*.rtf)|*.rtf". Filter entry n therefore lines up with
                // formats[n].
                filter.Append(name).Append(" (*").Append(extension).Append(")|*").Append(extension);

                // Compares the format strings without regard to case. If several formats match,
                // the last one wins.
                if (string.Equals(format.Format, oldFormat, StringComparison.InvariantCultureIgnoreCase))
                    filterIndex = n;
            }

            SaveFileDialog fileDialog = new SaveFileDialog();
            // The moniker prefills the file name box, so a new document suggests its moniker as
            // the name.
            fileDialog.FileName = fileDocument.Moniker;
            fileDialog.Filter = filter.ToString();
            // The dialog's FilterIndex is one-based while the loop index is zero-based, so 1 is
            // added here and subtracted again when the choice is read back.
            fileDialog.FilterIndex = filterIndex + 1;
            fileDialog.OverwritePrompt = true;
            fileDialog.AddExtension = true;

            // ShowDialog returns a nullable bool, and only an explicit false is treated as a
            // cancel here.
            if (fileDialog.ShowDialog() == false)
            {
                filePath = null;
                chosenFormat = null;
                return false;
            }

            filePath = fileDialog.FileName;
            // FilterIndex now reflects the filter entry the user ended on, so the chosen format
            // can differ from the format that was preselected.
            chosenFormat = formats[fileDialog.FilterIndex - 1].Format;

            return true;
        }

        #endregion

        #region Standard UI

        /// <summary>
        /// Registers the string and icon resource sets, the command definitions and their handlers.
        /// Command text, hint and icon keys are prefixed with the set names registered just before
        /// them, and a command with an empty icon key has no icon. The three managers are checked
        /// first, and any missing one throws before anything is registered.
        /// </summary>
        private void RegisterStandardUI()
        {
            // Retrieve the string resource manager

            IStringResourceManager stringManager = this.core.SR;
            if (stringManager == null)
                throw new InvalidOperationException("The string resource manager is not available.");

            IImageResourceManager imageManager = this.uiCore.Images;
            if (imageManager == null)
                throw new InvalidOperationException("The image resource manager is not available.");

            ICommandManager cmdManager = this.uiCore.Commands;
            if (cmdManager == null)
                throw new InvalidOperationException("The command manager is not available.");

            // Register strings, icons and commands for the base set of menu items

            stringManager.AddResourceSet(
                "StandardCommands",
                "Devart.AppCore.UI",
                "Devart.Strings.StandardCommands");

            imageManager.AddResourceSet(
                "StandardIcons",
                "Devart.AppCore.UI",
                "Devart.Images.StandardIcons");

            // The group is registered before the commands that belong to it.
            cmdManager.RegisterGroup("StandardCommands", string.Empty);

            // Each command gets the shell ID as its owner, text and hint resource keys, an icon
            // key and flags. Save, Save As, Close and Close All set SeparatorBefore, while Open
            // and Exit use None.
            cmdManager.AddCommand("Standard.Open", Shell.ShellPluginID, "StandardCommands.Open_Text", "StandardCommands.Open_Hint", "StandardIcons.Open", CommandFlags.None);
            cmdManager.AddCommand("Standard.Save", Shell.ShellPluginID, "StandardCommands.Save_Text", "StandardCommands.Save_Hint", "StandardIcons.Save", CommandFlags.SeparatorBefore);
            cmdManager.AddCommand("Standard.SaveAs", Shell.ShellPluginID, "StandardCommands.SaveAs_Text", "StandardCommands.SaveAs_Hint", string.Empty, CommandFlags.SeparatorBefore);
            cmdManager.AddCommand("Standard.Close", Shell.ShellPluginID, "StandardCommands.Close_Text", "StandardCommands.Close_Hint", string.Empty, CommandFlags.SeparatorBefore);
            cmdManager.AddCommand("Standard.CloseAll", Shell.ShellPluginID, "StandardCommands.CloseAll_Text", "StandardCommands.CloseAll_Hint", string.Empty, CommandFlags.SeparatorBefore);
            cmdManager.AddCommand("Standard.Exit", Shell.ShellPluginID, "StandardCommands.Exit_Text", "StandardCommands.Exit_Hint", string.Empty, CommandFlags.None);

            cmdManager.AddCommand("Standard.Cut", Shell.ShellPluginID, "StandardCommands.Cut_Text", "StandardCommands.Cut_Hint", "StandardIcons.Cut", CommandFlags.None);
            cmdManager.AddCommand("Standard.Copy", Shell.ShellPluginID, "StandardCommands.Copy_Text", "StandardCommands.Copy_Hint", "StandardIcons.Copy", CommandFlags.None);
            cmdManager.AddCommand("Standard.Paste", Shell.ShellPluginID, "StandardCommands.Paste_Text", "StandardCommands.Paste_Hint", "StandardIcons.Paste", CommandFlags.None);

            // Register command handlers for the base set of menu items

            this.commandTarget = new Contracts.CommandTarget();

            // Open and Exit register only an execute handler. The other four also register an
            // update handler, which sets Enabled and, for the save commands, Text.
            this.commandTarget.RegisterHandlers("Standard.Open", this.Open_Execute);
            this.commandTarget.RegisterHandlers("Standard.Save", this.Save_Execute, this.Save_Update);
            this.commandTarget.RegisterHandlers("Standard.SaveAs", this.SaveAs_Execute, this.SaveAs_Update);
            this.commandTarget.RegisterHandlers("Standard.Close", this.Close_Execute, this.Close_Update);
            this.commandTarget.RegisterHandlers("Standard.CloseAll", this.CloseAll_Execute, this.CloseAll_Update);
            this.commandTarget.RegisterHandlers("Standard.Exit", this.Exit_Execute);
        }

        #endregion

        #region Commands

        /// <summary>
        /// The result of ChooseAndOpenFile is ignored, so the command always reports that it was
        /// handled, even when opening failed.
        /// </summary>
        private bool Open_Execute(ICommand command, object context, object source)
        {
            this.ChooseAndOpenFile();
            return true;
        }

        private bool Save_Execute(ICommand command, object context, object source)
        {
            // The active window may be null here. SaveDocument passes it to FetchEditor, which
            // throws ArgumentNullException for null. Save_Update keeps the command disabled in
            // that case.
            IWindow activeWindow = this.uiCore.Windows.ActiveDocumentWindow;
            this.SaveDocument(activeWindow, SaveAction.Save);

            return true;
        }

        private bool Save_Update(ICommand command, object context, object source)
        {
            IWindow activeWindow = this.uiCore.Windows.ActiveDocumentWindow;
            // Disabled by default, so a missing window or a window without a single-view editor
            // leaves the command off.
            command.Enabled = false;
            if (activeWindow != null)
            {
                IDocumentEditor activeEditor = this.FetchEditor(activeWindow, false);
                if (activeEditor != null)
                {
                    // The command is enabled only when the active document window has an editor.
                    command.Enabled = true;
                    // The format resource receives the document name as its only argument, so the
                    // menu text names the document that would be saved.
                    command.Text = string.Format(this.core.SR.GetString("StandardCommands.Save_TextFormat"), activeEditor.Document.Name);
                }
            }

            return true;
        }

        private bool SaveAs_Execute(ICommand command, object context, object source)
        {
            IWindow activeWindow = this.uiCore.Windows.ActiveDocumentWindow;
            // ChooseDestination makes SaveFileBasedDocument ask for a path even for a document
            // that already has one. It also makes SaveDocument write even when the document is
            // unmodified.
            this.SaveDocument(activeWindow, SaveAction.ChooseDestination);
            return true;
        }

        private bool SaveAs_Update(ICommand command, object context, object source)
        {
            IWindow activeWindow = this.uiCore.Windows.ActiveDocumentWindow;
            command.Enabled = false;
            if (activeWindow != null)
            {
                IDocumentEditor activeEditor = this.FetchEditor(activeWindow, false);
                // Save As is offered only for file documents, which matches SaveNonFileDocument
                // rejecting ChooseDestination.
                IFileDocument fileDocument = activeEditor == null ? null : activeEditor.Document as IFileDocument;

                if (fileDocument != null)
                {
                    command.Enabled = true;
                    command.Text = string.Format(this.core.SR.GetString("StandardCommands.SaveAs_TextFormat"), activeEditor.Document.Name);
                }
            }

            return true;
        }

        private bool Close_Execute(ICommand command, object context, object source)
        {
            IWindow activeWindow = this.uiCore.Windows.ActiveDocumentWindow;
            // Uses the single-argument CloseWindow, so the window's own save-on-close setting
            // decides whether to prompt.
            this.CloseWindow(activeWindow);

            return true;
        }

        private bool Close_Update(ICommand command, object context, object source)
        {
            IWindow activeWindow = this.uiCore.Windows.ActiveDocumentWindow;
            // Enabled for any active document window, even one without an editor. CloseWindow
            // handles those windows by closing them without saving.
            command.Enabled = activeWindow != null;

            return true;
        }

        private bool CloseAll_Execute(ICommand command, object context, object source)
        {
            // Each window keeps its own save-on-close action here. CloseAllWindows() instead
            // forces Prompt for every window.
            this.CloseWindows(this.uiCore.Windows.OpenedWindows);
            return true;
        }

        private bool CloseAll_Update(ICommand command, object context, object source)
        {
            command.Enabled = (this.uiCore.Windows.OpenedWindows.Count > 0);
            return true;
        }

        private bool Exit_Execute(ICommand command, object context, object source)
        {
            // Closing the main window is posted to the current dispatcher, so it runs after this
            // command handler has returned instead of inside it.
            Dispatcher.CurrentDispatcher.BeginInvoke((Action<object>)delegate(object aContext)
            {
                System.Windows.Application.Current.MainWindow.Close();
            }, context);

            return true;
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// ICommandTarget is the only service this shell supplies, and any other type yields null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof (ICommandTarget))
                return this.commandTarget;

            return null;
        }

        #endregion

        #region IShell Members

        /// <summary>
        /// Opens the moniker as an existing document, or activates its editor if one is already
        /// open. Failures are traced at Error level and then rethrown unchanged.
        /// </summary>
        public IWindow OpenFile(string filePath)
        {
            try
            {
                return this.OpenEditor(filePath, null, null, false, null);
            }
            catch (Exception exception)
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
                    tracer.TraceUnexpectedException(string.Format("Failed to open file '{0}'.", filePath), exception);

                throw;
            }
        }

        /// <summary>
        /// Passes createNewDocument as true, so OpenEditor refuses a moniker that already has an
        /// open document. The desired editor ID, if given, limits the editors tried.
        /// </summary>
        public IWindow CreateNewEditor(
            string moniker, string docName, string desiredEditorID, Dictionary<string, object> additionalParameters)
        {
            try
            {
                return this.OpenEditor(moniker, docName, desiredEditorID, true, additionalParameters);
            }
            catch (Exception exception)
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error)
                    tracer.TraceUnexpectedException(string.Format("Failed to create new editor for moniker '{0}'.", moniker), exception);

                throw;
            }
        }

        public bool SaveDocument(IWindow window)
        {
            return this.SaveDocument(window, SaveAction.Save);
        }

        public bool SaveDocument(IWindow window, SaveAction saveAction)
        {
            return this.SaveDocument(window, saveAction, null);
        }

        /// <summary>
        /// Every action except Discard needs a window whose content is a single-view editor, and
        /// FetchEditor throws otherwise. UpdateLockHolder fills in the lock holder and window from
        /// the document's locks. Close stays false, so the window remains open after the save.
        /// </summary>
        public bool SaveDocument(IWindow window, SaveAction saveAction, Dictionary<string, object> additionalParameters)
        {
            // Discard never touches the window, so even a window without an editor passes here.
            if (saveAction == SaveAction.Discard) return true;

            IDocumentEditor editor = this.FetchEditor(window, true);

            SaveEntry saveEntry = new SaveEntry();
            saveEntry.Window = window;
            saveEntry.Editor = editor;
            saveEntry.Document = editor.Document;
            saveEntry.SaveAction = saveAction;
            saveEntry.SaveParams = additionalParameters;
            this.UpdateLockHolder(saveEntry);

            // Even a single entry goes through SaveAndClose, so a Prompt action is still subject
            // to the lock-count check and the save prompt.
            return this.SaveAndClose(new SaveEntry[] {saveEntry});
        }

        public bool SaveDocuments(IList<IWindow> windows)
        {
            return this.SaveDocuments(windows, SaveAction.Save);
        }

        /// <summary>
        /// Unlike the single-window overload, no SaveParams are set, so every entry carries null.
        /// Several windows on the same document therefore fall into one group without a conflict.
        /// </summary>
        public bool SaveDocuments(IList<IWindow> windows, SaveAction saveAction)
        {
            if (windows == null)
                throw new ArgumentNullException("windows");

            // Discard returns before any window is inspected, so windows without editors and null
            // windows do not throw on this path.
            if (saveAction == SaveAction.Discard) return true;

            List<SaveEntry> saveEntries = new List<SaveEntry>();

            foreach (IWindow window in windows)
            {
                IDocumentEditor editor = this.FetchEditor(window, true);

                SaveEntry saveEntry = new SaveEntry();
                saveEntry.Window = window;
                saveEntry.Editor = editor;
                saveEntry.Document = editor.Document;
                saveEntry.SaveAction = saveAction;

                this.UpdateLockHolder(saveEntry);

                saveEntries.Add(saveEntry);
            }

            return this.SaveAndClose(saveEntries);
        }

        /// <summary>
        /// Takes the save action from the window content's SaveActionOnClose, and contents of any
        /// other kind default to Prompt.
        /// </summary>
        public bool CloseWindow(IWindow window)
        {
            if (window == null)
                throw new ArgumentNullException("window");

            SaveAction saveAction = this.GetSaveActionOnClose(window);
            return this.CloseWindow(window, saveAction, null);
        }

        public bool CloseWindow(IWindow window, SaveAction saveAction)
        {
            return this.CloseWindow(window, saveAction, null);
        }

        /// <summary>
        /// Accepts windows without an editor. Their entry has no document, so SaveAndClose just
        /// closes the window without saving. The given action and params apply to this one entry.
        /// </summary>
        public bool CloseWindow(IWindow window, SaveAction saveAction, Dictionary<string, object> additionalParameters)
        {
            IDocumentEditor editor = this.FetchEditor(window, false);

            SaveEntry saveEntry = new SaveEntry();
            saveEntry.Window = window;
            saveEntry.Editor = editor;
            saveEntry.Document = editor == null ? null : editor.Document;
            saveEntry.SaveAction = saveAction;
            saveEntry.SaveParams = additionalParameters;
            saveEntry.Close = true;
            this.UpdateLockHolder(saveEntry);

            return this.SaveAndClose(new SaveEntry[] { saveEntry });
        }

        /// <summary>
        /// Each window supplies its own save-on-close action. If two windows show the same document
        /// with different actions, SaveAndClose throws when it groups them.
        /// </summary>
        public bool CloseWindows(IList<IWindow> windows)
        {
            if (windows == null)
                throw new ArgumentNullException("windows");

            List<SaveEntry> saveEntries = new List<SaveEntry>();

            foreach (IWindow window in windows)
            {
                IDocumentEditor editor = this.FetchEditor(window, false);

                SaveEntry saveEntry = new SaveEntry();
                saveEntry.Window = window;
                saveEntry.Editor = editor;
                saveEntry.Document = editor == null ? null : editor.Document;
                saveEntry.SaveAction = this.GetSaveActionOnClose(window);
                saveEntry.Close = true;

                this.UpdateLockHolder(saveEntry);

                saveEntries.Add(saveEntry);
            }

            return this.SaveAndClose(saveEntries);
        }

        /// <summary>
        /// Every entry gets the same action and null params, so entries for the same document
        /// always group without a conflict.
        /// </summary>
        public bool CloseWindows(IList<IWindow> windows, SaveAction saveAction)
        {
            if (windows == null)
                throw new ArgumentNullException("windows");

            List<SaveEntry> saveEntries = new List<SaveEntry>();

            foreach (IWindow window in windows)
            {
                IDocumentEditor editor = this.FetchEditor(window, false);

                SaveEntry saveEntry = new SaveEntry();
                saveEntry.Window = window;
                saveEntry.Editor = editor;
                saveEntry.Document = editor == null ? null : editor.Document;
                saveEntry.SaveAction = saveAction;
                saveEntry.Close = true;

                this.UpdateLockHolder(saveEntry);

                saveEntries.Add(saveEntry);
            }

            return this.SaveAndClose(saveEntries);
        }

        public bool CloseAllWindows()
        {
            return this.CloseAllWindows(SaveAction.Prompt);
        }

        /// <summary>
        /// Closes every opened window with the same action. CloseAllWindows() passes Prompt, which
        /// asks once for all modified documents.
        /// </summary>
        public bool CloseAllWindows(SaveAction saveAction)
        {
            IWindowManager windowManager = this.uiCore.Windows;
            if (windowManager == null)
                throw new InvalidOperationException("The window manager is not initialized.");

            return this.CloseWindows(windowManager.OpenedWindows, saveAction);
        }

        #endregion

        #region Window Event Handlers

        /// <summary>
        /// Loaded, Deactivated and Closed only write a trace line at Verbose level.
        /// </summary>
        internal void OnMainWindowLoaded()
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("The main window loaded.");
        }

        /// <summary>
        /// Each activation asks the option manager to check for outside changes. Exceptions go to
        /// the core exception handler so they do not escape from the window event.
        /// </summary>
        internal void OnMainWindowActivated()
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("The main window activated.");

            try
            {
                IOptionManager optionManager = core.Options;
                if (optionManager != null)
                    optionManager.CheckForOutsideChanges();
            }
            catch (Exception exception)
            {
                core.Exceptions.HandleException(exception, this);
            }
        }

        internal void OnMainWindowDeactivated()
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("The main window deactivated.");
        }

        /// <summary>
        /// CloseEverything is skipped when another handler has already cancelled. A false result,
        /// from a user cancel or a refused close, cancels the main window close. If CloseEverything
        /// throws, the exception is handled but e.Cancel is left as it was.
        /// </summary>
        internal void OnMainWindowClosing(CancelEventArgs e)
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("The main window is being closed...");

            try
            {
                if (!e.Cancel && !CloseEverything())
                {
                    e.Cancel = true;

                    if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                        this.tracer.Write("The closing was canceled.");
                }
            }
            catch (Exception exception)
            {
                core.Exceptions.HandleException(exception, this);
            }
        }

        internal void OnMainWindowClosed()
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("The main window closed.");
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Follows the chain from window content to document content, then to single-view editor
        /// content, then to the editor. With throwException false, a missing link in the first
        /// three steps returns null. A null window, or a single-view content without an editor or
        /// document, always throws whatever the flag says.
        /// </summary>
        private IDocumentEditor FetchEditor(IWindow window, bool throwException)
        {
            if (window == null)
                throw new ArgumentNullException("window");

            IWindowContent content = window.Content;
            if (content == null)
            {
                if (throwException)
                    throw new InvalidOperationException("The window does not have a content.");
                return null;
            }

            IDocumentWindowContent documentContent = content as IDocumentWindowContent;
            if (documentContent == null)
            {
                if (throwException)
                    throw new InvalidOperationException("The window content is not a document content.");
                return null;
            }

            ISingleViewEditorContent editorContent = documentContent as ISingleViewEditorContent;
            if (editorContent == null)
            {
                if (throwException)
                    throw new InvalidOperationException(
                        "The window content is has unknown derivation. The single view editors supported at the moment.");
                return null;
            }

            IDocumentEditor editor = editorContent.Editor;
            if (editor == null)
                throw new InvalidOperationException("The window content does not refer to an editor.");

            if (editor.Document == null)
                throw new InvalidOperationException("The editor does not refer to a document.");

            return editor;
        }

        /// <summary>
        /// Builds a close entry for every opened window using that window's save-on-close action,
        /// adds Prompt entries for all document locks, removes repeated lock holders, and passes
        /// the list to SaveAndClose.
        /// </summary>
        private bool CloseEverything()
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("Closing all document windows and document editors...");

            IWindowManager windowManager = this.uiCore.Windows;
            IDocumentManager documentManager = this.uiCore.Documents;

            List<SaveEntry> saveEntries = new List<SaveEntry>();

            foreach (IWindow window in windowManager.OpenedWindows)
            {
                IDocumentEditor editor = this.FetchEditor(window, false);

                SaveEntry saveEntry = new SaveEntry();
                saveEntry.Window = window;
                saveEntry.Editor = editor;
                saveEntry.Document = editor == null ? null : editor.Document;
                saveEntry.SaveAction = this.GetSaveActionOnClose(window);
                saveEntry.Close = true;

                this.UpdateLockHolder(saveEntry);

                saveEntries.Add(saveEntry);
            }

            // Every lock of every held document also gets an entry, including locks with no
            // window. That way the lock-count check in SaveAndClose sees all holders and lets
            // Prompt action. Duplicates with the window entries above are removed below.
            foreach (IDocument document in documentManager.HeldDocuments)
            {
                IList<IDocumentLockHolder> lockHolders = documentManager.GetDocumentLocks(document);
                foreach (IDocumentLockHolder lockHolder in lockHolders)
                {
                    SaveEntry saveEntry = new SaveEntry();
                    saveEntry.Document = document;
                    saveEntry.LockHolder = lockHolder;
                    saveEntry.SaveAction = SaveAction.Prompt;
                    saveEntry.Close = true;

                    this.UpdateEditorAndWindow(saveEntry);

                    saveEntries.Add(saveEntry);
                }
            }

            // The loop walks backwards and searches only the indexes before n, so the first entry
            // for each lock holder is kept. Window entries were added first, so their own actions
            // win over the Prompt lock entries. For example, a window entry at 0 and a lock entry
            // at 3 share holder H: at n = 3, FindIndex over 0..2 finds index 0, and entry 3 is
            // removed. Entries with a null LockHolder are never removed.
            for (int n = saveEntries.Count - 1; n >= 0; n--)
            {
                SaveEntry entry = saveEntries[n];
                if (saveEntries.FindIndex(0, n, delegate(SaveEntry e)
                             {
                                 return e.LockHolder != null && e.LockHolder == entry.LockHolder;
                             }) >= 0)
                {
                    saveEntries.RemoveAt(n);
                }
            }

            return SaveAndClose(saveEntries);
        }

        /// <summary>
        /// Runs in stages: group entries by document and set aside those without one, downgrade
        /// Prompt groups that lack full lock coverage, close the windows that have no document,
        /// prompt, then save and close each group. Any false result returns at once and leaves
        /// earlier stages done. For example, windows without documents are already closed when the
        /// user cancels the prompt.
        /// </summary>
        private bool SaveAndClose(IList<SaveEntry> saveEntries)
        {
            if (saveEntries == null)
                throw new ArgumentNullException("saveEntries");

            // An empty list counts as success and has no side effects.
            if (saveEntries.Count == 0) return true;

            IDocumentManager documentManager = this.uiCore.Documents;
            if (documentManager == null)
                throw new InvalidOperationException("The document manager is not available.");

            Dictionary<IDocument, SaveEntryGroup> groupByDocument = new Dictionary<IDocument, SaveEntryGroup>();
            List<SaveEntry> nullDocument = new List<SaveEntry>();

            for (int n = 0; n < saveEntries.Count; n++)
            {
                SaveEntry entry = saveEntries[n];
                if (entry.Document == null)
                {
                    nullDocument.Add(entry);
                    continue;
                }

                SaveEntryGroup group;

                // The first entry for a document sets the group's action and params, and later
                // entries must match them. SaveParams are compared by reference, so two separate
                // dictionaries with the same content still count as a conflict.
                if (!groupByDocument.TryGetValue(entry.Document, out group))
                {
                    group = new SaveEntryGroup();
                    group.Document = entry.Document;
                    group.SaveAction = entry.SaveAction;
                    group.SaveParams = entry.SaveParams;
                    groupByDocument[entry.Document] = group;
                }
                else
                {
                    // Throw an exception if there are some contradictions
                    if (entry.SaveAction != group.SaveAction || entry.SaveParams != group.SaveParams)
                        throw new InvalidOperationException(
                            string.Format("The save enties has contradictory save parameters for a document with moniker '{0}'.",
                                          group.Document.Moniker));
                }

                group.Entries.Add(entry);
            }

            foreach (SaveEntryGroup group in groupByDocument.Values)
            {
                IList<IDocumentLockHolder> lockHolders = documentManager.GetDocumentLocks(group.Document);
                // A Prompt group is downgraded to Discard unless its entries cover every
                // lock holder of the document. For example, with 2 locks and only 1 entry holding
                // one of them, count is 1 and the document is not saved or prompted for, because
                // another holder keeps it open.
                if (lockHolders != null && lockHolders.Count > 0 && group.SaveAction == SaveAction.Prompt)
                {
                    int count = 0;
                    for (int m = 0; m < group.Entries.Count; m++)
                    {
                        if (lockHolders.Contains(group.Entries[m].LockHolder))
                            count++;
                    }

                    // Entries whose LockHolder is null are never counted. So a document with locks
                    // but no matched entries always ends up as Discard here.
                    if (count != lockHolders.Count)
                        group.SaveAction = SaveAction.Discard;
                }
            }

            // Only entries marked Close with a window are acted on. A false from Close or an
            // OperationCanceledException stops the whole operation before any prompt is shown.
            foreach (SaveEntry entry in nullDocument)
            {
                if (entry.Close && entry.Window != null)
                {
                    try
                    {
                        if (!entry.Window.Close())
                            return false;
                    }
                    catch (OperationCanceledException)
                    {
                        return false;
                    }
                }
            }

            // All groups are passed together, so the chooser asks one question covering every
            // modified Prompt document.
            if (!this.PromptSaveChanges(groupByDocument.Values))
                return false;

            // Groups are handled in dictionary enumeration order. A failed group stops the rest,
            // and groups already handled stay saved and closed.
            foreach (SaveEntryGroup group in groupByDocument.Values)
            {
                if (!this.SaveAndCloseGroup(group))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when the chooser returns false or throws OperationCanceledException. Any
        /// other exception from the chooser propagates to the caller.
        /// </summary>
        private bool PromptSaveChanges(ICollection<SaveEntryGroup> groups)
        {
            List<SaveEntryGroup> forUpdate = new List<SaveEntryGroup>();

            // Fill in a range of documents to be requested to save changes
            foreach (SaveEntryGroup group in groups)
            {
                // Only Prompt groups are decided here. An unmodified one becomes Discard.
                // Save, Force and ChooseDestination groups pass through without a prompt.
                if (group.SaveAction == SaveAction.Prompt)
                {
                    if (group.Document.IsModified)
                        forUpdate.Add(group);
                    else
                        group.SaveAction = SaveAction.Discard;
                }
            }

            // Request to choose a desired action and apply it to all documents
            if (forUpdate.Count > 0)
            {
                // Only an initial value; the chooser's out parameter overwrites it before it is
                // used.
                SaveAction saveAction = SaveAction.Save;

                if (this.ChooseSaveAction == null)
                    throw new InvalidOperationException("The 'Choose Save Action' delegate is not defined.");

                try
                {
                    if (!this.ChooseSaveAction(forUpdate, out saveAction))
                        return false;
                }
                catch (OperationCanceledException)
                {
                    return false;
                }

                // The chooser may return only Save, Force or Discard. ChooseDestination and
                // Prompt are rejected, and the chosen action is then applied to every
                // modified document alike.
                switch (saveAction)
                {
                    case SaveAction.Save:
                    case SaveAction.Force:
                        break;

                    default:
                        if (saveAction != SaveAction.Discard)
                            throw new InvalidOperationException(string.Format(
                                "The delegate returned the save action '{0}' that is not allowed.", saveAction));
                        break;
                }

                foreach (SaveEntryGroup group in forUpdate)
                    group.SaveAction = saveAction;
            }

            return true;
        }

        /// <summary>
        /// Saving comes before closing, so a cancelled save leaves the group's windows open and its
        /// locks held.
        /// </summary>
        private bool SaveAndCloseGroup(SaveEntryGroup group)
        {
            if (!this.SaveEditors(group))
                return false;

            if (!this.SaveDocument(group))
                return false;

            if (!this.CloseAndUnlock(group))
                return false;

            return true;
        }

        private bool SaveEditors(SaveEntryGroup group)
        {
            // No any actions. It's a dumb operation. 
            return true;
        }

        /// <summary>
        /// By this point PromptSaveChanges has turned every Prompt group into Discard or into the
        /// chosen action, so only Discard, Save, Force and ChooseDestination are expected. Anything
        /// else throws.
        /// </summary>
        private bool SaveDocument(SaveEntryGroup group)
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
            {
                this.tracer.Write(
                    "Request save document '{0}' of type '{1}' with save action '{2}'.",
                    group.Document.Moniker, group.Document.GetType().FullName, group.SaveAction);
            }

            switch (group.SaveAction)
            {
                case SaveAction.Discard:
                    return true;
                case SaveAction.Save:
                case SaveAction.Force:
                case SaveAction.ChooseDestination:
                    break;
                default:
                    throw new InvalidOperationException(
                        string.Format("The save action must be either 'Save' or 'Force', but not '{0}'.",
                                      group.SaveAction));
            }

            IDocument document = group.Document;
            if (document == null)
                return true;

            // A plain Save skips documents that are neither modified nor new. Force and
            // ChooseDestination always write.
            if (group.SaveAction == SaveAction.Save && !document.IsModified && !document.IsNew)
                return true;

            // File documents can choose a path and format. Other documents save through their own
            // Save with only the params.
            IFileDocument fileDocument = group.Document as IFileDocument;

            if (fileDocument != null)
            {
                return this.SaveFileBasedDocument(group);
            }

            return this.SaveNonFileDocument(group);
        }

        /// <summary>
        /// Returns false when the path chooser returns false, or when the chooser or the document's
        /// Save throws OperationCanceledException. Any other exception propagates to the caller.
        /// </summary>
        private bool SaveFileBasedDocument(SaveEntryGroup group)
        {
            IFileDocument fileDocument = (IFileDocument)group.Document;

            string filePath = fileDocument.Moniker;
            string format = fileDocument.CurrentFormat.Format;

            // A new document has no real path yet, and ChooseDestination is Save As, so both ask the
            // user for a path and format. Otherwise the document is saved back to its moniker in
            // its current format.
            bool shouldChoose = fileDocument.IsNew || group.SaveAction == SaveAction.ChooseDestination;

            try
            {
                if (shouldChoose)
                {
                    if (this.ChooseFilePath == null)
                        throw new InvalidOperationException("The 'Choose File Path' delegate is not defined.");

                    if (!this.ChooseFilePath(group, out filePath, out format))
                        return false;
                }

                if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                {
                    this.tracer.Write(
                        "Do save a file document of type '{0}' to the file '{1}' in '{2}' format.",
                        fileDocument.GetType().FullName, filePath, format);
                }

                // Without a choice, this writes back to the document's moniker in its current
                // format. After a choice, it writes to the chosen path and format.
                fileDocument.Save(filePath, format, group.SaveParams);
            }
            catch (OperationCanceledException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only Save and Force reach the document's Save. ChooseDestination throws, which matches
        /// SaveAs_Update offering Save As only for file documents.
        /// </summary>
        private bool SaveNonFileDocument(SaveEntryGroup group)
        {
            if (group.SaveAction == SaveAction.ChooseDestination)
            {
                throw new NotSupportedException(
                    "Unsupported save action. Unable to choose a new destination for a non-file document.");
            }

            try
            {
                if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                {
                    this.tracer.Write(
                        "Do save a non-file document of type '{0}'.",
                        group.Document.GetType().FullName);
                }

                group.Document.Save(group.SaveParams);
            }
            catch (OperationCanceledException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each closing entry, closes its window, or when the entry has no window releases its
        /// lock holder. Entries are handled in order, and the first refusal or cancel stops the
        /// rest of the group.
        /// </summary>
        private bool CloseAndUnlock(SaveEntryGroup group)
        {
            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
            {
                this.tracer.Write(
                    "Close editors and/or free lock holders for a document with moniker '{0}'.",
                    group.Document.Moniker);
            }

            IDocumentManager documentManager = this.uiCore.Documents;

            foreach (SaveEntry entry in group.Entries)
            {
                if (!entry.Close) continue;

                if (entry.Window != null)
                {
                    try
                    {
                        // The window's save-on-close setting is switched to Discard while it
                        // closes, because the group has already been saved or discarded. The
                        // finally block restores the old value even when Close returns false or
                        // throws.
                        SaveAction saveAction = this.GetSaveActionOnClose(entry.Window);
                        this.SetSaveActionOnClose(entry.Window, SaveAction.Discard);
                        try
                        {
                            if (!entry.Window.Close())
                                return false;
                        }
                        finally
                        {
                            this.SetSaveActionOnClose(entry.Window, saveAction);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        return false;
                    }
                }
                else if (entry.LockHolder != null)
                {
                    try
                    {
                        documentManager.UnlockDocument(entry.LockHolder);
                    }
                    catch (OperationCanceledException)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Contents that are neither single-view nor multi-view editors default to Prompt.
        /// </summary>
        private SaveAction GetSaveActionOnClose(IWindow window)
        {
            ISingleViewEditorContent editorContent = window.Content as ISingleViewEditorContent;
            if (editorContent != null)
            {
                return editorContent.SaveActionOnClose;
            }

            IMultiViewEditorContent multiViewEditorContent = window.Content as IMultiViewEditorContent;
            if (multiViewEditorContent != null)
            {
                return multiViewEditorContent.SaveActionOnClose;
            }

            return SaveAction.Prompt;
        }

        /// <summary>
        /// Contents that are neither single-view nor multi-view editors are left as they are, and
        /// GetSaveActionOnClose keeps returning Prompt for them.
        /// </summary>
        private void SetSaveActionOnClose(IWindow window, SaveAction saveAction)
        {
            ISingleViewEditorContent editorContent = window.Content as ISingleViewEditorContent;
            if (editorContent != null)
            {
                editorContent.SaveActionOnClose = saveAction;
                return;
            }

            IMultiViewEditorContent multiViewEditorContent = window.Content as IMultiViewEditorContent;
            if (multiViewEditorContent != null)
            {
                multiViewEditorContent.SaveActionOnClose = saveAction;
            }
        }

        /// <summary>
        /// Adds an entry for each lock holder of the group's document that the group does not yet
        /// contain. Each new entry copies the group's action and params and takes the given close
        /// flag. Window and editor are filled in from edit locks. A document without locks leaves
        /// the group unchanged.
        /// </summary>
        private void ExtendToAllLocks(SaveEntryGroup group, bool close)
        {
            if (group == null)
                throw new ArgumentNullException("group");

            if (group.Document == null)
                throw new InvalidOperationException("No document specified.");

            IDocumentManager documentManager = this.uiCore.Documents;
            if (documentManager == null)
                throw new InvalidOperationException("The document manager is not available.");

            IList<IDocumentLockHolder> lockHolders = documentManager.GetDocumentLocks(group.Document);
            if (lockHolders == null || lockHolders.Count == 0)
                return;

            for (int n = 0; n < lockHolders.Count; n++)
            {
                IDocumentLockHolder lockHolder = lockHolders[n];
                if (group.Entries.Find(delegate(SaveEntry e)
                                           {
                                               return e.LockHolder == lockHolder;
                                           }) == null)
                {
                    SaveEntry saveEntry = new SaveEntry();
                    saveEntry.Document = group.Document;
                    saveEntry.LockHolder = lockHolder;
                    saveEntry.SaveAction = group.SaveAction;
                    saveEntry.SaveParams = group.SaveParams;
                    saveEntry.Close = close;

                    this.UpdateEditorAndWindow(saveEntry);

                    group.Entries.Add(saveEntry);
                }
            }
        }

        /// <summary>
        /// Only lock holders that are ILockDocumentEdit carry an editor and a window. For other
        /// holders, Editor and Window stay as they were, usually null, so CloseAndUnlock releases
        /// the lock instead of closing a window.
        /// </summary>
        private void UpdateEditorAndWindow(SaveEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException("entry");

            ILockDocumentEdit lockEdit = entry.LockHolder as ILockDocumentEdit;
            if (lockEdit != null)
            {
                entry.Editor = lockEdit.Editor;
                entry.Window = lockEdit.Window;
            }
        }

        /// <summary>
        /// Finds the edit lock whose editor is this entry's editor, compared by reference, and
        /// takes its holder and window. An entry that already has a LockHolder is left alone.
        /// Missing document, missing editor or no locks also leave it unchanged.
        /// </summary>
        private void UpdateLockHolder(SaveEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException("entry");

            if (entry.Document == null)
                return;

            if (entry.LockHolder != null)
                return;

            if (entry.Editor == null)
                return;

            IList<IDocumentLockHolder> lockHolders =
                this.uiCore.Documents.GetDocumentLocks(entry.Document);

            if (lockHolders == null || lockHolders.Count == 0)
                return;

            foreach (IDocumentLockHolder lockHolder in lockHolders)
            {
                ILockDocumentEdit lockEdit = lockHolder as ILockDocumentEdit;
                if (lockEdit != null && lockEdit.Editor == entry.Editor)
                {
                    entry.LockHolder = lockHolder;
                    entry.Window = lockEdit.Window;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true when the dialog is cancelled and false only when opening failed. Exceptions
        /// from OpenFile are swallowed here after OpenFile has traced them.
        /// </summary>
        private bool ChooseAndOpenFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            dialog.CheckFileExists = true;
            dialog.Filter = "All files|*.*";

            if (dialog.ShowDialog().Value)
            {
                string filePath = dialog.FileName;

                try
                {
                    if (this.OpenFile(filePath) == null)
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the moniker, reuses an existing edit lock if there is one, and otherwise tries
        /// each candidate document type: filter the suggested editors, get or create the document,
        /// create an editor, lock the document and show a window. Factory failures are logged and
        /// the next candidate is tried. The last such exception becomes the inner exception of the
        /// final error.
        /// </summary>
        private IWindow OpenEditor(
            string moniker, string documentName, string targetEditorID, bool createNewDocument, Dictionary<string, object> additionalParameters)
        {
            if (string.IsNullOrEmpty(moniker))
            {
                if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                    this.tracer.Error("An empty moniker was passed to 'OpenEditor' method.");

                throw new ArgumentNullException("moniker");
            }

            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                this.tracer.Write("Request to open editor for '{0}'.", moniker);

            // Retrieve all the related managers
            IDocumentManager docManager = this.uiCore.Documents;
            if (docManager == null)
                throw new InvalidOperationException("The document manager is not available.");

            IDocumentEditorManager editorManager = this.uiCore.Editors;
            if (editorManager == null)
                throw new InvalidOperationException("The editor manager is not available.");

            IWindowManager windowManager = this.uiCore.Windows;
            if (windowManager == null)
                throw new InvalidOperationException("The window manager is not available.");

            // If a document by the moniker already exists then it will be used, 
            // otherwise a document will be created from scratch...

            IDocument existingDocument = docManager.FindDocument(moniker);
            // An existing document refuses creation of a new one with the same moniker. Otherwise
            // the first edit lock found is shown and its window returned, so opening an open file
            // activates its editor.
            if (existingDocument != null)
            {
                if (createNewDocument)
                {
                    string message = string.Format("A new document with moniker '{0}'" +
                        " cannot be created, because another document with the" +
                        " same moniker already exists.", moniker);

                    if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                        this.tracer.Write(message);

                    throw new InvalidOperationException(message);
                }

                if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                    this.tracer.Write("A document by moniker '{0}' has locks.", moniker);

                // If the existing document has locks but none is an edit lock, control falls
                // through and a new editor is built on the same document instance.
                IList<IDocumentLockHolder> lockHolders = docManager.GetDocumentLocks(existingDocument);
                foreach (IDocumentLockHolder lockHolder in lockHolders)
                {
                    if (lockHolder is ILockDocumentEdit)
                    {
                        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                            this.tracer.Write("Activate an existing editor for a document by moniker '{0}'.", moniker);

                        lockHolder.Show();

                        return ((ILockDocumentEdit)lockHolder).Window;
                    }
                }
            }

            // Retrieve a list of document types that could be constructed in an order of preference

            List<string> documentTypes = new List<string>();

            IList<string> detectedDocumentTypes = docManager.DetectDocumentTypes(moniker);
            if (detectedDocumentTypes != null && detectedDocumentTypes.Count > 0)
                documentTypes.AddRange(detectedDocumentTypes);

            // Remove and then Insert put the existing document's type first without listing it
            // twice. For example, detected [A, B] with an existing document of type B gives [B,
            // A].
            if (existingDocument != null)
            {
                documentTypes.Remove(existingDocument.Type);
                documentTypes.Insert(0, existingDocument.Type);
            }

            if (documentTypes == null || documentTypes.Count == 0)
                throw new InvalidOperationException(
                    string.Format("The document type could not be detected from moniker '{0}'.", moniker));

            // Try to create a document by the preferential types
            Exception suppressedException = null;

            foreach (string documentType in documentTypes)
            {
                IList<EditorPriority> suggestedEditors = editorManager.SelectEditors(documentType, moniker);
                if (suggestedEditors == null || suggestedEditors.Count == 0)
                {
                    if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning)
                        this.tracer.Warning(
                            "No editors suggested for document type '{0}' and moniker '{1}'.",
                            documentType, moniker);
                    continue;
                }

                if (!string.IsNullOrEmpty(targetEditorID))
                {
                    if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Verbose)
                        this.tracer.Write("Looking for desired editor '{0}'.", targetEditorID);

                    // Filter out those editors not requested by the caller, in a case if the target editor is defined
                    for (int n = suggestedEditors.Count - 1; n >= 0; n--)
                    {
                        if (suggestedEditors[n].EditorID != targetEditorID)
                            suggestedEditors.RemoveAt(n);
                    }

                    if (suggestedEditors.Count == 0)
                    {
                        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning)
                            this.tracer.Warning(
                                "The target editor '{0}' was not suggested for document type '{1}' with moniker '{2}'.",
                                targetEditorID, documentType, moniker);

                        continue;
                    }
                }

                // Marks documents created in this pass, so only they are disposed on failure. A
                // reused existing document is never disposed here.
                bool newDocumentCreated = false;
                IDocument document = null;
                if (existingDocument != null && existingDocument.Type == documentType)
                {
                    document = existingDocument;
                }
                else
                {
                    // When a candidate type differs from the existing document's type, the
                    // existing document is passed to UnlockDocument and forgotten. Later passes
                    // then create their documents through factories.
                    if (existingDocument != null)
                    {
                        this.UnlockDocument(existingDocument);
                        existingDocument = null;
                    }

                    // Retrieve a list of factories able to construct a document
                    IList<string> factoryIDs = docManager.GetFactoryList(documentType);
                    if (factoryIDs == null || factoryIDs.Count == 0)
                    {
                        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning)
                            this.tracer.Warning(
                                "The suggested document type '{0}' has no factory to create it.",
                                documentType);
                        continue;
                    }

                    // Factories are tried in order until one creates the document. Each failure
                    // overwrites suppressedException, so only the last failure is kept.
                    foreach (string factoryID in factoryIDs)
                    {
                        IDocumentFactory factory;

                        try
                        {
                            factory = docManager.GetDocumentFactory(factoryID);
                        }
                        catch (Exception exception)
                        {
                            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                                this.tracer.Error(
                                    "Failed to retrieve the document factory '{0}': {1} ({2})",
                                    factoryID, exception.Message, exception.GetType().Name);

                            suppressedException = exception;
                            continue;
                        }

                        try
                        {
                            // The factory receives createNewDocument, the document name and the
                            // extra parameters, so it can create a blank document or load one from
                            // the moniker.
                            document = factory.CreateDocument(
                                documentType, moniker, createNewDocument, documentName, additionalParameters);

                            newDocumentCreated = true;
                            break;
                        }
                        catch (Exception exception)
                        {
                            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                                this.tracer.Error(
                                    "The document factory '{0}' failed to create document of type '{1}' with moniker '{2}': {3} ({4})",
                                    factoryID, documentType, moniker, exception.Message, exception.GetType().Name);

                            suppressedException = exception;
                        }
                    }

                    // if failed to create a document, the try with another document type
                    if (document == null)
                    {
                        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                            this.tracer.Error(
                                "All suggested document factories failed to create document of type '{0}' with moniker '{1}'.",
                                documentType, moniker);
                        continue;
                    }
                }

                try
                {
                    // Try to create an editor by the suggested types
                    IDocumentEditorInfo editorInfo = null;
                    IDocumentEditor editor = null;

                    // Editors are tried in the order they were suggested, and the first successful
                    // CreateEditor ends the loop. Exceptions from GetEditorInfo are not caught
                    // here and go to the outer catch.
                    foreach (EditorPriority editorPlacement in suggestedEditors)
                    {
                        // Retrieve information about an editor
                        editorInfo = editorManager.GetEditorInfo(editorPlacement.EditorID);

                        // Retrieve a factory able to create the desired editor
                        IDocumentEditorFactory editorFactory;

                        try
                        {
                            editorFactory = editorManager.GetEditorFactory(editorInfo.FactoryID);
                        }
                        catch (Exception exception)
                        {
                            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                                this.tracer.Error(
                                    "Failed to retrieve the editor factory '{0}': {1} ({2})",
                                    editorInfo.FactoryID, exception.Message, exception.GetType().Name);

                            suppressedException = exception;
                            continue;
                        }

                        // Create the document editor
                        try
                        {
                            editor = editorFactory.CreateEditor(editorInfo.EditorID, document);
                            break;
                        }
                        catch (Exception exception)
                        {
                            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                                this.tracer.Error(
                                    "The editor factory '{0}' failed to create the editor of type '{1}' for a document '{2}' with moniker '{3}': {4} ({5})",
                                    editorInfo.FactoryID, editorInfo.EditorID, documentType, moniker, exception.Message, exception.GetType().Name);

                            suppressedException = exception;
                        }
                    }

                    // If no editor could be created, the loop moves on to the next document type,
                    // and a document created in this pass is disposed first.
                    if (editor == null)
                    {
                        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                            this.tracer.Error(
                                "All suggested editor factories failed to create an editor for a document of type '{0}' with moniker '{1}'.",
                                documentType, moniker);
                        if (newDocumentCreated)
                            this.SafeDispose(document);
                        continue;
                    }

                    // Lock the editor and create a window to hold its content
                    ILockDocumentEdit lockEdit = null;
                    IDocumentWindowContent content = null;
                    bool documentLocked = false;

                    // Cleanup runs in the reverse order of creation. The lock is released only
                    // when LockDocument succeeded, so a lock that was never taken is not released,
                    // and only when no content was made, since disposing the content releases it.
                    try
                    {
                        // The edit lock wraps the editor. Its window is set only after the window
                        // exists, so later calls can get from the lock to the window, as
                        // UpdateLockHolder and the existing-document path do.
                        lockEdit = new LockDocumentEdit(editor, this.core.Tracer);
                        docManager.LockDocument(document, lockEdit);
                        documentLocked = true;

                        content = new SingleViewEditorContent(lockEdit, editor, editorInfo, this.uiCore.Documents, this);
                        IWindow window = windowManager.CreateDocumentWindow(content);
                        ((LockDocumentEdit)lockEdit).Window = window;
                        window.Show();

                        return window;
                    }
                    catch
                    {
                        this.SafeDispose(content);

                        if (lockEdit != null)
                        {
                            if (documentLocked && content == null)
                                docManager.UnlockDocument(lockEdit);

                            this.SafeDispose(lockEdit);
                        }

                        this.SafeDispose(editor);

                        throw;
                    }
                }
                catch
                {
                    if (newDocumentCreated)
                        this.SafeDispose(document);

                    throw;
                }
            }

            // Reached when every candidate type has failed. The message names the target editor
            // when one was requested. suppressedException is null if no factory ever threw, for
            // example when no editors were suggested.
            string exceptionMessage = string.IsNullOrEmpty(targetEditorID) ?
                string.Format("The editor for moniker '{0}' could not be opened.", moniker) :
                string.Format("A document with moniker '{0}' could not be opened with editor '{1}'.", moniker, targetEditorID);

            if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Error)
                this.tracer.Error(exceptionMessage);

            throw new InvalidOperationException(exceptionMessage, suppressedException);
        }

        /// <summary>
        /// Ignores null and objects that do not implement IDisposable. Dispose exceptions go to the
        /// core exception handler instead of being thrown, so cleanup in OpenEditor goes on and the
        /// original exception is the one rethrown.
        /// </summary>
        private void SafeDispose(object instance)
        {
            IDisposable disposableInstance = instance as IDisposable;
            if (disposableInstance != null)
            {
                try
                {
                    disposableInstance.Dispose();
                }
                catch (Exception exception)
                {
                    this.core.Exceptions.HandleException(exception, this);
                }
            }
        }

        public void SetSite(IServiceProvider serviceProvider)
        {
        }

        #endregion
    }

    #endregion
}
