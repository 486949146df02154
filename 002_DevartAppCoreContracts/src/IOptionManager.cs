namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents an object that manages program options.
    /// </summary>
    public interface IOptionManager
    {
        /// <summary>
        /// Gets the value of the specified option (if it exists; otherwise, tries to get the
        /// default value of this option).
        /// </summary>
        /// <typeparam name="T">The option value type.</typeparam>
        /// <param name="setID">The option set ID.</param>
        /// <param name="optionID">The option ID.</param>
        /// <returns>An option value.</returns>
        T GetValue<T>(string setID, string optionID);

        /// <summary>
        /// Tries to gets a value of the specified option (if it exists;
        /// otherwise, tries to get the default value of this option).
        /// </summary>
        /// <typeparam name="T">The option value type.</typeparam>
        /// <param name="setID">The option set ID.</param>
        /// <param name="optionID">The option ID.</param>
        /// <param name="value">When this method returns, this argument
        /// contains the value of the <paramref name="optionID"/> option, if it exists; otherwise,
        /// this parameter contains the default value for this type.</param>
        /// <returns>True if an option value was found; otherwise, false.</returns>
        bool TryGetValue<T>(string setID, string optionID, out T value);

        /// <summary>
        /// Sets the value of the specified option.
        /// </summary>
        /// <param name="setID">The option set ID.</param>
        /// <param name="optionID">The option ID.</param>
        /// <param name="value">The option value.</param>
        void SetValue(string setID, string optionID, object value);

        /// <summary>
        /// Gets the default value of the specified option.
        /// </summary>
        /// <param name="setID">The option set ID.</param>
        /// <param name="optionID">The option ID.</param>
        /// <returns>The default value of the specified option.</returns>
        T GetDefaultValue<T>(string setID, string optionID);

        /// <summary>
        /// Tries to gets a default value of the specified option.
        /// </summary>
        /// <typeparam name="T">The option value type.</typeparam>
        /// <param name="setID">The option set ID.</param>
        /// <param name="optionID">The option ID.</param>
        /// <param name="defaultValue">When this method returns, this argument
        /// contains the default value of the <paramref name="optionID"/> option; otherwise,
        /// this parameter contains the default value for this type.</param>
        /// <returns>True if an option default value was found; otherwise, false.</returns>
        bool TryGetDefaultValue<T>(string setID, string optionID, out T defaultValue);

        /// <summary>
        /// Gets the specified option set from the option manager.
        /// </summary>
        /// <param name="optionSetID">The option set ID.</param>
        /// <param name="makeCopy">if set to <c>true</c> returns a copy of the option set.</param>
        /// <returns>The specified option set from the option manager.</returns>
        OptionSet GetOptionSet(string optionSetID, bool makeCopy);

        /// <summary>
        /// Applies updates from the specified option set to their siblings in the
        /// option manager.
        /// </summary>
        /// <param name="optionSetID">The option set ID.</param>
        /// <param name="newValues">The option set with updated values.</param>
        void SetValues(string optionSetID, OptionSet newValues);

        /// <summary>
        /// Saves the specified option set.
        /// </summary>
        /// <param name="optionSetID">The option set ID.</param>
        void SaveOptions(string optionSetID);

        /// <summary>
        /// Forwards a change of any options from the specified option set.
        /// </summary>
        /// <param name="setID">The option set ID.</param>
        void OnValuesChanged(string setID);

        /// <summary>
        /// Call this method to forward all events about changed options to the
        /// changed options source.
        /// </summary>
        void CheckForOutsideChanges();

        /// <summary>
        /// Occurs when any options are changed.
        /// </summary>
        event OptionChangedEventHandler OptionChanged;
    }
}
