namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Supports toolbar management. The toolbars are built by the UI layer, whose callers reach
    /// its own toolbar manager through this service type.
    /// </summary>
    public interface IToolbarManager
    {
    }
}
