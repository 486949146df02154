namespace Devart.Wpf.Docking {
  using System;

  internal static class DockPositionHelper {
    /// <summary>
    /// Null for Hidden, which has no place in the control.
    /// </summary>
    internal static DockTreePosition? GetDockTreePosition(DockPosition dockPosition) {
      if (dockPosition == DockPosition.Hidden) {
        return null;
      }
      if (IsAutoHide(dockPosition)) {
        return (DockTreePosition)(dockPosition - DockPosition.LeftAutoHide);
      }
      return (DockTreePosition)dockPosition;
    }

    internal static Boolean IsAutoHide(DockPosition dockPosition) {
      return dockPosition >= DockPosition.LeftAutoHide && dockPosition <= DockPosition.BottomAutoHide;
    }

    internal static Boolean IsVisible(DockPosition dockPosition) {
      return dockPosition != DockPosition.Hidden;
    }

    /// <summary>
    /// The auto-hide position of a side; the sides are the first four tree positions.
    /// </summary>
    internal static DockPosition GetAutoHidePosition(DockTreePosition side) {
      return DockPosition.LeftAutoHide + (Int32)side;
    }
  }
}
