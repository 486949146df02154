using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Devart.Wpf.Controls
{
    /// <summary>
    /// A toolbar button whose click opens DropDownMenu below it.
    /// </summary>
    public class ToolbarDropDownButton : ToolbarButton
    {
        private ContextMenu dropDownMenu;

        public ToolbarDropDownButton()
        {
            TextBlock arrow = new TextBlock();
            arrow.Text = " \u25BE";
            ContentPanel.Children.Add(arrow);
        }

        public ContextMenu DropDownMenu
        {
            get { return dropDownMenu; }
            set { dropDownMenu = value; }
        }

        protected override void OnClick()
        {
            OpenMenu(dropDownMenu, this);
            base.OnClick();
        }

        internal static void OpenMenu(ContextMenu menu, UIElement target)
        {
            if (menu != null)
            {
                menu.PlacementTarget = target;
                menu.Placement = PlacementMode.Bottom;
                menu.IsOpen = true;
            }
        }
    }
}
