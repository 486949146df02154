namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the factory of object builders.
    /// </summary>
    public interface IItemBuilderFactory
    {
        /// <summary>
        /// Creates the instance of the builder for the specified type.
        /// </summary>
        /// <param name="type">The type name of the object.</param>
        /// <returns>The instance of the builder.</returns>
        IItemBuilder CreateBuilder(string type);
    }
}
