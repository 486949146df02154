using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a data item.
    /// </summary>
    public interface IDataItem
    {
        /// <summary>
        /// Gets the item type.
        /// </summary>
        /// <value>The item type.</value>
        string Type { get; }

        /// <summary>
        /// Gets the item owner.
        /// </summary>
        /// <value>The item owner.</value>
		string Owner { get; }

        /// <summary>
        /// Gets the names of all item parameters.
        /// </summary>
        /// <value>The names of all item parameters.</value>
		ICollection<string> ValueNames { get; }

        /// <summary>
        /// Gets the value of the parameter by its name.
        /// </summary>
        /// <param name="name">An existing parameter name.</param>
        /// <returns>The value of the parameter.</returns>
		string GetValue(string name);

        /// <summary>
        /// Gets the value of the specified parameter if it exists and returns the specified
        /// default values if not.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="defaultValue">The default value of the parameter.</param>
        /// <returns>The value of the specified parameter.</returns>
		string GetValue(string name, string defaultValue);

        /// <summary>
        /// Tries to get the value of the specified parameter.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="result">The value of the parameter.</param>
        /// <returns>True if succeeds; otherwise, false.</returns>
        bool TryGetValue(string name, out string result);
    }
}
