/*
 * Builds WPF toolbars from registration nodes in a data tree and keeps their buttons in step with
 * command state. BuildToolbars reads each item under /UI/Toolbars for its id and band placement,
 * then builds a toolbar from the matching child node. It filters and sorts that node's button
 * items by position and creates plain, drop-down or split buttons bound to registered commands.
 * The manager remembers each toolbar it builds; once the UI update service reports that it is
 * initialized, the manager registers itself, and UpdateUI refreshes every command button through
 * the current command target. InternalCommandTarget routes command updates and executions through
 * filters, the active window, the active document window and a default target for each command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.Design;
using Devart.Foundation;
using Devart.AppCore.Contracts;
using System.Windows;
using System.Windows.Controls;
using Devart.Wpf.Controls;

namespace Devart.AppCore.Wpf
{
    internal sealed class ToolbarManager : IToolbarManager, IUIUpdate, IDisposable
    {
        /// <summary>
        /// Root path whose items register toolbars. Its child nodes, each named by an item's
        /// lowercased id, hold the buttons.
        /// </summary>
        const string ToolbarsPath = "/UI/Toolbars";
        const string ButtonType = "button";
        const string DropDownButtonType = "dropdownbutton";
        /// <summary>
        /// Item type names are compared after ToLowerInvariant, so these constants must stay
        /// lowercase.
        /// </summary>
        const string SplitButtonType = "splitbutton";

        private IServiceProvider serviceProvider;

        private ITracer tracer;
        /// <summary>
        /// Every toolbar built by either builder; UpdateUI walks this list.
        /// </summary>
        private List<ToolBar> createdToolbars;

        private IDataTree _tree;
        private ICommandManager _commands;
        private IStringResourceManager _sr;
        private MenuManager _menus;

        #region Constructors

        internal ToolbarManager(IServiceProvider serviceProvider)
        {
            if(serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");

            this.serviceProvider = serviceProvider;

            this.tracer = serviceProvider.GetService<ITracer>();
            createdToolbars = new List<ToolBar>();
            // Registration with the update service waits for its Initialized event; see
            // Current_Initialized.
            UIUpdateService.Current.Initialized += new EventHandler(Current_Initialized);

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Information)
                tracer.Write("Toolbar manager created.");
        }

        #endregion

        #region Properties

        /// <summary>
        /// These services are resolved on first use rather than in the constructor, and cached
        /// until Dispose clears them.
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
        
        private ICommandManager Commands
        {
            get
            {
                if (_commands == null)
                    _commands = serviceProvider.GetService<ICommandManager>(true);
                return _commands;
            }
        }
 
        private IStringResourceManager SR
        {
            get
            {
                if (_sr == null)
                    _sr = serviceProvider.GetService<IStringResourceManager>(true);
                return _sr;
            }
        }

        private MenuManager Menus
        {
            get
            {
                // The concrete MenuManager is needed for BuildMenuFromPath, so the registered
                // IMenuManager must be that class or the cast throws.
                if (_menus == null)
                    _menus = (MenuManager)serviceProvider.GetService<IMenuManager>(true);
                return _menus;
            }
        }

        #endregion

        #region IDispose Members

        /// <summary>
        /// Leaves the update service and drops references; it does not remove the toolbars from
        /// their tray.
        /// </summary>
        public void Dispose()
        {
            UIUpdateService.Current.Initialized -= Current_Initialized;
            UIUpdateService.Current.UnregisterFromUpdate(this);
            tracer = null;
            _tree = null;
            _commands = null;
            _sr = null;
            _menus = null;

            createdToolbars.Clear();
            createdToolbars = null;
        }

        #endregion

        #region Builders

        internal void BuildToolbars(ToolBarTray toolbarTray)
        {
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Information)
                tracer.Write("Toolbars building stared.");

            IDataNode toolbars;
            // A missing root node and a root node with no items are treated the same way: nothing
            // is built.
            if (!Tree.TryGetNode(null, ToolbarsPath, out toolbars) || toolbars.Items.Count == 0)
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                {
                    tracer.Warning("Registration of toolbars '{0}' is absent.", ToolbarsPath);
                }
                return;
            }

            List<string> registeredToolbars = new List<string>(toolbars.Items.Count);
            string id, text;
            // TryReadToolbarAttributes reassigns band and bandIndex for every item, so no value
            // carries over between toolbars.
            int band = 0, bandIndex = 0;
            foreach (IDataItem toolbarItem in toolbars.Items)
            {
                if (!TryReadToolbarAttributes(toolbarItem, out id, out text, out band, out bandIndex))
                    continue;
                // Lowercasing makes ids case-insensitive, so 'Main' and 'main' count as
                // duplicates, and the child node is looked up by the lowercased name.
                id = id.ToLowerInvariant();
                if (registeredToolbars.Contains(id))
                {
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                        tracer.Warning("Toolbar item has duplicate id '{0}'. Owner: '{1}'.", id, toolbarItem.Owner);
                    continue;
                }
                // The id is recorded before the node lookup, so a later item with the same id is
                // rejected even if this one had no node.
                registeredToolbars.Add(id);
                IDataNode toolbarNode;
                if (!Tree.TryGetNode(toolbars, id, out toolbarNode))
                {
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                        tracer.Warning("Toolbar node '{0}' is missing", id);
                    continue;
                }
                // Null when the node has no valid button items; such a toolbar is skipped and
                // never added to the tray.
                ToolBar toolBar = BuildToolbarFromNode(toolbarNode);
                if (toolBar == null)
                    continue;
                toolBar.Band = band;
                toolBar.BandIndex = bandIndex;
                toolbarTray.ToolBars.Add(toolBar);
                createdToolbars.Add(toolBar);
                // Updated immediately so the buttons show current command state without waiting
                // for the next update pass.
                UpdateToolbar(toolBar, UIUpdateService.Current.GetCommandTarget());
            }

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Information)
                tracer.Write("Toolbars building finished.");
        }

        /// <summary>
        /// Returns true only when a toolbar was built from the path.
        /// </summary>
        internal bool BuildToolBarFromPath(string path, out ToolBar toolBar)
        {
            toolBar = null;
            IDataNode node;
            // The path here is absolute, and the caller places the toolbar; the toolbar is still
            // tracked for updates.
            if (!Tree.TryGetNode(null, path, out node))
                return false;

            toolBar = BuildToolbarFromNode(node);
            if (toolBar != null)
                createdToolbars.Add(toolBar);

            return toolBar != null;
        }

       
        private ToolBar BuildToolbarFromNode(IDataNode toolbarNode)
        {
            List<IDataItem> toolbarItems = GetValidDataItems(toolbarNode);

            if (toolbarItems.Count == 0)
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                    tracer.Warning("Registration of toolbar '{0}' is invalid.", toolbarNode.Path);
                return null;
            }

            ToolBar toolBar = new ToolBar();
            // Positions are grouped by hundreds. The first item's group is the starting line, so
            // no separator comes before it. For positions 10, 20, 110 and 250 the groups are 0, 0,
            // 1 and 2, which puts separators before 110 and before 250.
            int currentLinePos = int.Parse(toolbarItems[0].GetValue("position", "0")) / 100;
            int position;
            foreach (IDataItem toolbarItem in toolbarItems)
            {
                position = int.Parse(toolbarItem.GetValue("position", "0")) / 100;
                // Items are already sorted by position, so the group only grows; a jump across
                // several groups still adds a single separator.
                if (position > currentLinePos)
                {
                    currentLinePos = position;
                    toolBar.Items.Add(new Separator());
                }   

                toolBar.Items.Add(CreateToolbarItem(toolbarItem, toolbarNode));
            }

            return toolBar;
        }

        private bool TryReadToolbarAttributes(IDataItem toolbarItem, out string id, out string text, out int band, out int bandIndex)
        {
            // Defaults apply when an attribute is absent. int.TryParse also leaves 0 on failure,
            // so an unparsable band or bandindex ends up 0.
            id = text = string.Empty;
            band = bandIndex = 0;

            if (!toolbarItem.TryGetValue("id", out id) || string.IsNullOrEmpty(id))
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                    tracer.Warning("Invalid toolbar item (owner '{0}'): 'id' attribute is missing or empty.", toolbarItem.Owner);
                return false;
            }
            // A missing text only logs a warning and the item is still accepted; BuildToolbars
            // does not use the returned text.
            if (!toolbarItem.TryGetValue("text", out text) || string.IsNullOrEmpty(text))
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                    tracer.Warning("Invalid toolbar item (owner '{0}'): 'text' attribute is missing or empty.", toolbarItem.Owner);
            }

            string bandStr;
            if (toolbarItem.TryGetValue("band", out bandStr))
            {
                if (!int.TryParse(bandStr, out band))
                {
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                        tracer.Warning("Invalid toolbar item (owner '{0}'): 'band' attribute is invalid.", toolbarItem.Owner);
                }
                else if(band < 0)
                {
                    // A negative value is clamped to 0 and the item is kept.
                    band = 0;
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                        tracer.Warning("Invalid toolbar item (owner '{0}'): 'band' attribute must be a non negative value.", toolbarItem.Owner);
                }
            }

            if (toolbarItem.TryGetValue("bandindex", out bandStr))
            {
                if (!int.TryParse(bandStr, out bandIndex))
                {
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                        tracer.Warning("Invalid toolbar item (owner '{0}'): 'bandindex' attribute is invalid.", toolbarItem.Owner);
                }
                else if (bandIndex < 0)
                {
                    bandIndex = 0;
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                        tracer.Warning("Invalid toolbar item (owner '{0}'): 'bandIndex' attribute must be a non negative value.", toolbarItem.Owner);
                }
            }

            return true;
        }

        private bool IsValidDataItem(IDataItem item)
        {

            // Type matching ignores case; any type other than the three button kinds drops the
            // item.
            switch (item.Type.ToLowerInvariant())
            {
                case ButtonType:
                case SplitButtonType:
                case DropDownButtonType:
                    return IsCommnAttributesValid(item) && IsButtonItemValid(item);                
            }

            return false;
        }

        private bool IsCommnAttributesValid(IDataItem item)
        {
            string strAttribute;

            // Position is optional, but when present it must be a non-negative integer. This is
            // what lets the sort and BuildToolbarFromNode call int.Parse without failing.
            if (item.TryGetValue("position", out strAttribute))            {
                
                int position;
                if (!int.TryParse(strAttribute, out position))
                    return false;
                
                if (position < 0)
                    return false;            
            }

            bool flag;
            // visible and enabled must parse as booleans when present, so bool.Parse in TuneButton
            // cannot throw for accepted items.
            if (item.TryGetValue("visible", out strAttribute) && !bool.TryParse(strAttribute, out flag))            
                return false;
            
            if (item.TryGetValue("enabled", out strAttribute) && !bool.TryParse(strAttribute, out flag))
                return false;

            return true;
        }

        private bool IsButtonItemValid(IDataItem item)
        {
            // An item needs at least one of text, command or icon, or it has nothing to show.
            if(string.IsNullOrEmpty(item.GetValue("text", null)) 
                && string.IsNullOrEmpty(item.GetValue("command", null))
                && string.IsNullOrEmpty(item.GetValue("icon", null)))
                return false;

            string strAttribute;
            bool flag;

            // showicon and showtext are checked for the same reason: TuneButton reads them with
            // bool.Parse.
            if (item.TryGetValue("showicon", out strAttribute) && !bool.TryParse(strAttribute, out flag))
                return false;

            if (item.TryGetValue("showtext", out strAttribute) && !bool.TryParse(strAttribute, out flag))
                return false;

            return true;
        }

        private List<IDataItem> GetValidDataItems(IDataNode toolbarNode)
        {
            List<IDataItem> validItems = new List<IDataItem>();

            foreach (IDataItem item in toolbarNode.Items)
            {
                if (IsValidDataItem(item))
                    validItems.Add(item);
            }
            // Items without a position sort as 0. The subtraction cannot overflow because
            // positions were checked to be non-negative. List.Sort is not stable, so items that
            // share a position may come out in any order.
            if(validItems.Count > 0)
                validItems.Sort((IDataItem x, IDataItem y) => int.Parse(x.GetValue("position", "0")) - int.Parse(y.GetValue("position", "0")));

            return validItems;
        }

        private UIElement CreateToolbarItem(IDataItem dataItem, IDataNode toolbarNode)
        {
                switch (dataItem.Type.ToLowerInvariant())
                {
                    case ButtonType:                        
                        return CreateButton(dataItem);
                    case DropDownButtonType:
                        return CreateDropDownButton(dataItem, toolbarNode);
                    case SplitButtonType:
                        return CreateSplitButton(dataItem, toolbarNode);
                }

            // Only reachable for types that IsValidDataItem rejects, and GetValidDataItems has
            // already removed those.
            throw new NotSupportedException(string.Format("Unkwnown toolbar item type '{0}'", dataItem.Type));
        }

        private ToolbarButton CreateButton(IDataItem item)
        {
            ToolbarButton ddb = new ToolbarButton();

            TuneButton(ddb, item);

            // Tag is set only when TuneButton found a registered command, so buttons without a
            // command get no click handler.
            if (ddb.Tag != null)
                ddb.Click += button_Click;

            return ddb;
        }

        private ToolbarButton CreateDropDownButton(IDataItem item, IDataNode toolbarNode)
        {
            // Drop-down buttons only open their menu, so no click handler is attached here, unlike
            // split buttons.
            ToolbarDropDownButton ddb = new ToolbarDropDownButton();

            TuneButton(ddb, item);
            ddb.DropDownMenu = CreateButtonMenu(item, toolbarNode);

            return ddb;
        }

        private ToolbarButton CreateSplitButton(IDataItem item, IDataNode toolbarNode)
        {
            ToolbarSplitButton sb = new ToolbarSplitButton();

            TuneButton(sb, item);
            sb.DropDownMenu = CreateButtonMenu(item, toolbarNode);

            if (sb.Tag != null)
                sb.Click += button_Click;
               
            return sb;
        }

        private ContextMenu CreateButtonMenu(IDataItem item, IDataNode toolbarNode)
        {
            string menuId;

            // The menu is looked up under the toolbar node by the item's id, and an item without
            // an id gets no menu. For toolbar path /UI/Toolbars/main and id open, the menu path is
            // /UI/Toolbars/main/open.
            if (!item.TryGetValue("id", out menuId) || string.IsNullOrEmpty(menuId))
            {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
                    tracer.Warning("Invalid data item (owner '{0}', type '{1}'): 'id' attribute is missing or empty.", item.Owner, item.Type);
                return null;
            }

            ContextMenu menu = new ContextMenu();
            Menus.BuildMenuFromPath(toolbarNode.Path + "/" + menuId, menu, true, false);

            return menu;
        }

        private void TuneButton(ToolbarButton button, IDataItem item)
        {
            // These values can be parsed directly because IsCommnAttributesValid accepted them or
            // the defaults apply. By default the icon is shown and the text is not.
            button.IsEnabled = bool.Parse(item.GetValue("enabled", "true"));
            if (!bool.Parse(item.GetValue("visible", "true")))
                button.Visibility = Visibility.Collapsed;
            button.ShowIcon = bool.Parse(item.GetValue("showicon", "true"));
            button.ShowText = bool.Parse(item.GetValue("showtext", "false"));

            string commandId = item.GetValue("command", string.Empty);
            ICommand command;
            // When a registered command is found, it supplies the icon, text and hint in place of
            // the item's own values; otherwise the item's attributes are used.
            if (Commands.TryGetCommand(commandId, out command))
            {
                button.Tag = command;
                button.Icon = GetIcon(command.Icon);
                button.Text = SR.GetString(command.Text);
                button.ToolTip = SR.GetString(command.Hint);
            }
            else
            {
                button.Icon = GetIcon(item.GetValue("icon", null));
                button.Text = SR.GetString(item.GetValue("text", null));
                button.ToolTip = SR.GetString(item.GetValue("hint", null));
            }

            // Keeps tooltips visible on disabled buttons, so a button that its command has
            // disabled still shows its hint.
            ToolTipService.SetShowOnDisabled(button, true);
        }

        private object GetIcon(string iconPath)
        {
            // An empty path yields no icon. Otherwise the result is a 16x16 image, and the shared
            // provider resolves the picture using the path as its id.
            if (!string.IsNullOrEmpty(iconPath))
            {
                ScaleableImage image = new ScaleableImage();
                image.UnscaledSize = new Size(16.0d, 16.0d);
                image.Height = 16.0d;
                image.Width = 16.0d;
                image.Provider = ImageProviderMediator.Instance;
                image.ImageID = iconPath;                
                return image;
            }
            return null;
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Tag was set to the command when the handler was attached, so the cast holds;
            // execution goes through the current command target chain.
            ToolbarButton button = e.Source as ToolbarButton;
            if (button != null)
            {
                ICommand command = (ICommand)button.Tag;
                ICommandTarget commandTarget = UIUpdateService.Current.GetCommandTarget();
                commandTarget.ExecuteCommand(command, null, null);
            }
        }
        #endregion

        #region IUIUpdate Members

        public void UpdateUI(ICommandTarget commandTarget)
        {
            // Called by the update service after registration; refreshes every toolbar this
            // manager built.
            for (int i = 0; i < createdToolbars.Count; i++)
                UpdateToolbar(createdToolbars[i], commandTarget);
        }

        private void UpdateToolbar(ToolBar toolBar, ICommandTarget commandTarget)
        {            
            // Separators and other non-button items fail the cast and are skipped.
            for (int i = toolBar.Items.Count - 1; i >= 0; i--)
            {
                ToolbarButton button = toolBar.Items[i] as ToolbarButton;
                if (button != null)
                    UpdateButton(button, commandTarget);
            }
        }

        private void UpdateButton(ToolbarButton button, ICommandTarget commandTarget)
        {
            // Buttons built without a registered command keep the state set from their attributes.
            ICommand command = button.Tag as ICommand;
            if (command != null)
            {
                // перед обновлением, сбросить статистику использования команды за предыдущую итерацию
                Command c = command as Command;
                if (c != null)
                    c.ResetState();

                // The target chain may set the command's enabled and checked state; with no
                // target, the command keeps the state left by ResetState.
                if (commandTarget != null)
                    commandTarget.UpdateCommand(command, null, null);
                button.Text = SR.GetString(command.Text);
                button.ToolTip = SR.GetString(command.Hint);
                button.IsChecked = command.Checked;
                // For command buttons, this replaces the 'enabled' attribute applied at build
                // time.
                button.IsEnabled = command.Enabled;
            }
        }

        #endregion

        private void Current_Initialized(object sender, EventArgs e)
        {
            // Unsubscribing first makes registration happen only once, even if Initialized fires
            // again.
            UIUpdateService.Current.Initialized -= Current_Initialized;
            UIUpdateService.Current.RegisterToUpdate(this);
        }
    }

    /// <summary>
    /// Command target that asks the global filters, then the active window, then the active
    /// document window, then the command's default target, stopping at the first one that handles
    /// the command.
    /// </summary>
    internal sealed class InternalCommandTarget : ICommandTarget
    {
        private ICommandManager commands;
        private IWindowManager windows;

        /// <summary>
        /// These links wrap the contents of the windows seen at the last RefreshChain and stay as
        /// they are until it is called again.
        /// </summary>
        private ICommandTarget activeWindowTarget;
        private ICommandTarget activeDocWindowTarget;

        private IWindow lastActiveWindow;
        private IWindow lastActiveDocumentWindow;

        internal InternalCommandTarget(ICommandManager commands, IWindowManager windows)
        {
            if (commands == null)
                throw new ArgumentNullException("commands");
            if (windows == null)
                throw new ArgumentNullException("windows");
            this.commands = commands;
            this.windows = windows;
        }

        /// <summary>
        /// Builds a new link only when the active window has changed or has no link yet, so the
        /// existing link is reused on every update pass. A window without content gets no link.
        /// </summary>
        internal void RefreshChain()
        {
            IWindow window = windows.ActiveWindow;
            IWindow docWindow = windows.ActiveDocumentWindow;

            if (window != null && window.Content != null)
            {
                if (activeWindowTarget == null || !object.ReferenceEquals(lastActiveWindow, window))
                    activeWindowTarget = new CommandTargetLink(window.Content);
            }
            else activeWindowTarget = null;

            // The document window is skipped when it is also the active window, so its content is
            // not asked twice.
            if (docWindow != null && docWindow.Content != null && !object.ReferenceEquals(window, docWindow))
            {
                if (activeDocWindowTarget == null || !object.ReferenceEquals(lastActiveDocumentWindow, docWindow))
                    activeDocWindowTarget = new CommandTargetLink(docWindow.Content);
            }
            else activeDocWindowTarget = null;

            // Remembered so the next refresh can tell whether the active windows have changed.
            lastActiveWindow = window;
            lastActiveDocumentWindow = docWindow;
        }

        #region ICommandTarget Members

        /// <summary>
        /// Filters run first, in list order. The first handler that returns true ends the search,
        /// and the default target is asked only when none did.
        /// </summary>
        public bool UpdateCommand(ICommand command, object context, object source)
        {
            int i;
            for (i = 0; i < commands.CommandFilterList.Count; i++)
            {
                if (commands.CommandFilterList[i].UpdateCommand(command, context, source))
                    return true;
            }
            if (activeWindowTarget != null && activeWindowTarget.UpdateCommand(command, context, source))
                return true;
            if (activeDocWindowTarget != null && activeDocWindowTarget.UpdateCommand(command, context, source))
                return true;
            return commands.GetDefaultCommandTarget(command).UpdateCommand(command, context, source);
        }

        /// <summary>
        /// Uses the same order as UpdateCommand, so the target asked first for updates is also
        /// asked first for execution.
        /// </summary>
        public bool ExecuteCommand(ICommand command, object context, object source)
        {
            int i;
            for (i = 0; i < commands.CommandFilterList.Count; i++)
            {
                if (commands.CommandFilterList[i].ExecuteCommand(command, context, source))
                    return true;
            }
            if (activeWindowTarget != null && activeWindowTarget.ExecuteCommand(command, context, source))
                return true;
            if (activeDocWindowTarget != null && activeDocWindowTarget.ExecuteCommand(command, context, source))
                return true;
            return commands.GetDefaultCommandTarget(command).ExecuteCommand(command, context, source);
        }

        #endregion
    }
}
