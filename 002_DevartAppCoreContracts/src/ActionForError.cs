namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Specifies actions for special handling of the exceptions.
    /// </summary>
    public enum ActionForError
    {
        /// <summary>
        /// Not specified.
        /// </summary>
        Unknown,

        /// <summary>
        /// Ignore the exception.
        /// </summary>
        Ignore,

        /// <summary>
        /// Trace the exception.
        /// </summary>
        IgnoreAndTrace,

        /// <summary>
        /// Show the exception message to the user.
        /// </summary>
        ShowMessage = 4,

        /// <summary>
        /// Send the exception report to the developer.
        /// </summary>
        SendReport,
    }
}
