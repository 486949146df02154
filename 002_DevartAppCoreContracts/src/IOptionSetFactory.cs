namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the factory of option sets creation.
    /// </summary>
    public interface IOptionSetFactory
    {
        /// <summary>
        /// Creates option set instance.
        /// </summary>
        /// <param name="optionSetID">The option set identifier.</param>
        /// <returns>The new option set instance.</returns>
        OptionSet CreateOptionSet(string optionSetID);
    }
}
