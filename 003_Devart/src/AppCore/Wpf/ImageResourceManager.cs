/*
 * Loads bitmap images from resource sets through the base resource manager, and for a requested
 * display scale picks the closest scaled version of an image. Scaled versions are found by name:
 * within a set, a resource named like another resource plus trailing digits is that image at that
 * percentage. These lists are built once per set on first use, sorted by percentage and cached.
 * The scale-aware GetImage then probes them, first at or above the requested scale and then below
 * it.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Media.Imaging;
using Devart.AppCore.Contracts;
using Devart.AppCore.Services;
using Devart.Foundation;

namespace Devart.AppCore.Wpf {
  sealed class ImageResourceManager : ResourceManagerBase<BitmapImage>, IImageResourceManager {
    /// <summary>
    /// Maps set ID to base image name to that image's versions, sorted ascending by percentage. The
    /// unsuffixed image itself is recorded at 100.
    /// </summary>
    private Dictionary<string, Dictionary<string, List<ImageScaleInfo>>> scaleInfoTable = new Dictionary<string, Dictionary<string, List<ImageScaleInfo>>>();

    internal ImageResourceManager(ITracer tracer) : base(tracer, "WPF Image Resource Manager", "ImageSet", "/Resources/Images") {
    }

    public object GetImage(string setID, string name) {
      return this.GetResourceObject(setID, name, true);
    }

    public object TryGetImage(string setID, string name) {
      return this.GetResourceObject(setID, name, false);
    }

    public object GetImage(string resourcePath) {
      return this.GetResourceObjectByPath(resourcePath);
    }

    /// <summary>
    /// scale is in and out. On success it is overwritten with the scale of the image actually
    /// returned. For example, a request for 1.5 with only 100 and 200 present returns the 200
    /// version and sets scale to 2.0.
    /// </summary>
    public object GetImage(string resourcePath, ref double scale) {
      if (scale == 1) {
        return this.GetImage(resourcePath);
      }
      string setID, name;
      if (!SplitResourcePath(resourcePath, out setID, out name)) {
        return null;
      }

      List<ImageScaleInfo> scales = this.GetImageScales(setID, name);
      if (scales == null) {
        return null;
      }
      
      // Percent form used in resource names; any fraction of a percent is truncated, e.g. 1.25
      // becomes 125.
      int currentScale = (int)(scale * 100);
      int ceil=0;
      // Stops at the first version whose percentage reaches the request. If none does, ceil ends
      // on the last index, so the largest version is tried first.
      for (int i = 0;i < scales.Count; i++) {
        ceil = i;
        if (scales[i].Scale >= currentScale)
          break;
      }
      // get the first value above or equal to current scale
      for (int i = ceil; i < scales.Count; i++) {
        // A null result means this version could not be obtained, so the next larger one is tried.
        object image = this.TryGetImage(setID, scales[i].ResourceName);
        if (image != null) {
          scale = scales[i].Scale * 0.01;
          return image;
        }
      }
      // get the first value below current scale
      for (int i = ceil - 1; i >= 0; i--) {
        object image = this.TryGetImage(setID, scales[i].ResourceName);
        if (image != null) {
          scale = scales[i].Scale * 0.01;
          return image;
        }
      }

      return null;
    }

    /// <summary>
    /// A null stream means the resource is absent. Freezing makes the bitmap immutable, so it can
    /// be used from threads other than the one that created it.
    /// </summary>
    protected override BitmapImage OnGetResourceObject(ResourceManager resourceManager, string name, CultureInfo cultureInfo) {
      System.IO.Stream stream = resourceManager.GetStream(name, cultureInfo);
      if (stream == null) {
        return null;
      }
      BitmapImage bitmapImage = new BitmapImage();
      bitmapImage.BeginInit();
      bitmapImage.StreamSource = stream;
      bitmapImage.EndInit();
      if (bitmapImage.CanFreeze) {
        bitmapImage.Freeze();
      }
      return bitmapImage;
    }

    /// <summary>
    /// Once a set is in the table, a name it lacks returns null without rescanning. Otherwise the
    /// whole set is scanned on this first request.
    /// </summary>
    private List<ImageScaleInfo> GetImageScales(string setID, string name) {
      Dictionary<string, List<ImageScaleInfo>> setScaleInfo;
      List<ImageScaleInfo> scaleInfo;
      if (this.scaleInfoTable.TryGetValue(setID, out setScaleInfo)) {
        setScaleInfo.TryGetValue(name, out scaleInfo);
        return scaleInfo;
      }

      ResourceManager resourceManager = this.LoadResourceManager(setID, false);
      if (resourceManager == null) {
        return null;
      }
      // Both flags are true, so parent cultures are searched when the current culture has no
      // resources of its own.
      ResourceSet resourceSet = resourceManager.GetResourceSet(this.GetCurrentCulture(), true, true);
      if (resourceSet == null) {
        return null;
      }
      List<string> resourceNames = new List<string>();
      System.Collections.IDictionaryEnumerator enumerator = resourceSet.GetEnumerator();
      while (enumerator.MoveNext()) {
        resourceNames.Add((string)enumerator.Key);
      }
      // Sorting places a base name ahead of the longer names that extend it, e.g. open, open150,
      // open200. The single pass below relies on this grouping.
      resourceNames.Sort();

      setScaleInfo = new Dictionary<string, List<ImageScaleInfo>>();
      // Registered before the scan, so later calls for this set hit the cache even when the set
      // yields no images.
      this.scaleInfoTable.Add(setID, setScaleInfo);

      string currentName = null;
      List<ImageScaleInfo> currentInfo = null;
      for (int i = 0; i < resourceNames.Count; i++) {
        string resourceName = resourceNames[i];
        // A name not ending in a digit, or the very first name, starts a new group at 100%. A
        // digit-ending name joins the current group only if it extends the current base name and
        // the rest parses as an integer. With base open, open150 becomes 150, while save2 is
        // ignored.
        if (currentName == null || !char.IsDigit(resourceName, resourceName.Length - 1)) {
          currentName = resourceName;
          currentInfo = new List<ImageScaleInfo>();
          currentInfo.Add(new ImageScaleInfo { Scale = 100, ResourceName = resourceName });
          setScaleInfo.Add(currentName, currentInfo);
        } else if (resourceName.StartsWith(currentName, StringComparison.Ordinal)) {
          string scaleString = resourceName.Substring(currentName.Length);
          int scaleValue;
          if (int.TryParse(scaleString, out scaleValue)) {
            currentInfo.Add(new ImageScaleInfo { Scale = scaleValue, ResourceName = resourceName });
          }
        }
      }

      foreach (List<ImageScaleInfo> values in setScaleInfo.Values) {
        // Ascending order, which the probing loops in GetImage depend on.
        values.Sort(delegate(ImageScaleInfo x, ImageScaleInfo y) {
          return x.Scale > y.Scale ? 1 : x.Scale < y.Scale ? -1 : 0;
        });
      }

      setScaleInfo.TryGetValue(name, out scaleInfo);
      return scaleInfo;
    }

    /// <summary>
    /// One version of an image: its percentage and the resource name to load.
    /// </summary>
    private struct ImageScaleInfo {
      public int Scale;
      public string ResourceName;
    }
  }
}
