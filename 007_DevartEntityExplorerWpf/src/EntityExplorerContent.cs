/*
 * Hosts the entity tree as tool window content. The constructor points the shared icon converter
 * at the image service, then makes one TreeViewModel both the data context and the items source of
 * the list. SelectedNode translates between the list's selected NodeViewModel and the IEntityNode
 * it wraps, and the refresh members act only on that selected node. Double-click and Return ask
 * the node's hierarchy to run its default action, F5 refreshes the selected node, and a
 * right-button release opens the explorer context menu at the pointer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Devart.AppCore.Contracts;

namespace Devart.EntityExplorer.Wpf
{
  public partial class EntityExplorerContent : UserControl, IToolWindowContent, IEntityExplorer
  {
    private IServiceProvider serviceProvider;
    private TreeViewModel treeModel;

    public EntityExplorerContent(IServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
        throw new ArgumentNullException("serviceProvider");

      this.serviceProvider = serviceProvider;
      // EntityIconConverter.Images is static, so every instance shares it and the last constructed
      // control sets it; it is assigned before InitializeComponent loads the markup.
      EntityIconConverter.Images = serviceProvider.GetService<IImageResourceManager>();

      this.InitializeComponent();

      this.treeModel = new TreeViewModel();
      this.DataContext = this.treeModel;
      this.entityTree.ItemsSource = this.treeModel;
    }

    #region IWindowContent Members

    public string TabText
    {
      get { return "Object Explorer"; }
    }

    public string Title
    {
      get { return "Object Explorer"; }
    }

    public object VisualContent
    {
      get { return this; }
    }

    public event EventHandler StateChanged;

    #endregion

    #region IEntityExplorer Members

    public IEntityNode SelectedNode
    {
      get
      {
        var nodeView = this.entityTree.SelectedItem as NodeViewModel;
        return nodeView == null ? null : nodeView.TreeNode;
      }
      set
      {
        // FindNode returns null for a null node or one with no view model in the tree, which
        // clears the selection and skips scrolling.
        var nodeView = this.treeModel.FindNode(value);
        this.entityTree.SelectedItem = nodeView;

        if (nodeView != null)
        {
          this.entityTree.ScrollIntoView(nodeView);
        }
      }
    }

    public IList<IEntityHierarchy> Hierarchies
    {
      get { return this.treeModel.Hierarchies; }
    }

    public void AddHierarchy(IEntityHierarchy hierarchy)
    {
      this.treeModel.AddHierarchy(hierarchy);
    }

    public bool RemoveHierarchy(IEntityHierarchy hierarchy)
    {
      return this.treeModel.RemoveHierarchy(hierarchy);
    }

    public void RefreshNode(IEntityNode entityNode)
    {
      if (entityNode == null)
        return;

      var nodeView = this.entityTree.SelectedItem as NodeViewModel;
      // Only the currently selected node can be refreshed; CanRefreshNode applies the same check
      // and also rejects leaves and nodes that are already refreshing.
      if (nodeView == null || nodeView.TreeNode != entityNode)
        throw new InvalidOperationException();

      nodeView.Refresh();
    }

    public bool CanRefreshNode(IEntityNode entityNode)
    {
      if (entityNode == null)
        return false;

      var nodeView = this.entityTree.SelectedItem as NodeViewModel;
      return nodeView != null && nodeView.TreeNode == entityNode && !entityNode.IsLeaf && !nodeView.IsRefreshing;
    }

    #endregion
    
    #region Event handlers

    private void entityTreeItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton == MouseButton.Left)
      {
        var selectedNode = this.SelectedNode;
        if (selectedNode != null)
        {
          var hierarchy = selectedNode.Hierarchy;
          // Handled is set only when the hierarchy reports that it ran an action, so an unhandled
          // double-click still lets EntityTreeViewItem toggle expansion.
          if (hierarchy.PerformDefaultAction(selectedNode))
          {
            e.Handled = true;
          }
        }
      }
    }

    private void entityTreeItem_MouseUp(object sender, MouseButtonEventArgs e)
    {
      if (e.ButtonState == MouseButtonState.Released && e.ChangedButton == MouseButton.Right && e.ClickCount == 1)
      {
        var absolutePoint = this.PointToScreen(Mouse.GetPosition(this));
        // PointToScreen gives device pixels, and dividing by the TransformToDevice scales converts
        // back to device-independent units; at 144 DPI, M11 is 1.5, so screen X 300 becomes 200.
        Matrix transform = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
        
        serviceProvider.GetService<IMenuManager>(true).ShowContextMenu("UI/ContextMenus/EntityExplorer", (int)(absolutePoint.X / transform.M11), (int)(absolutePoint.Y / transform.M22));
      }
    }

    private void entityTree_KeyUp(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Return:
          var selectedNode = this.SelectedNode;
          if (selectedNode != null)
          {
            var hierarchy = selectedNode.Hierarchy;
            if (hierarchy.PerformDefaultAction(selectedNode))
            {
              e.Handled = true;
              break;
            }
          }
          break;

        case Key.F5:
          // RefreshNode returns at once when nothing is selected.
          this.RefreshNode(this.SelectedNode);
          break;
      }
    }

    #endregion
  }
}
