/*
 * Tests that EntityNodeCollection raises its add, remove, clear and batch events in order, and
 * that suspending events nests. Each node is a DispatchProxy whose every member call throws, so
 * the tests pass only if the collection never calls a node member. Listen logs each event with the
 * node's index in the known array.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Devart.EntityExplorer;
using Xunit;

namespace BackEnd.Tests.Model
{
  public class NodeProxy : DispatchProxy
  {
    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
      throw new NotSupportedException();
    }
  }

  public class EntityNodeCollectionTests
  {
    static IEntityNode Node()
    {
      return DispatchProxy.Create<IEntityNode, NodeProxy>();
    }

    static List<string> Listen(EntityNodeCollection nodes, IList<IEntityNode> known)
    {
      var log = new List<string>();
      nodes.NodeAdded += (s, n, i) => log.Add("add " + known.IndexOf(n) + "@" + i);
      nodes.NodeRemoved += (s, n) => log.Add("remove " + known.IndexOf(n));
      nodes.Cleared += s => log.Add("clear");
      nodes.BatchChange += s => log.Add("batch");
      return log;
    }

    [Fact]
    public void EachChangeRaisesItsEvent()
    {
      var known = new[] { Node(), Node(), Node() };
      var nodes = new EntityNodeCollection();
      var log = Listen(nodes, known);
      nodes.Add(known[0]);
      nodes.Insert(0, known[1]);
      // The list is [1,0] here; replacing index 1 logs the removal of node 0, then the add of node
      // 2 at position 1.
      nodes[1] = known[2];
      // Node 0 was already replaced, so Remove returns false and raises nothing.
      Assert.False(nodes.Remove(known[0]));
      nodes.RemoveAt(0);
      nodes.Clear();
      Assert.Equal(new[] { "add 0@0", "add 1@0", "remove 0", "add 2@1", "remove 1", "clear" }, log);
    }

    [Fact]
    public void SuspendedChangesRaiseOneBatch()
    {
      var known = new[] { Node() };
      var nodes = new EntityNodeCollection();
      var log = Listen(nodes, known);
      // Suspensions nest, and changes made while suspended raise no single events. The whole
      // sequence, including the empty inner suspend and resume, logs just one batch.
      nodes.SuspendEvents();
      nodes.Add(known[0]);
      nodes.SuspendEvents();
      nodes[0] = known[0];
      nodes.Remove(known[0]);
      nodes.ResumeEvents();
      nodes.SuspendEvents();
      nodes.ResumeEvents();
      nodes.ResumeEvents();
      Assert.Equal(new[] { "batch" }, log);
      Assert.Empty(nodes);
    }
  }
}
