/*
 * Callbacks for polling cancellation, reporting progress and receiving each encrypted definition
 * with its handle.
 */
namespace Devart.Foundation.SQLServer
{
    public interface IDefinitionReaderClient
    {
        bool CancelRequested { get; }
        void OnProgress(double progress);
        void OnDefinitionRead(SqlEncryptedObjectHandle handle, byte[] encryptedDefinition);
    }
}
