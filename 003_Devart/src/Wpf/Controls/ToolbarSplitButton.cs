using System.Windows;
using System.Windows.Controls;

namespace Devart.Wpf.Controls
{
    /// <summary>
    /// A toolbar button with an arrow part: a click on the main part is a click of the button, a
    /// click on the arrow opens DropDownMenu below it.
    /// </summary>
    public class ToolbarSplitButton : ToolbarButton
    {
        private ContextMenu dropDownMenu;

        public ToolbarSplitButton()
        {
            Button arrow = new Button();
            arrow.Content = "\u25BE";
            arrow.Focusable = false;
            arrow.Padding = new Thickness(1, 0, 1, 0);
            arrow.Click += OnArrowClick;
            ContentPanel.Children.Add(arrow);
        }

        public ContextMenu DropDownMenu
        {
            get { return dropDownMenu; }
            set { dropDownMenu = value; }
        }

        private void OnArrowClick(object sender, RoutedEventArgs e)
        {
            // Handled, so the arrow's click does not reach the button's Click handlers.
            e.Handled = true;
            ToolbarDropDownButton.OpenMenu(dropDownMenu, this);
        }
    }
}
