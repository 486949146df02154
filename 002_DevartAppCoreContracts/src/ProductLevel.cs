namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Describes a product state.
    /// </summary>
    public enum ProductLevel
    {
        /// <summary>
        /// Alpha-version.
        /// </summary>
        Alpha, 

        /// <summary>
        /// CTP-version.
        /// </summary>
        CTP, 

        /// <summary>
        /// Beta-version.
        /// </summary>
        Beta, 

        /// <summary>
        /// RC-version.
        /// </summary>
        RC, 

        /// <summary>
        /// RTM-version.
        /// </summary>
        RTM, 

        /// <summary>
        /// Version SP1.
        /// </summary>
        SP1, 

        /// <summary>
        /// Version SP2.
        /// </summary>
        SP2, 

        /// <summary>
        /// Version SP3.
        /// </summary>
        SP3
    }
}
