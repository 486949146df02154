namespace Devart.Wpf.Docking {
  /// <summary>
  /// How the popup of an auto-hidden content opens.
  /// </summary>
  public enum AutoHideAnimation {
    None,
    Slide,
    Fade
  }
}
