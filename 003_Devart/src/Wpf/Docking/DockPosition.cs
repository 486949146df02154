namespace Devart.Wpf.Docking {
  /// <summary>
  /// Where a content is shown. The first five match DockTreePosition by value, and the four
  /// auto-hide values follow in the same side order; Hidden is a content that is shown nowhere.
  /// </summary>
  public enum DockPosition {
    Left,
    Top,
    Right,
    Bottom,
    Document,
    Floating,
    LeftAutoHide,
    TopAutoHide,
    RightAutoHide,
    BottomAutoHide,
    Hidden
  }
}
