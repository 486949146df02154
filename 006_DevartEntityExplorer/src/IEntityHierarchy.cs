/*
 * Declares a hierarchy's root node plus hooks for a node's default action and refresh-error
 * display.
 */
namespace Devart.EntityExplorer
{
  using System;

  public interface IEntityHierarchy
  {
    IEntityNode RootNode { get; }

    bool PerformDefaultAction(IEntityNode node);

    bool ShowNodeRefreshError(IEntityNode node, Exception error);
  }
}
