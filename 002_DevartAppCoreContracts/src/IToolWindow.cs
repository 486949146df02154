namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents additional functions of a tool window.
    /// </summary>
    public interface IToolWindow : IWindow
    {
        /// <summary>
        /// Makes the window visible without activation.
        /// </summary>
        /// <remarks>If window is not visible this method shows it inactive.</remarks>
        void ShowNoActivate();
    }
}
