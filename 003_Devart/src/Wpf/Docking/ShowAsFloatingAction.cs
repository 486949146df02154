/*
 * Show action that opens a dock content as floating, holding its bounds as four separately
 * settable lengths. Its tree position is always Floating and it never auto-hides.
 */
namespace Devart.Wpf.Docking {
  using System;
  using System.Windows;
  using System.ComponentModel;

  public sealed class ShowAsFloatingAction : ShowAction {
    /// <summary>
    /// NaN is every bound's declared default, matching the DefaultValue attributes, which lets
    /// serializers skip unset bounds.
    /// </summary>
    public ShowAsFloatingAction() {
      _left = Double.NaN;
      _top = Double.NaN;
      _width = Double.NaN;
      _height = Double.NaN;
    }

    internal ShowAsFloatingAction(Int32 source, Rect floatingWindowBounds, DockContentShowMethod showMethod)
      : base(source, showMethod) {
      _left = Double.NaN;
      _top = Double.NaN;
      _width = Double.NaN;
      _height = Double.NaN;
      // Each bound is copied from the Rect. Rect.Empty gives positive infinity for Left and Top
      // and negative infinity for Width and Height.
      _left = floatingWindowBounds.Left;
      _top = floatingWindowBounds.Top;
      _width = floatingWindowBounds.Width;
      _height = floatingWindowBounds.Height;
    }

    /// <summary>
    /// LengthConverter lets XAML give these with units such as px, in, cm or pt, converted to
    /// device-independent pixels, or as Auto, which becomes NaN.
    /// </summary>
    [TypeConverter(typeof(LengthConverter)), DefaultValue(Double.NaN)]
    public Double Height {
      get { return _height; }
      set { _height = value; }
    }

    [DefaultValue(Double.NaN), TypeConverter(typeof(LengthConverter))]
    public Double Left {
      get { return _left; }
      set { _left = value; }
    }

    [DefaultValue(Double.NaN), TypeConverter(typeof(LengthConverter))]
    public Double Top {
      get { return _top; }
      set { _top = value; }
    }

    [DefaultValue(Double.NaN), TypeConverter(typeof(LengthConverter))]
    public Double Width {
      get { return _width; }
      set { _width = value; }
    }

    internal override DockTreePosition? GetDockTreePosition(DockControl dockControl) {
      return DockTreePosition.Floating;
    }

    internal override Boolean GetIsAutoHide(DockControl dockControl) {
      return false;
    }

    internal sealed override void Run(DockContent dockContent, DockControl dockControl) {
      // The four values are rebuilt into a Rect, whose constructor throws ArgumentException for a
      // negative width or height, while NaN passes through.
      dockContent.Show(dockControl, new Rect(Left, Top, Width, Height), ShowMethod);
    }

    private Double _height;
    private Double _left;
    private Double _top;
    private Double _width;
  }
}
