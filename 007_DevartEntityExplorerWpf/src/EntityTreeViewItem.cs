/*
 * A ListBoxItem that draws one row of a flattened tree. It keeps expansion, leaf and depth state
 * in dependency properties, indents its item panel by depth, and toggles IsExpanded from
 * double-clicks and keys. Keys that do not change the expansion state are left unhandled so the
 * containing list can use them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Devart.EntityExplorer.Wpf
{
  [TemplatePart(Name = "PART_Header", Type = typeof(ToggleButton))]
  public sealed class EntityTreeViewItem : ListBoxItem
  {
    static EntityTreeViewItem()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(EntityTreeViewItem), new FrameworkPropertyMetadata(typeof(EntityTreeViewItem)));
    }

    /// <summary>
    /// Registered under the same names as the public wrappers, so styles and bindings that set
    /// IsExpanded, IsLeaf or Level reach these values.
    /// </summary>
    private static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(Boolean), typeof(EntityTreeViewItem), new UIPropertyMetadata(false));
    private static readonly DependencyProperty IsLeafProperty = DependencyProperty.Register("IsLeaf", typeof(Boolean), typeof(EntityTreeViewItem), new UIPropertyMetadata(false));
    private static readonly DependencyProperty LevelProperty = DependencyProperty.Register("Level", typeof(Int32), typeof(EntityTreeViewItem), new UIPropertyMetadata(0));

    private const double IndentSize = 19.0;

    public bool IsExpanded
    {
      get { return (Boolean)GetValue(IsExpandedProperty); }
      set { SetValue(IsExpandedProperty, value); }
    }

    public bool IsLeaf
    {
      get { return (Boolean)GetValue(IsLeafProperty); }
      set { SetValue(IsLeafProperty, value); }
    }

    public Int32 Level
    {
      get { return (Int32)GetValue(LevelProperty); }
      set { SetValue(LevelProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      var panel = GetTemplateChild("ItemPanel") as WrapPanel;
      if (panel != null)
      {
        // Each level indents by IndentSize, so a node at Level 2 gets a 38-unit left margin; the
        // margin is set when the template is applied.
        panel.Margin = new Thickness(this.Level * IndentSize, 0, 0, 0);
      }
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
      // The base call raises the MouseDoubleClick event first, so a handler that marks it handled
      // stops the toggle below.
      base.OnMouseDoubleClick(e);

      if (!e.Handled && !this.IsLeaf && !e.Handled && e.ChangedButton == MouseButton.Left)
      {
        this.IsExpanded = !this.IsExpanded;
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (!e.Handled)
      {
        switch (e.Key)
        {
          case Key.Left:
          case Key.Right:
            if (this.IsLeaf)
            {
              return;
            }

            // LogicalLeft maps the key to the visual direction: in right-to-left flow, Right
            // collapses and Left expands.
            if (this.LogicalLeft(e.Key))
            {
              // If this node is already collapsed then do nothing
              if (!this.IsExpanded)
              {
                // Returning here leaves the key unhandled so it can bubble to the containing list.
                return;
              }
              // If this node is expanded then collapse it
              this.IsExpanded = false;
            }
            else
            {
              // If this node is collapsed then expand it
              if (this.IsExpanded)
              {
                return;
              }
              this.IsExpanded = true;
            }
            break;

          case Key.Add:
            if (this.IsLeaf || this.IsExpanded)
            {
              return;
            }
            this.IsExpanded = true;
            break;

          case Key.Subtract:
            if (this.IsLeaf || !this.IsExpanded)
            {
              return;
            }
            this.IsExpanded = false;
            break;

          case Key.Return:
            if (!this.IsLeaf)
            {
              this.IsExpanded = !this.IsExpanded;
              break;
            }

            return;

          case Key.Up:
          case Key.Separator:
          default:
            return;
        }

        // Reached only when the key changed IsExpanded; every no-op path returns earlier without
        // marking the event handled.
        e.Handled = true;
      }
    }

    private static bool IsControlKeyDown
    {
      get { return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control; }
    }

    private bool LogicalLeft(Key key)
    {
      bool rightFlow = this.FlowDirection == FlowDirection.RightToLeft;
      // With FlowDirection LeftToRight, Left returns true and Right returns false; flipping the
      // flow swaps them.
      return !rightFlow && key == Key.Left || rightFlow && key == Key.Right;
    }
  }
}
