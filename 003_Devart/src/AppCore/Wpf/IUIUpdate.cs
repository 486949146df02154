using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
    /// <summary>
    /// A part of the UI, such as the menus or the toolbars, that brings its items to their
    /// commands' state when the UI is idle.
    /// </summary>
    internal interface IUIUpdate
    {
        void UpdateUI(ICommandTarget commandTarget);
    }
}
