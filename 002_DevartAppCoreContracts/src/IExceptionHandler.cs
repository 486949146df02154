using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a handler for bugs in the service code.
    /// </summary>
    public interface IExceptionHandler
    {
        /// <summary>
        /// Shows the message about the exceptional situation.
        /// </summary>
        /// <param name="message">The error message (usual text user read in common "Error" messagebox).</param>
        /// <param name="error">What exception catched.</param>
        /// <param name="catcher">The object catch exception.</param>
        void ShowMessage(string message, System.Exception error, object catcher);

        /// <summary>
        /// Sends the error information to the developer.
        /// </summary>
        /// <param name="errorReportText">The error report content for the developer.</param>
        /// <param name="error">What exception catched.</param>
        /// <param name="catcher">The object catch exception.</param>
        /// <param name="productInfo">The product information (response must be contacted separately).</param>
        /// <param name="providers">The additional information providers.</param>
        void SendReport(string errorReportText, System.Exception error, object catcher, 
                    IProductInfo productInfo, IList<IErrorInfoProvider> providers);
    }
}
