namespace Devart.Wpf.Docking {
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;

  /// <summary>
  /// Hosts the dock contents in a DockPanel: at the outer edges the strips of auto-hide buttons,
  /// inside them a tab pane with a splitter on each side, and the document tabs filling the middle.
  /// Floating contents get a window each, and an auto-hidden content opens in a popup beside its
  /// strip. Each place holds a content as a DocumentTab.
  /// </summary>
  public class DockControl : ContentControl {
    public DockControl() {
      _dockContents = new List<DockContent>();
      _readOnlyDockContents = new ReadOnlyCollection<DockContent>(_dockContents);
      // It runs the contents' first and second show actions when the control loads.
      new ShowActionCollection(this);
      Loaded += OnLoaded;
      Focusable = false;

      DockPanel root = new DockPanel();
      _strips = new StackPanel[4];
      for (Int32 i = 0; i < 4; i++) {
        _strips[i] = new StackPanel();
        _strips[i].Orientation = i % 2 == 0 ? Orientation.Vertical : Orientation.Horizontal;
        DockPanel.SetDock(_strips[i], (Dock)i);
        root.Children.Add(_strips[i]);
      }
      _popupPane = new TabControl();
      _popup = new Popup();
      _popup.Child = _popupPane;
      _popup.StaysOpen = false;
      _popup.AllowsTransparency = true;
      _popup.Closed += OnPopupClosed;
      root.Children.Add(_popup);
      // The four sides in the order of Dock, then the documents.
      _panes = new TabControl[5];
      _splitters = new Thumb[4];
      for (Int32 i = 0; i < 4; i++) {
        _panes[i] = new TabControl();
        _panes[i].TabStripPlacement = Dock.Bottom;
        _splitters[i] = new Thumb();
        _splitters[i].Tag = _panes[i];
        _splitters[i].DragDelta += OnSplitterDragDelta;
        if (i % 2 == 0) {
          _panes[i].Width = 200;
          _splitters[i].Width = 4;
          _splitters[i].Cursor = Cursors.SizeWE;
        }
        else {
          _panes[i].Height = 150;
          _splitters[i].Height = 4;
          _splitters[i].Cursor = Cursors.SizeNS;
        }
        DockPanel.SetDock(_panes[i], (Dock)i);
        DockPanel.SetDock(_splitters[i], (Dock)i);
        root.Children.Add(_panes[i]);
        root.Children.Add(_splitters[i]);
      }
      _panes[(Int32)DockTreePosition.Document] = new TabControl();
      _panes[(Int32)DockTreePosition.Document].SelectionChanged += OnDocumentSelectionChanged;
      root.Children.Add(_panes[(Int32)DockTreePosition.Document]);
      Content = root;
      UpdatePanes();
    }

    /// <summary>
    /// The content that last had the keyboard focus or was activated, until it is hidden or closed.
    /// </summary>
    public DockContent ActiveItem {
      get { return _activeItem; }
    }

    /// <summary>
    /// The selected document tab, or the document last activated.
    /// </summary>
    public DockContent ActiveDocument {
      get { return _activeDocument; }
    }

    /// <summary>
    /// The contents shown in this control and those hidden in it, in the order they first came.
    /// </summary>
    public ReadOnlyCollection<DockContent> DockContents {
      get { return _readOnlyDockContents; }
    }

    public event EventHandler<DockContentStateEventArgs> DockContentStateChanging;

    /// <summary>
    /// For each content with an id, a step at its docked place, hidden when the content floats or
    /// is hidden, and for a floating one a second step that floats it, so it can still be docked
    /// back after a load. Contents whose Save gives null are left out.
    /// </summary>
    public DockLayoutInfo Save() {
      DockLayoutInfo layout = new DockLayoutInfo();
      foreach (DockContent content in _dockContents) {
        Object id = content.Save();
        if (id == null) {
          continue;
        }
        Int32 source = layout.Contents.Count;
        layout.Contents.Add(id);
        DockContentShowMethod showMethod = DockContentShowMethod.Select;
        if (content._dockPosition == DockPosition.Hidden) {
          showMethod = DockContentShowMethod.Hide;
        }
        else if (content._tab != null && !content._tab.IsSelected) {
          showMethod = DockContentShowMethod.Deselect;
        }
        Boolean floating = content._restorePosition == DockPosition.Floating;
        DockPosition dockPosition = content._lastDockPosition ?? content.DefaultDockPosition;
        layout.ShowActions.Add(new ShowAsDockPositionAction(source, dockPosition, floating ? DockContentShowMethod.Hide : showMethod));
        if (floating) {
          layout.ShowActions.Add(new ShowAsFloatingAction(source, content.FloatingBounds, showMethod));
        }
      }
      return layout;
    }

