namespace Devart.Wpf.Docking {
  using System.Windows;

  /// <summary>
  /// Settings of the auto-hide popup, attached to a dock control.
  /// </summary>
  public static class AutoHide {
    public static readonly DependencyProperty AnimationProperty =
      DependencyProperty.RegisterAttached("Animation", typeof(AutoHideAnimation), typeof(AutoHide), new FrameworkPropertyMetadata(AutoHideAnimation.None));

    public static AutoHideAnimation GetAnimation(DependencyObject element) {
      return (AutoHideAnimation)element.GetValue(AnimationProperty);
    }

    public static void SetAnimation(DependencyObject element, AutoHideAnimation value) {
      element.SetValue(AnimationProperty, value);
    }
  }
}
