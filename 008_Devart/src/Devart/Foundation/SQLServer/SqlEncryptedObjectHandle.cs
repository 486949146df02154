namespace Devart.Foundation.SQLServer
{
    /// <summary>
    /// Identifies an object whose encrypted definition is handed to
    /// <see cref="IDefinitionReaderClient.OnDefinitionRead"/>.
    /// </summary>
    public sealed class SqlEncryptedObjectHandle
    {
    }
}
