using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Devart.Wpf.Controls
{
    /// <summary>
    /// A toolbar button showing its icon, its text or both. It is a ToggleButton so that IsChecked
    /// shows it pressed, but a click leaves IsChecked alone: the owner sets it.
    /// </summary>
    public class ToolbarButton : ToggleButton
    {
        private readonly ContentPresenter iconPresenter;
        private readonly TextBlock textBlock;
        private bool showIcon = true;
        private bool showText;

        public ToolbarButton()
        {
            iconPresenter = new ContentPresenter();
            textBlock = new TextBlock();
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Children.Add(iconPresenter);
            panel.Children.Add(textBlock);
            Content = panel;
            UpdateParts();
        }

        public object Icon
        {
            get { return iconPresenter.Content; }
            set
            {
                iconPresenter.Content = value;
                UpdateParts();
            }
        }

        public string Text
        {
            get { return textBlock.Text; }
            set { textBlock.Text = value; }
        }

        public bool ShowIcon
        {
            get { return showIcon; }
            set
            {
                showIcon = value;
                UpdateParts();
            }
        }

        public bool ShowText
        {
            get { return showText; }
            set
            {
                showText = value;
                UpdateParts();
            }
        }

        /// <summary>
        /// The panel holding the icon and the text, to which drop-down buttons add their arrow.
        /// </summary>
        protected Panel ContentPanel
        {
            get { return (Panel)Content; }
        }

        protected override void OnToggle()
        {
        }

        private void UpdateParts()
        {
            iconPresenter.Visibility = showIcon && iconPresenter.Content != null ? Visibility.Visible : Visibility.Collapsed;
            textBlock.Visibility = showText ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
