namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Specifies a reason of a plug-in load failure.
    /// </summary>
    public enum PluginLoadFailReason
    {
        /// <summary>
        /// An error occurred.
        /// </summary>
        Other, 

        /// <summary>
        /// An incorrect plug-in identifier.
        /// </summary>
        InvalidID,

        /// <summary>
        /// A disable plug-in.
        /// </summary>
        Disabled, 

        /// <summary>
        /// A canceled operation.
        /// </summary>
        Canceled, 

        /// <summary>
        /// An invalid assembly.
        /// </summary>
        AssemblyLoadFail, 

        /// <summary>
        /// A type of a plug-in is not found.
        /// </summary>
        TypeNotFound, 

        /// <summary>
        /// A plug-in is not activated.
        /// </summary>
        NotActivated, 

        /// <summary>
        /// A plug-in interface is not supported.
        /// </summary>
        NoInterface, 

        /// <summary>
        /// Fail of the plug-in environment.
        /// </summary>
        SetSiteFailed
    }
}