    /// <summary>
    /// The callback turns each saved id into its content; an id it gives null for is skipped.
    /// Before the control has loaded, the steps wait in the contents' first and second show
    /// actions until it loads.
    /// </summary>
    public void Load(DockLayoutInfo layout, Func<Object, DockContent> callback) {
      List<DockContent> contents = new List<DockContent>();
      foreach (Object id in layout.Contents) {
        contents.Add(callback(id));
      }
      foreach (ShowAction showAction in layout.ShowActions) {
        DockContent content = contents[showAction.Source];
        if (content == null) {
          continue;
        }
        if (IsLoaded) {
          showAction.Run(content, this);
        }
        else {
          AddContent(content);
          if (content.FirstShowAction == null) {
            content.FirstShowAction = showAction;
          }
          else {
            content.SecondShowAction = showAction;
          }
        }
      }
    }

    internal void ShowContent(DockContent content, DockPosition dockPosition, DockContentShowMethod showMethod) {
      if (DockContentStateChanging != null) {
        DockContentStateChanging(this, new DockContentStateEventArgs(content, dockPosition, showMethod));
      }
      AddContent(content);
      DockTreePosition? treePosition = DockPositionHelper.GetDockTreePosition(dockPosition);
      if (showMethod == DockContentShowMethod.Hide || treePosition == null) {
        Hide(content);
        if (treePosition != null) {
          Remember(content, dockPosition);
        }
        UpdatePanes();
        return;
      }
      if (content._dockPosition != dockPosition) {
        Detach(content);
        content._dockPosition = dockPosition;
        Remember(content, dockPosition);
        if (treePosition == DockTreePosition.Floating) {
          Float(content, showMethod);
        }
        else if (DockPositionHelper.IsAutoHide(dockPosition)) {
          content._autoHideButton = new Button();
          content._autoHideButton.Tag = content;
          content._autoHideButton.Click += OnAutoHideButtonClick;
          _strips[(Int32)treePosition].Children.Add(content._autoHideButton);
        }
        else {
          content._tab = new DocumentTab(content, _panes[(Int32)treePosition]);
          if (treePosition == DockTreePosition.Document && DockManager.HideDocumentTabs) {
            content._tab.Visibility = Visibility.Collapsed;
          }
        }
        content.UpdateHeaders();
        UpdatePanes();
      }
      else if (content._floatingWindow != null) {
        SetBounds(content._floatingWindow, content._floatingBounds);
      }
      if (showMethod != DockContentShowMethod.Deselect && content._tab != null) {
        content._tab.IsSelected = true;
      }
      if (showMethod == DockContentShowMethod.Activate) {
        if (content._autoHideButton != null) {
          OpenAutoHide(content);
        }
        else if (content._floatingWindow != null) {
          content._floatingWindow.Activate();
        }
        SetActive(content);
      }
    }

    /// <summary>
    /// Told as a Select at the content's place, so a handler that fills a content when it is
    /// shown fills one that comes to the front by a click on its tab or its auto-hide button.
    /// </summary>
    internal void OnTabSelected(DockContent content) {
      if (DockContentStateChanging != null) {
        DockContentStateChanging(this, new DockContentStateEventArgs(content, content._dockPosition, DockContentShowMethod.Select));
      }
    }

