/*
 * Declares a node list that extends IList with notifications for additions, removals, clears and
 * batched changes.
 */
namespace Devart.EntityExplorer
{
  using System.Collections.Generic;

  public interface IEntityNodeCollection : IList<IEntityNode>
  {
    event EntityNodeAddedEventHandler
      NodeAdded;

    event EntityNodeRemovedEventHandler
      NodeRemoved;

    event EntityCollectionEventHandler
      Cleared;

    event EntityCollectionEventHandler
      BatchChange;
  }
}
