/*
 * Tests Selection at its edges: setting and clearing the first and last indexes, Invert, Count,
 * All and None, and an enumerator made invalid by a later change.
 */
using System;
using System.Linq;
using Devart.Foundation;
using Xunit;

namespace BackEnd.Tests.Foundation
{
  public class SelectionTests
  {
    [Fact]
    public void SetClearInvertAndCountAtTheEdges()
    {
      var s = new Selection(10, false);
      s[9] = true;
      s[8] = true;
      // With 8 and 9 set in a size of 10, Invert leaves 0 to 7, a Count of 8.
      s.Invert();
      Assert.Equal(new long[] { 0, 1, 2, 3, 4, 5, 6, 7 }, s.ToArray());
      Assert.Equal(8, s.Count);

      s[0] = false;
      s[7] = false;
      s[4] = false;
      Assert.Equal(new long[] { 1, 2, 3, 5, 6 }, s.ToArray());
      s.Invert();
      // {1,2,3,5,6} inverted within 0 to 9 gives {0,4,7,8,9}.
      Assert.Equal(new long[] { 0, 4, 7, 8, 9 }, s.ToArray());
      Assert.Equal(5, s.Count);

      s.All = true;
      Assert.Equal(10, s.Count);
      s.Invert();
      Assert.True(s.None);
      // For size 10 the highest valid index is 9.
      Assert.Throws<IndexOutOfRangeException>(() => s[10] = true);
    }

    [Fact]
    public void AdjacentSetsMergeIntoOneRange()
    {
      var s = new Selection(6, false);
      s[1] = true;
      s[3] = true;
      // Setting 2 between the set indexes 1 and 3 joins them; ToArray then shows the run 1 to 5
      // without gaps.
      s[2] = true;
      s[5] = true;
      s[4] = true;
      Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, s.ToArray());
      s[0] = true;
      Assert.True(s.All);
      var e = s.GetEnumerator();
      s[3] = false;
      // A change made after GetEnumerator makes the next MoveNext throw.
      Assert.Throws<InvalidOperationException>(() => e.MoveNext());
    }
  }
}
