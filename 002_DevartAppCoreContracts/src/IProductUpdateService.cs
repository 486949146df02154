using Devart.Parallel;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents an update service of the product.
    /// </summary>
    [ServiceId("CheckUpdates")]
    public interface IProductUpdateService
    {
        /// <summary>
        /// Starts the checking of the product update. This method does not block the calling thread.
        /// </summary>
        /// <param name="productInfo">The product information.</param>
        IAsyncTask BeginCheck(IProductInfo productInfo);

        /// <summary>
        /// Displays results of checking for updates.
        /// </summary>
        /// <param name="productUpdateTask">
        /// Product update check task (returned by <see cref="BeginCheck"/>).
        /// </param>
        void ShowStatus(IAsyncTask productUpdateTask);
    }
}
