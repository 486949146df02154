/*
 * Yields nodes depth-first in display order: each root, then, recursively, the children of every
 * expanded node whose Children list is not null. The walk is lazy and starts over on each
 * enumeration, so it reads IsExpanded and the lists as they are at that moment.
 */
using System.Collections;
using System.Collections.Generic;

namespace Devart.EntityExplorer.Wpf
{
  /// <summary>
  /// Enumerates nodes in display order: each node, then the nodes under it while it is
  /// expanded.
  /// </summary>
  internal class HierarchicalEnumerable : IEnumerable<NodeViewModel>
  {
    internal HierarchicalEnumerable()
      : this(new List<NodeViewModel>())
    {
    }

    internal HierarchicalEnumerable(IList<NodeViewModel> rootNodes)
    {
      this.rootNodes = rootNodes;
    }

    internal IList<NodeViewModel> RootNodes
    {
      get { return this.rootNodes; }
    }

    public IEnumerator<NodeViewModel> GetEnumerator()
    {
      return Walk(this.rootNodes).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    private static IEnumerable<NodeViewModel> Walk(IList<NodeViewModel> nodes)
    {
      foreach (var node in nodes)
      {
        yield return node;

        // A collapsed node hides its whole subtree, including descendants that are themselves
        // expanded.
        if (node.IsExpanded && node.Children != null)
        {
          foreach (var child in Walk(node.Children))
            yield return child;
        }
      }
    }

    private IList<NodeViewModel> rootNodes;
  }
}
