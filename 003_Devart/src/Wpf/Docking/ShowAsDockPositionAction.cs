/*
 * Show action that places a dock content at a fixed DockPosition. Both its tree position and its
 * auto-hide flag are derived from that position through DockPositionHelper, and the dockControl
 * argument is ignored.
 */
namespace Devart.Wpf.Docking {
  using System;
  using System.ComponentModel;

  public sealed class ShowAsDockPositionAction : ShowAction {
    public ShowAsDockPositionAction() {
    }

    internal ShowAsDockPositionAction(Int32 source, DockPosition dockPosition, DockContentShowMethod showMethod)
      : base(source, showMethod) {
      _dockPosition = dockPosition;
    }

    [DefaultValue(default(DockPosition))]
    public DockPosition DockPosition {
      get { return _dockPosition; }
      set { _dockPosition = value; }
    }

    internal override DockTreePosition? GetDockTreePosition(DockControl dockControl) {
      return DockPositionHelper.GetDockTreePosition(_dockPosition);
    }

    internal override Boolean GetIsAutoHide(DockControl dockControl) {
      return DockPositionHelper.IsAutoHide(_dockPosition);
    }

    internal sealed override void Run(DockContent dockContent, DockControl dockControl) {
      // Passes the stored position and the base ShowMethod straight to DockContent.Show.
      dockContent.Show(dockControl, DockPosition, ShowMethod);
    }

    private DockPosition _dockPosition;
  }
}