    /// <summary>
    /// Hidden contents stay in DockContents; closed ones leave it.
    /// </summary>
    internal void CloseContent(DockContent content, Boolean hide) {
      if (DockContentStateChanging != null) {
        DockContentStateChanging(this, new DockContentStateEventArgs(content, DockPosition.Hidden, null));
      }
      Hide(content);
      if (!hide) {
        _dockContents.Remove(content);
        content._dockControl = null;
      }
      UpdatePanes();
    }

    internal void SetActive(DockContent content) {
      _activeItem = content;
      if (content._dockPosition == DockPosition.Document) {
        _activeDocument = content;
      }
    }

    private void AddContent(DockContent content) {
      if (content._dockControl != this) {
        _dockContents.Add(content);
        content._dockControl = this;
      }
    }

    private void Remember(DockContent content, DockPosition dockPosition) {
      content._restorePosition = dockPosition;
      if (dockPosition != DockPosition.Floating) {
        content._lastDockPosition = dockPosition;
      }
    }

    private void Hide(DockContent content) {
      Detach(content);
      content._dockPosition = DockPosition.Hidden;
      if (_activeItem == content) {
        _activeItem = null;
      }
      if (_activeDocument == content) {
        _activeDocument = null;
      }
    }

    /// <summary>
    /// Takes the content out of its tab, auto-hide button and floating window. The window is
    /// dropped from the content before it closes, so its Closing handler lets it go.
    /// </summary>
    private void Detach(DockContent content) {
      if (content._tab != null) {
        TabControl pane = content._tab.Pane;
        content._tab.Remove();
        content._tab = null;
        if (pane == _popupPane) {
          _popup.IsOpen = false;
        }
      }
      if (content._autoHideButton != null) {
        ((Panel)content._autoHideButton.Parent).Children.Remove(content._autoHideButton);
        content._autoHideButton = null;
      }
      Window window = content._floatingWindow;
      if (window != null) {
        content._floatingBounds = content.FloatingBounds;
        content._floatingWindow = null;
        window.Close();
      }
    }

    private void Float(DockContent content, DockContentShowMethod showMethod) {
      TabControl pane = new TabControl();
      content._tab = new DocumentTab(content, pane);
      Window window = new Window();
      window.Content = pane;
      window.Tag = content;
      window.Owner = Window.GetWindow(this);
      window.ShowInTaskbar = false;
      window.WindowStyle = WindowStyle.ToolWindow;
      window.ShowActivated = showMethod == DockContentShowMethod.Activate;
      SetBounds(window, content._floatingBounds);
      window.Closing += OnFloatingWindowClosing;
      window.Activated += OnFloatingWindowActivated;
      content._floatingWindow = window;
      window.Show();
    }

    /// <summary>
    /// Bounds that are not finite, as in a new content or Rect.Empty, leave the place to the window
    /// and give it a default size.
    /// </summary>
    private static void SetBounds(Window window, Rect bounds) {
      window.Left = Double.IsFinite(bounds.Left) ? bounds.Left : Double.NaN;
      window.Top = Double.IsFinite(bounds.Top) ? bounds.Top : Double.NaN;
      window.Width = Double.IsFinite(bounds.Width) && bounds.Width > 0 ? bounds.Width : 300;
      window.Height = Double.IsFinite(bounds.Height) && bounds.Height > 0 ? bounds.Height : 250;
    }

    /// <summary>
    /// The user's close goes through PerformClose, after the window's own closing has been called
    /// off, since a window cannot be closed from its Closing handler. When the host window closes,
    /// its owned floating windows close with it.
    /// </summary>
    private void OnFloatingWindowClosing(Object sender, CancelEventArgs e) {
      Window window = (Window)sender;
      DockContent content = (DockContent)window.Tag;
      if (content._floatingWindow == window && !_hostClosing) {
        e.Cancel = true;
        window.Dispatcher.BeginInvoke(new Func<Boolean>(content.PerformClose));
      }
    }

    private void OnFloatingWindowActivated(Object sender, EventArgs e) {
      SetActive((DockContent)((Window)sender).Tag);
    }

    private void OnAutoHideButtonClick(Object sender, RoutedEventArgs e) {
      DockContent content = (DockContent)((Button)sender).Tag;
      OpenAutoHide(content);
      SetActive(content);
    }

