/*
 * Decides whether a scroll button is shown from offset, extent and viewport values, in that order,
 * and a parameter naming the button, compared case-insensitively.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Devart.Wpf.Controls
{
    public class ScrollButtonVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double offset = (double)values[0];
            double extent = (double)values[1];
            double viewport = (double)values[2];
            string text = ((string)parameter).ToUpperInvariant();
            if (text == "FIRST")
            {
                // The first button appears only once the content has been scrolled away from its
                // start.
                if (offset > 0.0)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            // Any parameter other than FIRST or LAST throws.
            if (text != "LAST")
            {
                throw new ArgumentOutOfRangeException("parameter");
            }
            // Offset 10, viewport 100 and extent 150 give 110 < 150, so content remains past the
            // viewport and the button is visible.
            if (offset + viewport < extent)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The conversion is one-way.
            throw new NotSupportedException();
        }
    }
}
