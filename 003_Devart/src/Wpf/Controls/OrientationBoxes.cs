/*
 * Keeps one boxed object per Orientation value so callers reuse them instead of boxing again.
 */
using System.Windows.Controls;

namespace Devart.Wpf.Controls
{
    internal static class OrientationBoxes
    {
        internal static object HorizontalBox = Orientation.Horizontal;
        internal static object VerticalBox = Orientation.Vertical;

        internal static object Box(Orientation orientation)
        {
            // Any value other than Vertical maps to the horizontal box.
            if (orientation != Orientation.Vertical)
            {
                return HorizontalBox;
            }
            return VerticalBox;
        }
    }
}
