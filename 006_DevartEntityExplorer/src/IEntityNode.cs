/*
 * Declares a tree node: text and icon with change events, its entity, its parent, children and
 * hierarchy links, and a refresh run either directly or as a begin call whose returned task is
 * handed back to the end call.
 */
namespace Devart.EntityExplorer
{
  using Devart.Parallel;
  using Devart.DbEntities;

  public interface IEntityNode
  {
    string Text { get; }
    string Icon { get; }
    IDbEntity Entity { get; }
    bool IsLeaf { get; }
    bool HasChildrenLoaded { get; }
    IEntityNode Parent { get; }
    IEntityNodeCollection Children { get; }
    IEntityHierarchy Hierarchy { get; }
    bool AsyncRefreshSuggested { get; }

    void Refresh();
    
    IAsyncTask BeginRefresh();

    TaskState EndRefresh(IAsyncTask result);

    event EntityNodePropertyChangedEventHandler<string>
      TextChanged;

    event EntityNodePropertyChangedEventHandler<string>
      IconChanged;
  }
}
