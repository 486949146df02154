/*
 * Queues show actions added before a DockControl loads and runs them once when it does. On the
 * control's Loaded event the handler unsubscribes itself. It then runs each dock content's pending
 * first and second actions in DockContents order, then the queued actions in insertion order, and
 * discards the queue. The class implements IList only far enough for Add to work, and nearly every
 * other member throws NotSupportedException.
 */
namespace Devart.Wpf.Docking {
  using System;
  using System.Windows;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;

  public sealed class ShowActionCollection : IList {
    internal ShowActionCollection(DockControl dockControl) {
      _dockControl = dockControl;
      // Because the handler removes itself, only the first Loaded event drains the queue, and a
      // later reload runs nothing.
      _dockControl.Loaded += OnDockControlLoaded;
    }

    public int Add(Object value) {
      // Adding after load throws, since the Loaded handler has already run and the action would
      // never execute.
      if (_dockControl.IsLoaded) {
        throw new InvalidOperationException();
      }
      else {
        if (_showActions == null) {
          _showActions = new List<ShowAction>();
        }
        _showActions.Add((ShowAction)value);
        // The returned index follows IList.Add, so the first add returns 0. A value that is not a
        // ShowAction fails the cast above with InvalidCastException.
        return _showActions.Count - 1;
      }
    }

    private void OnDockControlLoaded(Object sender, RoutedEventArgs e) {
      _dockControl.Loaded -= OnDockControlLoaded;
      // IsExecuting reads true throughout the drain and is not reset if a Run throws.
      _isExecuting = true;
      foreach (DockContent content in _dockControl.DockContents) {
        var showAction = content.FirstShowAction;
        if (showAction != null) {
          // Clearing the pending action before running it means it runs once. Source is set to the
          // content's current index in DockContents.
          content.FirstShowAction = null;
          showAction.Source = _dockControl.DockContents.IndexOf(content);
          showAction.Run(_dockControl);
        }
        showAction = content.SecondShowAction;
        if (showAction != null) {
          content.SecondShowAction = null;
          showAction.Source = _dockControl.DockContents.IndexOf(content);
          showAction.Run(_dockControl);
        }
      }
      if (_showActions != null) {
        foreach (var showAction in _showActions) {
          showAction.Run(_dockControl);
        }
        _showActions.Clear();
        _showActions = null;
      }
      _isExecuting = false;
    }

    Int32 ICollection.Count {
      get { throw new NotSupportedException(); }
    }

    Boolean ICollection.IsSynchronized {
      get { throw new NotSupportedException(); }
    }

    Object ICollection.SyncRoot {
      get { throw new NotSupportedException(); }
    }

    void ICollection.CopyTo(Array array, Int32 index) {
      throw new NotSupportedException();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      throw new NotSupportedException();
    }

    Boolean IList.IsFixedSize {
      get { return false; }
    }

    Boolean IList.IsReadOnly {
      get { return false; }
    }

    Object IList.this[Int32 index] {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    void IList.Clear() {
      // Clear is a no-op in design mode and throws otherwise.
      if (!DesignerProperties.GetIsInDesignMode(_dockControl)) {
        throw new NotSupportedException();
      }
    }

    Boolean IList.Contains(Object value) {
      throw new NotSupportedException();
    }

    Int32 IList.IndexOf(Object value) {
      throw new NotSupportedException();
    }

    void IList.Insert(Int32 index, Object value) {
      throw new NotSupportedException();
    }

    void IList.Remove(Object value) {
      throw new NotSupportedException();
    }

    void IList.RemoveAt(Int32 index) {
      throw new NotSupportedException();
    }

    internal Boolean IsExecuting {
      get { return _isExecuting; }
    }

    private DockControl _dockControl;
    private Boolean _isExecuting;
    private List<ShowAction> _showActions;
  }
}
