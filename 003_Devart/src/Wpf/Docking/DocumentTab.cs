namespace Devart.Wpf.Docking {
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;

  /// <summary>
  /// The tab that shows a content in a pane of the dock control, in a floating window or in the
  /// auto-hide popup. Its header holds the icon, the tab text with a star when modified, and the
  /// close button; its context menu moves the content.
  /// </summary>
  public class DocumentTab : TabItem {
    /// <summary>
    /// Inherited: set on the dock control, it shows the icons of all its tabs.
    /// </summary>
    public static readonly DependencyProperty ShowsIconProperty =
      DependencyProperty.RegisterAttached("ShowsIcon", typeof(Boolean), typeof(DocumentTab), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, OnShowsIconChanged));

    internal DocumentTab(DockContent dockContent, TabControl pane) {
      _dockContent = dockContent;
      _pane = pane;
      Content = dockContent;
      ContextMenu = new ContextMenu();
      pane.Items.Add(this);
      UpdateHeader();
    }

    internal DockContent DockContent {
      get { return _dockContent; }
    }

    internal TabControl Pane {
      get { return _pane; }
    }

    /// <summary>
    /// Takes the tab out of its pane and frees the content for another place.
    /// </summary>
    internal void Remove() {
      Content = null;
      _pane.Items.Remove(this);
    }

    internal void UpdateHeader() {
      StackPanel header = new StackPanel();
      header.Orientation = Orientation.Horizontal;
      ImageSource icon = _dockContent.Icon as ImageSource;
      if (icon != null && (Boolean)GetValue(ShowsIconProperty)) {
        Image image = new Image();
        image.Source = icon;
        image.Width = 16;
        image.Height = 16;
        header.Children.Add(image);
      }
      TextBlock text = new TextBlock();
      text.Text = _dockContent.IsModified ? _dockContent.HeaderText + "*" : _dockContent.HeaderText;
      header.Children.Add(text);
      if (_dockContent.ShowCloseButton) {
        Button close = new Button();
        close.Content = "x";
        close.Focusable = false;
        close.Margin = new Thickness(4, 0, 0, 0);
        close.Padding = new Thickness(2, 0, 2, 0);
        close.Click += OnCloseClick;
        header.Children.Add(close);
      }
      Header = header;
      ToolTip = String.IsNullOrEmpty(_dockContent.Description) ? null : _dockContent.Description;
    }

    /// <summary>
    /// A tab that comes to the front shows its content, though it may have been placed with
    /// Deselect (as a saved layout does with a tab behind another) or only opened in the popup.
    /// </summary>
    protected override void OnSelected(RoutedEventArgs e) {
      base.OnSelected(e);
      if (_dockContent._dockControl != null) {
        _dockContent._dockControl.OnTabSelected(_dockContent);
      }
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
      base.OnGotKeyboardFocus(e);
      _dockContent.Activate();
    }

    /// <summary>
    /// Offers Float, Dock (back to the side from a floating window or auto-hide) and Auto Hide as
    /// far as DockManager.AllowDocking and AllowedDockPositions let, and Close when the close
    /// button shows. A menu with no item does not open.
    /// </summary>
    protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
      base.OnContextMenuOpening(e);
      ContextMenu.Items.Clear();
      DockPosition dockPosition = _dockContent._dockPosition;
      if (DockManager.AllowDocking) {
        if (dockPosition != DockPosition.Floating && IsAllowed(DockTreePosition.Floating)) {
          AddMenuItem("Float", DockPosition.Floating);
        }
        DockTreePosition? side = DockPositionHelper.GetDockTreePosition(dockPosition != DockPosition.Floating ? dockPosition : _dockContent._lastDockPosition ?? _dockContent.DefaultDockPosition);
        if (side < DockTreePosition.Document && IsAllowed(side.Value)) {
          if (dockPosition == DockPosition.Floating || DockPositionHelper.IsAutoHide(dockPosition)) {
            AddMenuItem("Dock", (DockPosition)side.Value);
          }
          else {
            AddMenuItem("Auto Hide", DockPositionHelper.GetAutoHidePosition(side.Value));
          }
        }
      }
      if (_dockContent.ShowCloseButton) {
        AddMenuItem("Close", null);
      }
      if (ContextMenu.Items.Count == 0) {
        e.Handled = true;
      }
    }

    private Boolean IsAllowed(DockTreePosition dockTreePosition) {
      return (_dockContent.AllowedDockPositions & (AllowedDockPositions)(1 << (Int32)dockTreePosition)) != 0;
    }

    private void AddMenuItem(String header, DockPosition? dockPosition) {
      MenuItem item = new MenuItem();
      item.Header = header;
      item.Tag = dockPosition;
      item.Click += OnMenuItemClick;
      ContextMenu.Items.Add(item);
    }

    /// <summary>
    /// Tag null closes; an auto-hide position only places the button, any other one activates.
    /// </summary>
    private void OnMenuItemClick(Object sender, RoutedEventArgs e) {
      DockPosition? dockPosition = (DockPosition?)((MenuItem)sender).Tag;
      DockControl dockControl = _dockContent._dockControl;
      if (dockPosition == null) {
        _dockContent.PerformClose();
      }
      else if (dockPosition == DockPosition.Floating) {
        _dockContent.Show(dockControl, _dockContent.FloatingBounds, DockContentShowMethod.Activate);
      }
      else {
        _dockContent.Show(dockControl, dockPosition.Value, DockPositionHelper.IsAutoHide(dockPosition.Value) ? DockContentShowMethod.Select : DockContentShowMethod.Activate);
      }
    }

    private void OnCloseClick(Object sender, RoutedEventArgs e) {
      e.Handled = true;
      _dockContent.PerformClose();
    }

    private static void OnShowsIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      DocumentTab tab = d as DocumentTab;
      if (tab != null) {
        tab.UpdateHeader();
      }
    }

    private DockContent _dockContent;
    private TabControl _pane;
  }
}
