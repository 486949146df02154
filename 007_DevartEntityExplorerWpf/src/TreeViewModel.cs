/*
 * Presents every loaded hierarchy as one flat, enumerable list of node view models and reports
 * changes to it through INotifyCollectionChanged. Each hierarchy maps to one root NodeViewModel.
 * Adding or removing a hierarchy raises an add or remove for the root and, when it is expanded,
 * its descendants, while OnExpanded and OnCollapsed raise a block change for a node's descendants
 * just after it. Positions come from a linear scan of the list, so a node must be in the list when
 * its notification is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Devart.EntityExplorer.Wpf
{
  internal sealed class TreeViewModel : HierarchicalEnumerable, INotifyCollectionChanged
  {
    internal TreeViewModel()
    {
      this.hierarchyToNode = new Dictionary<IEntityHierarchy, NodeViewModel>();
    }

    internal IList<IEntityHierarchy> Hierarchies
    {
      // Returns a new list on each call, so changing it does not add or remove hierarchies.
      get { return new List<IEntityHierarchy>(this.hierarchyToNode.Keys); }
    }

    internal void AddHierarchy(IEntityHierarchy hierarchy)
    {
      if (hierarchy == null)
        throw new ArgumentNullException("hierarchy");

      if (this.hierarchyToNode.ContainsKey(hierarchy))
        throw new InvalidOperationException("Hierarchy already added.");

      var nodeView = new NodeViewModel(this, null, hierarchy.RootNode);
      // The root joins RootNodes before the notification so GetNodeIndex can find its position.
      this.RootNodes.Add(nodeView);
      this.hierarchyToNode.Add(hierarchy, nodeView);

      this.OnCollectionChanged(NotifyCollectionChangedAction.Add, nodeView);
    }

    internal bool RemoveHierarchy(IEntityHierarchy hierarchy)
    {
      if (hierarchy == null)
        throw new ArgumentNullException("hierarchy");

      NodeViewModel nodeView;
      if (!this.hierarchyToNode.TryGetValue(hierarchy, out nodeView))
        return false;

      // The notification runs before removal, while GetNodeIndex can still locate the node.
      this.OnCollectionChanged(NotifyCollectionChangedAction.Remove, nodeView);

      this.RootNodes.Remove(nodeView);
      this.hierarchyToNode.Remove(hierarchy);

      return true;
    }

    internal void OnExpanded(NodeViewModel node)
    {
      this.OnCollectionChanged(true, node);
    }

    internal void OnCollapsed(NodeViewModel node)
    {
      this.OnCollectionChanged(false, node);
    }

    internal NodeViewModel FindNode(IEntityNode node)
    {
      if (node == null || node.Hierarchy == null)
        return null;

      NodeViewModel nodeView;
      if (this.hierarchyToNode.TryGetValue(node.Hierarchy, out nodeView))
      {
        // Only view models reachable from that hierarchy's root are searched, so an entity node
        // that was never wrapped in a view model yields null.
        foreach (var iterator in new HierarchicalEnumerable(new[] { nodeView }))
        {
          if (iterator.TreeNode == node)
            return iterator;
        }
      }

      return null;
    }

    private int GetNodeIndex(NodeViewModel node)
    {
      int index = 0;
      bool found = false;
      foreach (var iterator in this)
      {
        found = Object.ReferenceEquals(node, iterator);
        if (found)
          break;

        index++;
      }

      if (!found)
        throw new InvalidOperationException(String.Format("The node '{0}' does not belongs to the current tree model.", node.Text));

      return index;
    }

    #region INotifyCollectionChanged Members

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #endregion
    #region Private methods

    private void OnCollectionChanged(NotifyCollectionChangedAction action, NodeViewModel node)
    {
      // Skipped when there is no listener, which also avoids the linear index scan.
      if (this.CollectionChanged != null)
      {
        int index = this.GetNodeIndex(node);

        NotifyCollectionChangedEventArgs nccea;
        if (!node.IsLeaf && node.IsExpanded)
        {
          var list = new List<NodeViewModel>();
          list.Add(node);
          // For an expanded node, the change covers the node plus the descendants enumerated from
          // its children, as one block starting at its index.
          list.AddRange(new HierarchicalEnumerable(node.Children));

          nccea = new NotifyCollectionChangedEventArgs(action, list, index);
        }
        else
        {
          nccea = new NotifyCollectionChangedEventArgs(action, node, index);
        }

        this.CollectionChanged(this, nccea);
      }
    }

    private void OnCollectionChanged(bool expanded, NodeViewModel node)
    {
      if (this.CollectionChanged != null)
      {
        int index = this.GetNodeIndex(node);

        // The descendants sit right after the node, so a node at index 3 with two enumerated
        // descendants adds or removes two items starting at index 4.
        var nccea = new NotifyCollectionChangedEventArgs(
          expanded ? NotifyCollectionChangedAction.Add : NotifyCollectionChangedAction.Remove,
          new List<NodeViewModel>(new HierarchicalEnumerable(node.Children)), index + 1);

        this.CollectionChanged(this, nccea);
      }
    }

    #endregion
    #region Private data members

    private Dictionary<IEntityHierarchy, NodeViewModel> hierarchyToNode;

    #endregion
  }
}
