namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the object builder.
    /// </summary>
    public interface IItemBuilder
    {
        /// <summary>
        /// Builds (instantiates) the object by the parameters specified in <paramref name="item"/>.
        /// </summary>
        /// <param name="item">The data about the object.</param>
        /// <returns>The instance of the object.</returns>
        object Build(IDataItem item);
    }
}
