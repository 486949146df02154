/*
 * Wraps one IEntityNode for display and loads its children lazily. A non-leaf node starts with a
 * single shared placeholder child, so it reports IsLeaf false and can be expanded. The first
 * expansion swaps the placeholder for real children, loading them synchronously or through an
 * async refresh task; later expansions only tell the owning TreeViewModel to add or remove the
 * descendants. Property change notifications keep the row's text, icon, leaf and expansion state
 * in step, and a failed load puts the placeholder back so the node can be tried again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Devart.Parallel;

namespace Devart.EntityExplorer.Wpf
{
  internal sealed class NodeViewModel : INotifyPropertyChanged
  {
    internal NodeViewModel(TreeViewModel treeModel, NodeViewModel parent, IEntityNode entityNode)
    {
      this.treeModel = treeModel;
      this.parent = parent;
      this.entityNode = entityNode;
      // GetLevel walks the parent chain, so parent must be set before this call.
      this.level = this.GetLevel();

      if (!entityNode.IsLeaf)
      {
        this.children = new ObservableCollection<NodeViewModel>();
        // The shared placeholder makes IsLeaf false until the first expansion loads the real
        // children.
        this.children.Add(fakeNode);
      }

      this.entityNode.TextChanged += this.entityNode_TextChanged;
      this.entityNode.IconChanged += this.entityNode_IconChanged;
    }

    /// <summary>
    /// Builds the placeholder only; it has no entity node, children or tree model, and Text and
    /// Icon return empty strings for it.
    /// </summary>
    private NodeViewModel(NodeViewModel parent)
    {
      this.isFake = true;
    }

    internal IEntityNode TreeNode { get { return this.entityNode; } }
    internal bool IsRefreshing { get { return this.isRefreshing; } }

    public int Level
    {
      get { return this.level; }
    }

    public NodeViewModel Parent
    {
      get { return this.parent; }
    }

    public string Text
    {
      get
      {
        if (this.isFake)
        {
          return String.Empty;
        }
        else if (this.isRefreshing)
        {
          return this.entityNode.Text + " (Refreshing...)";
        }
        else
        {
          return this.entityNode.Text;
        }
      }
    }

    public string Icon
    {
      get
      {
        if (this.isFake)
        {
          return String.Empty;
        }
        else
        {
          return this.entityNode.Icon;
        }
      }
    }

    public ObservableCollection<NodeViewModel> Children
    {
      get { return this.children; }
    }

    public bool IsExpanded
    {
      get { return this.isExpanded; }
      set
      {
        if (this.isExpanded != value)
        {
          this.isExpanded = value;

          // Children being just the placeholder means this is the first load; this branch does not
          // notify the tree model itself, because AddChildren does that once the children exist.
          if (this.children.Count == 1 && this.children[0] == fakeNode)
          {
            this.children.Clear();

            if (this.entityNode.AsyncRefreshSuggested)
            {
              this.isRefreshing = true;
              IAsyncTask task = this.entityNode.BeginRefresh();

              // Waits up to 150 ms so a fast refresh completes in one step; a slower one shows the
              // refreshing text and finishes later through Completed.
              if (task.AsyncWaitHandle.WaitOne(150))
              {
                this.Sync_Refresh_Completed(task, EventArgs.Empty);
              }
              else
              {
                this.OnPropertyChanged("Text");
                // With the placeholder cleared, the children list is empty, so IsLeaf now reads
                // true until the load finishes.
                this.OnPropertyChanged("IsLeaf");

                task.Completed += Refresh_Completed;
              }
            }
            else
            {
              bool refreshResult = false;

              try
              {
                this.entityNode.Refresh();
                refreshResult = true;
              }
              catch (Exception ex)
              {
                // When ShowNodeRefreshError returns false the exception is rethrown; otherwise the
                // node is left unloaded and reset.
                if (!this.TreeNode.Hierarchy.ShowNodeRefreshError(this.TreeNode, ex))
                  throw;
              }

              this.OnRefreshFinished(refreshResult);

              if (refreshResult)
              {
                this.AddChildren();
              }
            }
          }
          else
          {
            if (this.isExpanded)
            {
              this.treeModel.OnExpanded(this);
            }
            else
            {
              this.treeModel.OnCollapsed(this);
            }

            this.OnPropertyChanged("IsExpanded");
          }
        }
      }
    }

    public bool IsSelected
    {
      get { return this.isSelected; }
      set
      {
        if (this.isSelected != value)
        {
          this.isSelected = value;
          this.OnPropertyChanged("IsSelected");
        }
      }
    }

    public bool IsLeaf
    {
      // True for entity leaves and also for non-leaf nodes whose children list is empty.
      get { return this.entityNode.IsLeaf || this.children.Count == 0; }
    }

    internal void Refresh()
    {
      if (this.isRefreshing || this.entityNode.IsLeaf)
        return;

      bool expanded = this.IsExpanded;
      // Collapsing first removes the loaded descendants from the flat list while they are still
      // attached; re-expanding with only the placeholder then reloads them from the entity node.
      this.IsExpanded = false;

      this.children.Clear();
      this.children.Add(fakeNode);

      if (expanded)
      {
        this.IsExpanded = true;
      }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
    #region Private members

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private void AddChildren()
    {
      for (int i = 0; i < this.entityNode.Children.Count; i++)
      {
        this.children.Add(new NodeViewModel(this.treeModel, this, this.entityNode.Children[i]));
      }

      if (this.isExpanded)
      {
        this.treeModel.OnExpanded(this);
      }
      else
      {
        this.treeModel.OnCollapsed(this);
      }

      this.OnPropertyChanged("IsLeaf");
      this.OnPropertyChanged("IsExpanded");
    }

    private void OnRefreshFinished(bool successfully)
    {
      this.isRefreshing = false;
      this.OnPropertyChanged("Text");

      if (!successfully)
      {
        // Posted to the dispatcher instead of run inline, so the IsExpanded setter that triggered
        // the load finishes before the node is collapsed and reset.
        Application.Current.Dispatcher.BeginInvoke(new Action(this.ResetNode), DispatcherPriority.Normal);
      }
    }

    private void ResetNode()
    {
      this.IsExpanded = false;
      this.children.Clear();
      this.children.Add(fakeNode);
      this.OnPropertyChanged("IsLeaf");
    }

    private int GetLevel()
    {
      // A root is level 0, and a child of a root's child is level 2.
      int level = 0;
      NodeViewModel parentNode = this.parent;
      while (parentNode != null)
      {
        level++;
        parentNode = parentNode.Parent;
      }

      return level;
    }

    private void entityNode_TextChanged(IEntityNode sender, string oldValue, string newValue)
    {
      this.OnPropertyChanged("Text");
    }

    private void entityNode_IconChanged(IEntityNode sender, string oldValue, string newValue)
    {
      this.OnPropertyChanged("Icon");
    }

    private void Refresh_Completed(object sender, EventArgs e)
    {
      // Marshals to the application dispatcher, so the children collection and notifications
      // change on the dispatcher's thread whatever thread raises Completed.
      Application.Current.Dispatcher.BeginInvoke(new EventHandler(this.Sync_Refresh_Completed), sender, e);
    }
    
    private void Sync_Refresh_Completed(object sender, EventArgs e)
    {
      var task = (IAsyncTask)sender;

      try
      {
        this.entityNode.EndRefresh(task);

        // Only Succeeded adds children. Failed shows the error or rethrows it, Canceled leaves
        // the node empty, and any other state throws. The finally block always clears the
        // refreshing flag and resets the node unless the state is Succeeded.
        if (task.State == TaskState.Succeeded)
        {
          this.AddChildren();
          return;
        }

        if (task.State == TaskState.Failed)
        {
          if (!this.TreeNode.Hierarchy.ShowNodeRefreshError(this.TreeNode, task.Error))
            throw task.Error;
          return;
        }

        if (task.State == TaskState.Canceled)
        {
          return;
        }

        throw new InvalidOperationException(String.Format("The async. refresh operation completed with unknown state of '{0}'.", task.State));
      }
      finally
      {
        this.OnRefreshFinished(task.State == TaskState.Succeeded);
      }
    }

    #endregion
    #region Private data members

    private IEntityNode entityNode;    
    private TreeViewModel treeModel;
    private NodeViewModel parent;
    
    private ObservableCollection<NodeViewModel> children;
    
    private bool isExpanded;
    private bool isSelected;
    private bool isFake;
    private bool isRefreshing;
    private int level;

    /// <summary>
    /// One placeholder instance is shared by every node, and the first-load check compares against
    /// it by reference.
    /// </summary>
    private static NodeViewModel fakeNode = new NodeViewModel(null);

    #endregion
  }
}
