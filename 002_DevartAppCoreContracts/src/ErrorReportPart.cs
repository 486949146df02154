namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Specifies parts of error information.
    /// </summary>
    public enum ErrorReportPart
    {
        /// <summary>
        /// The error report title.
        /// </summary>
        Title = 0,

        /// <summary>
        /// The exception text.
        /// </summary>
        Exception = 1,

        /// <summary>
        /// The operation environment (database server version, client library version etc.).
        /// </summary>
        Environment = 3,

        /// <summary>
        /// The environment of operating system.
        /// </summary>
        System = 5,

        /// <summary>
        /// Other triflings.
        /// </summary>
        Misc = 10
    }
}