    /// <summary>
    /// Opens the popup beside the content's strip, as wide or high as the side's pane and as long
    /// as the control, with the animation AutoHide.Animation names.
    /// </summary>
    private void OpenAutoHide(DockContent content) {
      ClearPopup();
      Int32 side = (Int32)DockPositionHelper.GetDockTreePosition(content._dockPosition);
      content._tab = new DocumentTab(content, _popupPane);
      if (side % 2 == 0) {
        _popupPane.Width = _panes[side].Width;
        _popupPane.Height = ActualHeight;
      }
      else {
        _popupPane.Width = ActualWidth;
        _popupPane.Height = _panes[side].Height;
      }
      _popup.PlacementTarget = _strips[side];
      _popup.Placement = _popupPlacements[side];
      AutoHideAnimation animation = AutoHide.GetAnimation(this);
      _popup.PopupAnimation = animation == AutoHideAnimation.Fade ? PopupAnimation.Fade : animation == AutoHideAnimation.Slide ? PopupAnimation.Slide : PopupAnimation.None;
      _popup.IsOpen = true;
    }

    private void OnPopupClosed(Object sender, EventArgs e) {
      ClearPopup();
    }

    /// <summary>
    /// The popup holds at most the one content it shows; a closed popup holds none.
    /// </summary>
    private void ClearPopup() {
      if (_popupPane.Items.Count > 0) {
        DockContent shown = ((DocumentTab)_popupPane.Items[0]).DockContent;
        shown._tab.Remove();
        shown._tab = null;
      }
    }

    private void UpdatePanes() {
      for (Int32 i = 0; i < 4; i++) {
        Visibility visibility = _panes[i].Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        _panes[i].Visibility = visibility;
        _splitters[i].Visibility = visibility;
        _strips[i].Visibility = _strips[i].Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Only the document pane's own selection counts; selection changes of lists inside the
    /// documents bubble up to it as well.
    /// </summary>
    private void OnDocumentSelectionChanged(Object sender, SelectionChangedEventArgs e) {
      TabControl pane = (TabControl)sender;
      if (e.OriginalSource == pane) {
        DocumentTab tab = pane.SelectedItem as DocumentTab;
        _activeDocument = tab != null ? tab.DockContent : null;
      }
    }

    private void OnSplitterDragDelta(Object sender, DragDeltaEventArgs e) {
      Thumb splitter = (Thumb)sender;
      TabControl pane = (TabControl)splitter.Tag;
      switch (DockPanel.GetDock(splitter)) {
        case Dock.Left:
          pane.Width = Math.Max(MinPaneSize, pane.ActualWidth + e.HorizontalChange);
          break;
        case Dock.Right:
          pane.Width = Math.Max(MinPaneSize, pane.ActualWidth - e.HorizontalChange);
          break;
        case Dock.Top:
          pane.Height = Math.Max(MinPaneSize, pane.ActualHeight + e.VerticalChange);
          break;
        default:
          pane.Height = Math.Max(MinPaneSize, pane.ActualHeight - e.VerticalChange);
          break;
      }
    }

    private void OnLoaded(Object sender, RoutedEventArgs e) {
      Window host = Window.GetWindow(this);
      if (host != null) {
        host.Closing -= OnHostClosing;
        host.Closing += OnHostClosing;
      }
    }

    /// <summary>
    /// Attached after the host's own handlers, so it sees whether they called the close off.
    /// </summary>
    private void OnHostClosing(Object sender, CancelEventArgs e) {
      _hostClosing = !e.Cancel;
    }

    private const Double MinPaneSize = 20;

    private static readonly PlacementMode[] _popupPlacements = { PlacementMode.Right, PlacementMode.Bottom, PlacementMode.Left, PlacementMode.Top };

    private List<DockContent> _dockContents;
    private ReadOnlyCollection<DockContent> _readOnlyDockContents;
    private DockContent _activeItem;
    private DockContent _activeDocument;
    private StackPanel[] _strips;
    private TabControl[] _panes;
    private Thumb[] _splitters;
    private Popup _popup;
    private TabControl _popupPane;
    private Boolean _hostClosing;
  }
}
