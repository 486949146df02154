namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a provider of error information.
    /// </summary>
    public interface IErrorInfoProvider
    {
        /// <summary>
        /// Gets the the actions prescribed for the error handling.
        /// </summary>
        /// <value>The the actions prescribed for the error handling.</value>
        ActionForError GetAction(System.Exception error, object catcher);

        /// <summary>
        /// Gets the error message (usual text user read in common "Error" messagebox).
        /// </summary>
        /// <value>The error message.</value>
        string GetMessage(System.Exception error, object catcher);

        /// <summary>
        /// Gets the product information.
        /// </summary>
        /// <value>The product information.</value>
        IProductInfo GetProductInfo(System.Exception error, object catcher);

        /// <summary>
        /// Builds the error report part.
        /// </summary>
        /// <param name="part">The error report part.</param>
        /// <param name="error">The error object.</param>
        /// <param name="catcher">The object of the exception catching.</param>
        /// <param name="productInfo">The operation product information.</param>
        /// <returns>The error information part (or NULL if this module is not serving this portion of information).</returns>
        string BuildReportPart(ErrorReportPart part, System.Exception error, object catcher, IProductInfo productInfo);
    }
}
