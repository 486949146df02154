/*
 * Declares what an explorer offers: a selected node, a list of hierarchies with add and remove,
 * and node refresh guarded by a check.
 */
namespace Devart.EntityExplorer
{
  using System.Collections.Generic;

  public interface IEntityExplorer
  {
    IEntityNode SelectedNode { get; set; }

    IList<IEntityHierarchy> Hierarchies { get; }

    void AddHierarchy(IEntityHierarchy hierarchy);

    bool RemoveHierarchy(IEntityHierarchy hierarchy);
    
    bool CanRefreshNode(IEntityNode entityNode);
    
    void RefreshNode(IEntityNode entityNode);
  }
}
