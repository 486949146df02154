using System;

namespace Devart.Shell.Common.HttpHandler
{
  /// <summary>
  /// Generates urls to update resources.
  /// </summary>
  public static class ProductUpdateUrlGenerator
  {
    /// <summary>
    /// Gets the url of Devart site where products are located.
    /// </summary>
    private const string DevartSite = "updates.example";

    /// <summary>
    /// Gets the url format of updatehandler for files.
    /// </summary>
    private const string FileUpdateHandlerUrl = "http://{0}/FileUpdateHandler.axd";

    /// <summary>
    /// Gets the url format of product properties.
    /// </summary>
    private const string ProductProperties = "?op={0}&product={1}&beta={2}";

    /// <summary>
    /// Generates url to obtain the latest version of the product.
    /// </summary>
    /// <param name="productCode">The product code with no version.</param>
    /// <returns>The url of product version resource.</returns>
    public static Uri GetLatestVersion(string productCode, BuildType buildType)
    {
      // Operation 5 is the latest-version query; the beta flag is "1" only for BuildType.Beta.
      string baseFormat = string.Format(FileUpdateHandlerUrl, DevartSite);
      string uri = string.Format(baseFormat + ProductProperties, 5, productCode, buildType == BuildType.Beta ? "1" : "0");
      return new Uri(uri);
    }

    /// <summary>
    /// Always returns null here, so callers always fall through to the web request.
    /// </summary>
    public static string GetProductVersionFromSettings()
    {
      return null;
    }
  }
}
