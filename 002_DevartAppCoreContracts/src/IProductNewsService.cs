namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// The announcement news reader service.
    /// </summary>
    [ServiceId("ProductNews")]
    public interface IProductNewsService
    {
        /// <summary>
        /// Begins the check.
        /// </summary>
        /// <param name="productInfo">The product info.</param>
        void BeginCheck(IProductInfo productInfo);
    }
}
