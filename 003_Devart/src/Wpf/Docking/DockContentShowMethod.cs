namespace Devart.Wpf.Docking {
  /// <summary>
  /// Activate selects the content and makes it the active item; Select brings its tab to the front;
  /// Deselect only places it; Hide records the position but leaves the content hidden.
  /// </summary>
  public enum DockContentShowMethod {
    Activate,
    Select,
    Deselect,
    Hide
  }
}
