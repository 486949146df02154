/*
 * Keeps an ordered list of entity nodes and tells subscribers about each change: additions with
 * their index, removals, clears, and a single batch notice after a suspended run of edits. Every
 * mutator first updates the inner list, then raises changeCount by one, then raises its own event
 * only when events are not suspended. SuspendEvents records changeCount and silences the
 * per-change events. ResumeEvents compares the count with that record and raises BatchChange once
 * if anything changed in between. Handlers live in delegate fields that the event accessors update
 * with a compare-and-swap loop.
 */
namespace Devart.EntityExplorer
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  public delegate void EntityCollectionEventHandler(IEntityNodeCollection sender);

  public delegate void EntityNodePropertyChangedEventHandler<T>(IEntityNode sender, T oldValue, T newValue);

  public delegate void EntityNodeAddedEventHandler(IEntityNodeCollection sender, IEntityNode node, int index);

  public delegate void EntityNodeRemovedEventHandler(IEntityNodeCollection sender, IEntityNode node);

  public sealed class EntityNodeCollection : IEntityNodeCollection
  {
    private List<IEntityNode> fList;
    /// <summary>
    /// Running total of mutations, raised by one on each successful change; it is only compared
    /// with oldCount, so its absolute value carries no meaning.
    /// </summary>
    private int changeCount;
    /// <summary>
    /// True between SuspendEvents and ResumeEvents; while set, NodeAdded, NodeRemoved and Cleared
    /// are dropped, not queued.
    /// </summary>
    private bool suspendCount;
    /// <summary>
    /// Snapshot of changeCount taken when suspension starts, so ResumeEvents can tell whether any
    /// change happened.
    /// </summary>
    private int oldCount;
    private EntityNodeAddedEventHandler nodeAdded;
    private EntityNodeRemovedEventHandler nodeRemoved;
    private EntityCollectionEventHandler cleared;
    private EntityCollectionEventHandler batchChange;

    public EntityNodeCollection()
    {
      fList = new List<IEntityNode>();
    }

    public EntityNodeCollection(int capacity)
    {
      fList = new List<IEntityNode>(capacity);
    }

    public void SuspendEvents()
    {
      // Suspension does not nest: a second call while suspended keeps the first snapshot, and one
      // ResumeEvents ends it. For example, Suspend, Add, Suspend, Add, Resume gives one
      // BatchChange and leaves events active again.
      if (!suspendCount)
      {
        oldCount = changeCount;
        suspendCount = true;
      }
    }

    public void ResumeEvents()
    {
      if (suspendCount)
      {
        suspendCount = false;
        // For example, oldCount 5 and changeCount 7 after two adds raises BatchChange once, while
        // a suspended Remove of an absent item leaves both at 5 and raises nothing.
        if ((oldCount != changeCount) && batchChange != null)
          batchChange(this);
      }
    }

    private void EnsureChangeList()
    {
    }

    #region IList<IEntityNode> Members

    public bool IsReadOnly
    {
      get { return false; }
    }

    public int Count
    {
      get { return fList.Count; }
    }

    public IEntityNode this[int index]
    {
      get { return fList[index]; }
      // Replacing a node is reported as the removal of the old node and the addition of the new one.
      set
      {
        EnsureChangeList();
        // The old node is read first so the removal notice can name it; an out-of-range index
        // throws here, before the list, the count or any event is touched.
        IEntityNode node = fList[index];
        fList[index] = value;
        changeCount++;
        if (!suspendCount && nodeRemoved != null)
          nodeRemoved(this, node);
        if (!suspendCount && nodeAdded != null)
          nodeAdded(this, value, index);
      }
    }

    public void Add(IEntityNode item)
    {
      EnsureChangeList();
      fList.Add(item);
      changeCount++;
      // The reported index is the new last position: adding to a list of three nodes reports index
      // 3.
      if (!suspendCount && nodeAdded != null)
        nodeAdded(this, item, fList.Count - 1);
    }

    public void Insert(int index, IEntityNode item)
    {
      EnsureChangeList();
      // List.Insert also accepts an index equal to Count, which appends; handlers receive the
      // requested index as given.
      fList.Insert(index, item);
      changeCount++;
      if (!suspendCount && nodeAdded != null)
        nodeAdded(this, item, index);
    }

    public void RemoveAt(int index)
    {
      EnsureChangeList();
      // The node is fetched before removal because the event passes the removed node, not its
      // index.
      IEntityNode node = fList[index];
      fList.RemoveAt(index);
      changeCount++;
      if (!suspendCount && nodeRemoved != null)
        nodeRemoved(this, node);
    }        

    public bool Remove(IEntityNode item)
    {
      EnsureChangeList();
      bool result = fList.Remove(item);
      // An item that is not found is not a change: the count and events stay untouched and false
      // is returned.
      if (result)
      {
        changeCount++;
        if (!suspendCount && nodeRemoved != null)
          nodeRemoved(this, item);
      }
      return result;
    }

    public void Clear()
    {
      EnsureChangeList();
      fList.Clear();
      // Clear counts as a change and raises Cleared even when the list was already empty; no
      // NodeRemoved is raised for the nodes it drops.
      changeCount++;
      if (!suspendCount && cleared != null)
        cleared(this);
    }

    public int IndexOf(IEntityNode item)
    {
      return fList.IndexOf(item);
    }

    public bool Contains(IEntityNode item)
    {
      return fList.Contains(item);
    }

    public void CopyTo(IEntityNode[] array, int arrayIndex)
    {
      fList.CopyTo(array, arrayIndex);
    }

    #endregion

    #region IEnumerable<IEntityNode> Members

    public IEnumerator<IEntityNode> GetEnumerator()
    {
      // Hands out the inner list's enumerator, so changing the collection during a foreach makes
      // that enumerator throw.
      return fList.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return ((IEnumerable)fList).GetEnumerator();
    }

    #endregion

    #region IEntityNodeCollection Members

    public event EntityNodeAddedEventHandler NodeAdded
    {
      add
      {
          EntityNodeAddedEventHandler oldHandler;
          EntityNodeAddedEventHandler eventHandler = this.nodeAdded;
          // Lock-free subscribe: build a combined delegate from the value just read and swap it in
          // only if the field still holds that value; if another thread changed it,
          // CompareExchange returns the newer value and the loop retries from it.
          do
          {
              oldHandler = eventHandler;
              EntityNodeAddedEventHandler newHandler = (EntityNodeAddedEventHandler) Delegate.Combine(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityNodeAddedEventHandler>(ref this.nodeAdded, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
      remove
      {
          EntityNodeAddedEventHandler oldHandler;
          EntityNodeAddedEventHandler eventHandler = this.nodeAdded;
          do
          {
              oldHandler = eventHandler;
              // Delegate.Remove yields null once the last handler goes, which the raise sites read
              // as having no subscribers.
              EntityNodeAddedEventHandler newHandler = (EntityNodeAddedEventHandler) Delegate.Remove(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityNodeAddedEventHandler>(ref this.nodeAdded, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
    }

    /// <summary>
    /// Same compare-and-swap loop as NodeAdded, applied to the nodeRemoved field.
    /// </summary>
    public event EntityNodeRemovedEventHandler NodeRemoved
    {
      add
      {
          EntityNodeRemovedEventHandler oldHandler;
          EntityNodeRemovedEventHandler eventHandler = this.nodeRemoved;
          do
          {
              oldHandler = eventHandler;
              EntityNodeRemovedEventHandler newHandler = (EntityNodeRemovedEventHandler) Delegate.Combine(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityNodeRemovedEventHandler>(ref this.nodeRemoved, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
      remove
      {
          EntityNodeRemovedEventHandler oldHandler;
          EntityNodeRemovedEventHandler eventHandler = this.nodeRemoved;
          do
          {
              oldHandler = eventHandler;
              EntityNodeRemovedEventHandler newHandler = (EntityNodeRemovedEventHandler) Delegate.Remove(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityNodeRemovedEventHandler>(ref this.nodeRemoved, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
    }

    /// <summary>
    /// Cleared and BatchChange share one delegate type but keep separate fields, so subscribing to
    /// one never delivers the other.
    /// </summary>
    public event EntityCollectionEventHandler Cleared
    {
      add
      {
          EntityCollectionEventHandler oldHandler;
          EntityCollectionEventHandler eventHandler = this.cleared;
          do
          {
              oldHandler = eventHandler;
              EntityCollectionEventHandler newHandler = (EntityCollectionEventHandler) Delegate.Combine(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityCollectionEventHandler>(ref this.cleared, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
      remove
      {
          EntityCollectionEventHandler oldHandler;
          EntityCollectionEventHandler eventHandler = this.cleared;
          do
          {
              oldHandler = eventHandler;
              EntityCollectionEventHandler newHandler = (EntityCollectionEventHandler) Delegate.Remove(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityCollectionEventHandler>(ref this.cleared, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
    }

    public event EntityCollectionEventHandler BatchChange
    {
      add
      {
          EntityCollectionEventHandler oldHandler;
          EntityCollectionEventHandler eventHandler = this.batchChange;
          do
          {
              oldHandler = eventHandler;
              EntityCollectionEventHandler newHandler = (EntityCollectionEventHandler) Delegate.Combine(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityCollectionEventHandler>(ref this.batchChange, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
      remove
      {
          EntityCollectionEventHandler oldHandler;
          EntityCollectionEventHandler eventHandler = this.batchChange;
          do
          {
              oldHandler = eventHandler;
              EntityCollectionEventHandler newHandler = (EntityCollectionEventHandler) Delegate.Remove(oldHandler, value);
              eventHandler = System.Threading.Interlocked.CompareExchange<EntityCollectionEventHandler>(ref this.batchChange, newHandler, oldHandler);
          }
          while (eventHandler != oldHandler);
      }
    }

    #endregion
  }
}
