using System.Windows;
using System.Windows.Media;

namespace Devart.Wpf.Controls
{
    /// <summary>
    /// Serves images by id at a scale, where 1 is the unscaled size.
    /// </summary>
    public interface IScaleableImageProvider
    {
        /// <summary>
        /// The available scale nearest to scale, or 0 when the provider does not tell.
        /// </summary>
        double GetNearest(string imageID, double scale);

        /// <summary>
        /// Size.Empty when the provider does not tell.
        /// </summary>
        Size GetUnscaledSize(string imageID);

        /// <summary>
        /// The image nearest to scale, or null; scale is set to the scale of the image returned.
        /// </summary>
        ImageSource GetImageSource(string imageID, ref double scale);
    }
}
