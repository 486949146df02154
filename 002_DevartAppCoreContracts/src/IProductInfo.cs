using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Describes the program information.
    /// </summary>
    public interface IProductInfo
    {
        /// <summary>
        /// Gets the company.
        /// </summary>
        /// <value>The company.</value>
        string Company { get; }

        /// <summary>
        /// Gets the product code name.
        /// </summary>
        /// <value>The product name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the product full title.
        /// </summary>
        /// <value>The product title.</value>
        string Title { get; }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <value>The product version.</value>
        Version Version { get; }

        /// <summary>
        /// Gets the product level.
        /// </summary>
        /// <value>The product level.</value>
        ProductLevel Level { get; }

        /// <summary>
        /// Gets the product copyright notice.
        /// </summary>
        /// <value>The product copyright notice.</value>
        string Copyright { get; }

        /// <summary>
        /// Contains a URL for updates news as a string.
        /// </summary>
        string NewsFeedURL { get; }

        /// <summary>
        /// Contains a product code.
        /// </summary>
        string ProductCode { get; }

        /// <summary>
        /// Gets the web product page.
        /// </summary>
        string WebProductPage { get; }

        /// <summary>
        /// Gets the download product page.
        /// </summary>
        string DownloadProductPage { get; }
    }
}
