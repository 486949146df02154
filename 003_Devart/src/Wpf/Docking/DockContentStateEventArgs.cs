namespace Devart.Wpf.Docking {
  using System;

  /// <summary>
  /// Raised before a content moves: NewDockPosition is where it goes, Hidden when it is closed or
  /// hidden by PerformClose, and then ShowMethod is null. Raised too, as a Select where the content
  /// is, when its tab comes to the front.
  /// </summary>
  public sealed class DockContentStateEventArgs : EventArgs {
    internal DockContentStateEventArgs(DockContent dockContent, DockPosition newDockPosition, DockContentShowMethod? showMethod) {
      _dockContent = dockContent;
      _newDockPosition = newDockPosition;
      _showMethod = showMethod;
    }

    public DockContent DockContent {
      get { return _dockContent; }
    }

    public DockPosition NewDockPosition {
      get { return _newDockPosition; }
    }

    public DockContentShowMethod? ShowMethod {
      get { return _showMethod; }
    }

    private DockContent _dockContent;
    private DockPosition _newDockPosition;
    private DockContentShowMethod? _showMethod;
  }
}
