using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Devart.Wpf.Controls
{
    /// <summary>
    /// An image that asks its provider for the variant that fits the size it is shown at: the scale
    /// is Width in device pixels over the unscaled width, for example 2 for Width 16, unscaled width
    /// 16 and 200% display scaling. The image is fetched at the next measure after a change.
    /// </summary>
    public class ScaleableImage : Image
    {
        private IScaleableImageProvider provider;
        private string imageID;
        private Size unscaledSize = Size.Empty;
        private bool sourceValid;

        public IScaleableImageProvider Provider
        {
            get { return provider; }
            set
            {
                provider = value;
                InvalidateSource();
            }
        }

        public string ImageID
        {
            get { return imageID; }
            set
            {
                imageID = value;
                InvalidateSource();
            }
        }

        /// <summary>
        /// Size.Empty asks the provider for it.
        /// </summary>
        public Size UnscaledSize
        {
            get { return unscaledSize; }
            set
            {
                unscaledSize = value;
                InvalidateSource();
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (!sourceValid)
            {
                sourceValid = true;
                Source = LoadSource();
            }
            return base.MeasureOverride(constraint);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == WidthProperty)
            {
                InvalidateSource();
            }
        }

        protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
        {
            base.OnDpiChanged(oldDpi, newDpi);
            InvalidateSource();
        }

        private void InvalidateSource()
        {
            sourceValid = false;
            InvalidateMeasure();
        }

        private ImageSource LoadSource()
        {
            if (provider == null || string.IsNullOrEmpty(imageID))
            {
                return null;
            }
            Size unscaled = unscaledSize.IsEmpty ? provider.GetUnscaledSize(imageID) : unscaledSize;
            double scale = 1.0;
            if (!unscaled.IsEmpty && unscaled.Width > 0 && !Double.IsNaN(Width))
            {
                scale = Width / unscaled.Width * VisualTreeHelper.GetDpi(this).DpiScaleX;
            }
            double nearest = provider.GetNearest(imageID, scale);
            if (nearest > 0)
            {
                scale = nearest;
            }
            return provider.GetImageSource(imageID, ref scale);
        }
    }
}
