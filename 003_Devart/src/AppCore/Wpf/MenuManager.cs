/*
 * Builds WPF menus from item lists stored under data tree paths. Items are bound to commands from
 * the command manager, and their text, check, enabled and visible state is refreshed from the
 * current command target. The main menu is built once and kept in openedMenus, which UpdateUI
 * refreshes; context menus are built on demand and unhooked when they close. Submenus are built
 * lazily: an item first holds the submenu's data node as its only child, and SubmenuOpened
 * replaces it with real items. Registration for UI updates waits until the update service raises
 * Initialized.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Devart.Foundation;
using Devart.AppCore.Contracts;
using Devart.Wpf.Controls;

namespace Devart.AppCore.Wpf {
  sealed class MenuManager : IMenuManager, IUIUpdate, IDisposable {
    /// <summary>
    /// Data tree path that BuildMainMenu reads the main menu items from.
    /// </summary>
    private const string MainMenuPath = "/UI/MainMenu";

    IServiceProvider serviceProvider;
    private ITracer tracer;

    /// <summary>
    /// Menus refreshed on each UpdateUI call; only BuildMainMenu adds to this list.
    /// </summary>
    private List<ItemsControl> openedMenus;

    internal MenuManager(IServiceProvider serviceProvider) {
      if (serviceProvider == null) {
        throw new ArgumentNullException("serviceProvider");
      }
      this.serviceProvider = serviceProvider;
      this.tracer = serviceProvider.GetService<ITracer>();
      this.openedMenus = new List<ItemsControl>();

      // Registration for updates is deferred to Current_Initialized, which unhooks itself and then
      // registers this instance.
      UIUpdateService.Current.Initialized += this.Current_Initialized;

      if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
        tracer.Write("Menu manager created.");
      }
    }

    /// <summary>
    /// Separators are processed, and a missing or empty registration throws here.
    /// PlacementMode.Absolute makes left and top screen coordinates.
    /// </summary>
    public void ShowContextMenu(string path, int left, int top) {
      ContextMenu menu = new ContextMenu();
      this.BuildMenuFromPath(path, menu, true, true);
      menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Absolute;
      menu.HorizontalOffset = left;
      menu.VerticalOffset = top;
      menu.Closed += new RoutedEventHandler(contextMenu_Closed);
      menu.IsOpen = true;
    }

    /// <summary>
    /// Detaches the handlers added while building and clears each item's Tag, recursing through any
    /// submenus already built.
    /// </summary>
    private void contextMenu_Closed(object sender, RoutedEventArgs e) {
      ContextMenu menu = (ContextMenu)sender;
      menu.Closed -= new RoutedEventHandler(contextMenu_Closed);
      UnregisterMenuEvents(menu);
    }

    private void UnregisterMenuEvents(ItemsControl itemsControl) {
      foreach (var obj in itemsControl.Items) {
        MenuItem menuItem = obj as MenuItem;
        if (menuItem != null) {
          menuItem.SubmenuOpened -= new RoutedEventHandler(this.SubmenuOpened);
          menuItem.Click -= new RoutedEventHandler(this.item_Click);
          menuItem.Tag = null;
          UnregisterMenuEvents(menuItem);
        }
      }
    }

    public void Dispose() {
      // Both the Initialized subscription and the update registration are removed, which covers
      // disposal before or after initialization.
      UIUpdateService.Current.Initialized -= this.Current_Initialized;
      UIUpdateService.Current.UnregisterFromUpdate(this);
      this.tracer = null;
      this.openedMenus.Clear();
      this.openedMenus = null;
    }

    internal void BuildMainMenu(Menu menu) {
      if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
        tracer.Write("Main menu building stared.");
      }
      this.openedMenus.Add(menu);
      // The main menu gets no separators, and a missing registration is only traced, not thrown.
      this.BuildMenuFromPath(MainMenuPath, menu, false, false);
      if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose) {
        tracer.Write("Main menu building finished.");
      }
    }

    /// <summary>
    /// The path is resolved from the tree root, and a node without items counts as absent.
    /// throwException selects between InvalidOperationException and returning with itemsControl
    /// left unchanged.
    /// </summary>
    internal void BuildMenuFromPath(string path, ItemsControl itemsControl, bool processSeparators, bool throwException) {
      IDataTree tree = this.serviceProvider.GetService<IDataTree>(true);

      IDataNode menu;
      if (!tree.TryGetNode(null, path, out menu) || menu.Items.Count == 0) {
        string message = string.Format("Registration of menu '{0}' is absent.", path);
        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning) {
          this.tracer.Warning(message);
        }
        if (throwException) {
          throw new InvalidOperationException(message);
        }
        return;
      }

      this.BuildMenuFromNode(menu, itemsControl, processSeparators, throwException);
    }

    /// <summary>
    /// Appends one MenuItem per valid item in position order, then refreshes the whole control
    /// against the current command target.
    /// </summary>
    private void BuildMenuFromNode(IDataNode menuNode, ItemsControl itemsControl, bool processSeparators, bool throwException) {
      List<IDataItem> validItems = this.GetValidDataItems(menuNode);

      if (validItems.Count == 0) {
        string message = string.Format("Registration of menu '{0}' is invalid.", menuNode.Path);
        if (this.tracer != null && this.tracer.TraceLevel >= TraceLevel.Warning) {
          this.tracer.Warning(message);
        }
        if (throwException) {
          throw new InvalidOperationException(message);
        }
        return;
      }

      // Separators split items into groups of hundreds by position. A separator goes before an
      // item whose position / 100 exceeds the previous group's. Positions 10, 20, 150, 310 give
      // groups 0, 0, 1, 3, so separators appear before 150 and 310. Seeding from the first item
      // keeps the menu from starting with a separator.
      int prevSeparatorPos = 0;
      if (processSeparators) {
        prevSeparatorPos = int.Parse(validItems[0].GetValue("position", "0")) / 100;
      }

      ICommandManager cm = this.serviceProvider.GetService<ICommandManager>(true);
      IStringResourceManager srm = this.serviceProvider.GetService<IStringResourceManager>(true);

      foreach (IDataItem item in validItems) {
        MenuItem menuItem = new MenuItem();

        string strCommand = item.GetValue("command", string.Empty);
        ICommand commandObject;
        // Command-bound items get their header later from UpdateMenuItem. Other items take the
        // localized text (falling back to the command string) and their own icon, and get no click
        // handler.
        if (cm.TryGetCommand(strCommand, out commandObject)) {
          menuItem.Tag = commandObject;
          menuItem.Icon = GetIcon(commandObject.Icon);
          menuItem.Click += new RoutedEventHandler(this.item_Click);
        } else {
          menuItem.Header = srm.GetString(item.GetValue("text", strCommand));
          menuItem.Icon = GetIcon(item.GetValue("icon", null));
        }

        IDataTree submenuTree = this.serviceProvider.GetService<IDataTree>(true);
        // The submenu's data node is added as the only child, which makes the item show as
        // expandable. Real items replace it on first opening.
        IDataNode submenuNode = this.GetValidSubMenuNode(submenuTree, menuNode, item);
        if (submenuNode != null) {
          menuItem.Items.Add(submenuNode);
          menuItem.SubmenuOpened += new RoutedEventHandler(this.SubmenuOpened);
        }

        if (processSeparators) {
          int currentPos = int.Parse(item.GetValue("position", "0")) / 100;
          if (currentPos > prevSeparatorPos) {
            prevSeparatorPos = currentPos;
            itemsControl.Items.Add(new Separator());
          }
        }

        itemsControl.Items.Add(menuItem);
      }
      this.UpdateMenu(itemsControl, UIUpdateService.Current.GetCommandTarget());
    }

    /// <summary>
    /// 16x16 image resolved by ID through ImageProviderMediator. A null or empty path gives no
    /// icon.
    /// </summary>
    private object GetIcon(string iconPath) {
      if (!string.IsNullOrEmpty(iconPath)) {
        return new ScaleableImage {
          UnscaledSize = new Size(16, 16), Height = 16, Width = 16,
          Provider = ImageProviderMediator.Instance,
          ImageID = iconPath
        };
      }
      return null;
    }

    /// <summary>
    /// Valid means all of these: type button or submenu (case-insensitive), a non-empty text or
    /// command, and a position that is either absent or a non-negative integer.
    /// </summary>
    private bool IsValidDataItem(IDataItem item) {
      if (string.Equals(item.Type, "button", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(item.Type, "submenu", StringComparison.OrdinalIgnoreCase)) {
        if (!string.IsNullOrEmpty(item.GetValue("text", null)) || !string.IsNullOrEmpty(item.GetValue("command", null))) {
          string position;
          int intPosition;
          return !item.TryGetValue("position", out position) || int.TryParse(position, out intPosition) && intPosition >= 0;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the child node named by the item's id, but only for submenu items and only when that
    /// node contains at least one valid item; otherwise the item stays a plain entry.
    /// </summary>
    private IDataNode GetValidSubMenuNode(IDataTree tree, IDataNode parentMenuNode, IDataItem dataItem) {
      if (parentMenuNode.SubNodes.Count > 0) {
        string submenuId = dataItem.GetValue("id", string.Empty);
        if (!string.IsNullOrEmpty(submenuId) && string.Equals(dataItem.Type, "submenu", StringComparison.OrdinalIgnoreCase)) {
          IDataNode submenuNode;
          if (tree.TryGetNode(parentMenuNode, submenuId, out submenuNode)) {
            foreach (IDataItem submenuDataItem in submenuNode.Items) {
              if (this.IsValidDataItem(submenuDataItem)) {
                return submenuNode;
              }
            }
          }
        }
      }
      return null;
    }

    private List<IDataItem> GetValidDataItems(IDataNode menuNode) {
      List<string> idList = null;
      List<IDataItem> result = new List<IDataItem>();

      // Check IDs
      string id;
      // Ids are compared case-insensitively. Every item after the first with a repeated id is
      // dropped, whether or not the warning is traced. Items without an id never conflict.
      foreach (IDataItem currentItem in menuNode.Items) {
        if (currentItem.TryGetValue("id", out id) && !string.IsNullOrEmpty(id)) {
          if (idList == null) {
            idList = new List<string>();
          }
          id = id.ToLowerInvariant();
          if (idList.Contains(id)) {
            if (tracer == null || tracer.TraceLevel < TraceLevel.Warning) {
              continue;
            }
            tracer.Warning("Menu item has duplicate id '{0}'. Type: '{1}', Owner: '{2}'.", id, currentItem.Type, currentItem.Owner);
            continue;
          }
          idList.Add(id);
        }
        if (this.IsValidDataItem(currentItem)) {
          result.Add(currentItem);
        }
      }

      // Sorting according to Position attribute
      if (result.Count > 0) {
        // A missing position sorts as 0. Positions here are non-negative, so the subtraction
        // cannot overflow. List.Sort is not stable, so items with equal positions may change
        // order.
        result.Sort(delegate(IDataItem x, IDataItem y) {
          return int.Parse(x.GetValue("position", "0")) - int.Parse(y.GetValue("position", "0"));
        });
      }

      return result;
    }

    /// <summary>
    /// On the first opening the only child is the placeholder node, so it is replaced by real
    /// items, with separators and without throwing. Later openings just refresh the items already
    /// built.
    /// </summary>
    void SubmenuOpened(object sender, RoutedEventArgs e) {
      MenuItem menuItem = (MenuItem)sender;
      IDataNode menuNode = menuItem.Items[0] as IDataNode;
      if (menuNode != null) {
        menuItem.Items.Clear();
        this.BuildMenuFromNode(menuNode, menuItem, true, false);
      } else {
        this.UpdateMenu(menuItem, UIUpdateService.Current.GetCommandTarget());
      }
    }

    void item_Click(object sender, RoutedEventArgs e) {
      // Source is the item actually clicked; its Tag holds the command set during building.
      MenuItem menuItem = e.Source as MenuItem;
      if (menuItem != null) {
        ICommand commandObject = (ICommand)menuItem.Tag;
        ICommandTarget commandTarget = UIUpdateService.Current.GetCommandTarget();
        commandTarget.ExecuteCommand(commandObject, null, null);
      }
    }

    public void UpdateUI(ICommandTarget commandTarget) {
      for (int i = 0; i < this.openedMenus.Count; i++) {
        this.UpdateMenu(this.openedMenus[i], commandTarget);
      }
    }

    /// <summary>
    /// Walks bottom to top so each separator knows whether a visible item lies below it. A
    /// separator shows only when the nearest item below is visible, and the flag then resets, so
    /// adjacent separators collapse. Take A, Sep1, B hidden, Sep2, C: C is visible, so Sep2 shows;
    /// B is hidden, so Sep1 collapses.
    /// </summary>
    private void UpdateMenu(ItemsControl menu, ICommandTarget commandTarget) {
      bool previousVisible = false;
      for (int i = menu.Items.Count - 1; i >= 0; i--) {
        MenuItem item = menu.Items[i] as MenuItem;
        if (item != null) {
          this.UpdateMenuItem(item, commandTarget);
          previousVisible = item.Visibility == Visibility.Visible;
        }

        Separator separator = menu.Items[i] as Separator;
        if (separator != null) {
          if (previousVisible) {
            separator.Visibility = Visibility.Visible;
            previousVisible = false;
          } else {
            separator.Visibility = Visibility.Collapsed;
          }
        }
      }
    }

    /// <summary>
    /// Command state is reset before the target updates it, so values set by an earlier target do
    /// not carry over. Items without a command are left untouched.
    /// </summary>
    private void UpdateMenuItem(MenuItem item, ICommandTarget commandTarget) {
      ICommand command = item.Tag as ICommand;
      if (command != null) {
        Command c = command as Command;
        if (c != null) {
          c.ResetState();
        }
        if (commandTarget != null) {
          commandTarget.UpdateCommand(command, null, null);
        }

        item.Header = command.Text;
        item.IsChecked = command.Checked;
        item.IsEnabled = command.Enabled;
        if (command.Visible) {
          item.Visibility = Visibility.Visible;
        } else {
          item.Visibility = Visibility.Collapsed;
        }
      }
    }

    /// <summary>
    /// One-shot: unsubscribes, so registration happens only once.
    /// </summary>
    private void Current_Initialized(object sender, EventArgs e) {
      UIUpdateService.Current.Initialized -= this.Current_Initialized;
      UIUpdateService.Current.RegisterToUpdate(this);
    }
  }
}
