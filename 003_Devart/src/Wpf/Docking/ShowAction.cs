namespace Devart.Wpf.Docking {
  using System;
  using System.ComponentModel;

  /// <summary>
  /// One step that shows a content. Source is the index of that content: in the dock control's
  /// DockContents when the show action collection runs it, in DockLayoutInfo.Contents when a layout
  /// is loaded.
  /// </summary>
  public abstract class ShowAction {
    protected ShowAction() {
    }

    internal ShowAction(Int32 source, DockContentShowMethod showMethod) {
      _source = source;
      _showMethod = showMethod;
    }

    public Int32 Source {
      get { return _source; }
      set { _source = value; }
    }

    [DefaultValue(default(DockContentShowMethod))]
    public DockContentShowMethod ShowMethod {
      get { return _showMethod; }
      set { _showMethod = value; }
    }

    internal abstract DockTreePosition? GetDockTreePosition(DockControl dockControl);

    internal abstract Boolean GetIsAutoHide(DockControl dockControl);

    internal abstract void Run(DockContent dockContent, DockControl dockControl);

    internal void Run(DockControl dockControl) {
      Run(dockControl.DockContents[_source], dockControl);
    }

    private Int32 _source;
    private DockContentShowMethod _showMethod;
  }
}
