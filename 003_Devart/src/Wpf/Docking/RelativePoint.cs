/*
 * Immutable value pairing a Visual with a Point, both fixed at construction and exposed only
 * through read-only properties.
 */
namespace Devart.Wpf.Docking {
  using System.Windows;
  using System.Windows.Media;

  internal struct RelativePoint {
    public RelativePoint(Visual visual, Point point) {
      _visual = visual;
      _point = point;
    }

    public Visual Visual {
      get { return _visual; }
    }

    public Point Point {
      get { return _point; }
    }

    private Visual _visual;
    private Point _point;
  }
}
