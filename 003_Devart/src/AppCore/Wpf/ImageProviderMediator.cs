using System;

using Devart.AppCore.Contracts;
using Devart.Wpf.Controls;
using Devart.Foundation;
using Devart.AppCore.Wpf;

namespace Devart.AppCore.Wpf {
    /// <summary>
    /// Provides images to Wpf images.
    /// </summary>
    public sealed class ImageProviderMediator : IScaleableImageProvider {

        /// <summary>
        /// Created eagerly when the type is first used. Images can be served only after
        /// SetImageService has supplied a manager.
        /// </summary>
        private static ImageProviderMediator singleton = new ImageProviderMediator();

        private IImageResourceManager images;

        private ImageProviderMediator() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ImageProviderMediator Instance {
            get { return singleton; }
        }

        #region IScaleableImageProvider Members

        /// <summary>
        /// Gets the nearest scale to the specified scale.
        /// </summary>
        /// <param name="imageID">The image ID.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>
        /// The nearest scale to the specified scale, or 0 if no scalable image images are provided.
        /// </returns>
        public double GetNearest(string imageID, double scale) {
            return 0;
        }

        /// <summary>
        /// Gets the size of the unscaled.
        /// </summary>
        /// <param name="imageID">The image ID.</param>
        /// <returns>
        /// The size of the unscaled image.
        /// </returns>
        public System.Windows.Size GetUnscaledSize(string imageID) {
            return System.Windows.Size.Empty;
        }

        /// <summary>
        /// Gets the image source for the specified image ID and scale factor.
        /// </summary>
        /// <param name="imageID">The image ID.</param>
        /// <param name="scale">Scale.</param>
        /// <returns>
        /// The image or null, if not found.
        /// </returns>
        public System.Windows.Media.ImageSource GetImageSource(string imageID, ref double scale) {
            if (images == null) {
                throw new InvalidOperationException("The image manager is not defined.");
            }
            return (System.Windows.Media.ImageSource)images.GetImage(imageID, ref scale);
        }
        #endregion

        /// <summary>
        /// Passing null makes later GetImageSource calls throw InvalidOperationException.
        /// </summary>
        internal void SetImageService(IImageResourceManager images) {
            this.images = images;
        }        
    }    
}
