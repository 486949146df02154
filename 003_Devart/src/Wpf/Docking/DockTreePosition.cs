namespace Devart.Wpf.Docking {
  /// <summary>
  /// The place in the dock control that holds a content: the four sides, in the order of
  /// System.Windows.Controls.Dock, then the documents and the floating windows.
  /// </summary>
  public enum DockTreePosition {
    Left,
    Top,
    Right,
    Bottom,
    Document,
    Floating
  }
}
