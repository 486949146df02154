namespace Devart.Wpf.Docking {
  using System;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// A window of the dock control: a tool window at a side, auto-hidden or floating, or a document
  /// in the middle. It keeps the template of a ContentControl unless a style gives another.
  /// </summary>
  public class DockContent : ContentControl {
    public DockContent() {
      Focusable = false;
      _showCloseButton = true;
      _allowedDockPositions = AllowedDockPositions.All;
      _dockPosition = DockPosition.Hidden;
      _floatingBounds = new Rect(Double.NaN, Double.NaN, Double.NaN, Double.NaN);
    }

    public String Title {
      get { return _title; }
      set {
        _title = value;
        UpdateHeaders();
      }
    }

    /// <summary>
    /// The text of the tab and of the auto-hide button; Title is shown when it is empty.
    /// </summary>
    public String TabText {
      get { return _tabText; }
      set {
        _tabText = value;
        UpdateHeaders();
      }
    }

    /// <summary>
    /// Shown on the tab when it is an ImageSource and DocumentTab.ShowsIcon is set.
    /// </summary>
    public Object Icon {
      get { return _icon; }
      set {
        _icon = value;
        UpdateHeaders();
      }
    }

    public Boolean IsModified {
      get { return _isModified; }
      set {
        _isModified = value;
        UpdateHeaders();
      }
    }

    /// <summary>
    /// The tooltip of the tab.
    /// </summary>
    public String Description {
      get { return _description; }
      set {
        _description = value;
        UpdateHeaders();
      }
    }

    public Boolean ShowCloseButton {
      get { return _showCloseButton; }
      set {
        _showCloseButton = value;
        UpdateHeaders();
      }
    }

    public AllowedDockPositions AllowedDockPositions {
      get { return _allowedDockPositions; }
      set { _allowedDockPositions = value; }
    }

    /// <summary>
    /// Where Show without a position puts a content that has never been shown.
    /// </summary>
    public DockPosition DefaultDockPosition {
      get { return _defaultDockPosition; }
      set { _defaultDockPosition = value; }
    }

    /// <summary>
    /// When set, PerformClose only hides the content, which stays in DockContents with its position
    /// and shows there again; otherwise it leaves the dock control and Closed is raised.
    /// </summary>
    public Boolean HideOnPerformClose {
      get { return _hideOnPerformClose; }
      set { _hideOnPerformClose = value; }
    }

    public ShowAction FirstShowAction {
      get { return _firstShowAction; }
      set { _firstShowAction = value; }
    }

    public ShowAction SecondShowAction {
      get { return _secondShowAction; }
      set { _secondShowAction = value; }
    }

    public event CancelEventHandler Closing;

    public event EventHandler Closed;

    public void Show(DockControl dockControl) {
      Show(dockControl, DockContentShowMethod.Activate);
    }

    /// <summary>
    /// Shows the content where it is, else where it was last shown, else at DefaultDockPosition.
    /// </summary>
    public void Show(DockControl dockControl, DockContentShowMethod showMethod) {
      DockPosition dockPosition = _dockPosition != DockPosition.Hidden ? _dockPosition : _restorePosition ?? _defaultDockPosition;
      if (dockPosition == DockPosition.Floating) {
        Show(dockControl, FloatingBounds, showMethod);
      }
      else {
        Show(dockControl, dockPosition, showMethod);
      }
    }

    public void Show(DockControl dockControl, DockPosition dockPosition, DockContentShowMethod showMethod) {
      dockControl.ShowContent(this, dockPosition, showMethod);
    }

    /// <summary>
    /// Shows the content in a floating window; a bound that is NaN is left to the window.
    /// </summary>
    public void Show(DockControl dockControl, Rect floatingWindowBounds, DockContentShowMethod showMethod) {
      _floatingBounds = floatingWindowBounds;
      dockControl.ShowContent(this, DockPosition.Floating, showMethod);
    }

    /// <summary>
    /// False when a Closing handler cancels; otherwise the content is hidden or closed as
    /// HideOnPerformClose says.
    /// </summary>
    public Boolean PerformClose() {
      CancelEventArgs e = new CancelEventArgs();
      if (Closing != null) {
        Closing(this, e);
      }
      if (e.Cancel) {
        return false;
      }
      if (_dockControl != null) {
        _dockControl.CloseContent(this, _hideOnPerformClose);
      }
      if (!_hideOnPerformClose && Closed != null) {
        Closed(this, EventArgs.Empty);
      }
      return true;
    }

    /// <summary>
    /// The id that a saved layout keeps for this content, handed back to the Load callback; null
    /// leaves the content out of the layout.
    /// </summary>
    protected internal virtual Object Save() {
      return null;
    }

    protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
      base.OnIsKeyboardFocusWithinChanged(e);
      if ((Boolean)e.NewValue) {
        Activate();
      }
    }

    internal void Activate() {
      if (_dockControl != null) {
        _dockControl.SetActive(this);
      }
    }

    internal String HeaderText {
      get { return String.IsNullOrEmpty(_tabText) ? _title : _tabText; }
    }

    /// <summary>
    /// The bounds of the floating window while there is one, else the last ones.
    /// </summary>
    internal Rect FloatingBounds {
      get {
        if (_floatingWindow != null) {
          return new Rect(_floatingWindow.Left, _floatingWindow.Top, _floatingWindow.ActualWidth, _floatingWindow.ActualHeight);
        }
        return _floatingBounds;
      }
    }

    internal void UpdateHeaders() {
      if (_tab != null) {
        _tab.UpdateHeader();
      }
      if (_floatingWindow != null) {
        _floatingWindow.Title = _title;
      }
      if (_autoHideButton != null) {
        _autoHideButton.Content = HeaderText;
      }
    }

    private String _title;
    private String _tabText;
    private Object _icon;
    private Boolean _isModified;
    private String _description;
    private Boolean _showCloseButton;
    private AllowedDockPositions _allowedDockPositions;
    private DockPosition _defaultDockPosition;
    private Boolean _hideOnPerformClose;
    private ShowAction _firstShowAction;
    private ShowAction _secondShowAction;

    // Kept by the dock control: where the content is, where it was last shown (restorePosition)
    // and last docked outside a floating window (lastDockPosition), and what shows it now.
    internal DockControl _dockControl;
    internal DockPosition _dockPosition;
    internal DockPosition? _restorePosition;
    internal DockPosition? _lastDockPosition;
    internal Rect _floatingBounds;
    internal DocumentTab _tab;
    internal Window _floatingWindow;
    internal Button _autoHideButton;
  }
}
