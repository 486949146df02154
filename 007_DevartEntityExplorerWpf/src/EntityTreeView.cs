using System.Windows;
using System.Windows.Controls;

namespace Devart.EntityExplorer.Wpf
{
  /// <summary>
  /// Flat list that shows a tree: each item gets an EntityTreeViewItem container, which indents
  /// and expands it.
  /// </summary>
  public sealed class EntityTreeView : ListBox
  {
    protected override DependencyObject GetContainerForItemOverride()
    {
      return new EntityTreeViewItem();
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is EntityTreeViewItem;
    }
  }
}
