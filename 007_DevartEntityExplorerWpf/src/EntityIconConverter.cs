using System;
using System.Globalization;
using System.Windows.Data;
using Devart.AppCore.Contracts;

namespace Devart.EntityExplorer.Wpf
{
  /// <summary>
  /// Turns a node's Icon, an image resource path such as "Set.Name", into the image that the
  /// program's image manager holds under it. No manager, no path or no such image gives no image.
  /// </summary>
  public sealed class EntityIconConverter : IValueConverter
  {
    /// <summary>
    /// Set by EntityExplorerContent from its service provider.
    /// </summary>
    internal static IImageResourceManager Images;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string path = value as string;
      if (Images == null || String.IsNullOrEmpty(path))
        return null;

      return Images.GetImage(path);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
