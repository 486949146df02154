/*
 * Tracks which indices in the range 0 to capacity - 1 are selected, as a sorted list of inclusive
 * from/to pairs: element 2k starts a range and element 2k + 1 ends it. The indexer binary-searches
 * the pairs and extends, merges, splits or removes ranges, so they stay sorted and disjoint. count
 * is kept in step separately rather than recounted. All, Invert and Clear rewrite the list
 * wholesale. Changes bump version, which the nested enumerator checks, so modifying the selection
 * during a foreach makes the next MoveNext throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.Foundation
{
  public sealed class Selection : IEnumerable<long>, ICloneable
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Selection(long capacity, bool selectAll)
    {
      if (capacity < 0)
        throw new ArgumentException("Capacity must be greater than or equal to zero.");

      this.capacity = capacity;
      this.selection = new List<long>();

      // With capacity 0, All is already true (0 == 0), so selectAll adds no range.
      if (selectAll)
        All = true;
    }

    public long Capacity
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return capacity; }
    }

    public long Count
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return count; }
    }

    public bool None
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return count == 0; }
      // Setting None to false selects every index; setting it to true clears.
      [MethodImpl(MethodImplOptions.NoInlining)] set { All = !value; }
    }

    public bool NotAll
    {
      // True only for a partial selection, neither empty nor full.
      [MethodImpl(MethodImplOptions.NoInlining)] get { return count < capacity && count > 0; }
    }

    public bool All
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return capacity == count; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (value)
        {
          // Any existing ranges are dropped and replaced by one pair covering the whole capacity;
          // capacity 5 gives [0, 4].
          if (capacity != count)
          {
            if (count != 0)
              Clear();

            selection.Add(0);
            selection.Add(capacity - 1);
            count = capacity;
            version++;
          }
        }
        else
        {
          Clear();
        }
      }
    }

    public bool this[long index]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Valid indices run from 0 to capacity - 1, so index 0 is accepted.
        if (index < 0 || index > capacity - 1)
          throw new IndexOutOfRangeException("Index must be greater than zero and less than capacity.");

        return IndexOf(index) >= 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (index < 0 || index > capacity - 1)
          throw new IndexOutOfRangeException("Index must be greater than zero and less than capacity.");

        if (value)
        {
          // count and version change only when the helper reports a real change, so selecting an
          // already selected index, or clearing an unselected one, is a no-op.
          if (AddToSelection(index))
          {
            count++;
            version++;
          }
        }
        else
        {
          if (RemoveFromSelection(index))
          {
            count--;
            version++;
          }
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Clear()
    {
      if (count != 0)
      {
        selection.Clear();
        count = 0;
        version++;
      }
    }

    /// <summary>
    /// Returns false when index is already selected: a search hit means index equals a range bound,
    /// and an odd insertion point means it lies strictly inside a range.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool AddToSelection(long index)
    {
      var i = selection.BinarySearch(index);
      if (i >= 0)
        return false;

      i = ~i;

      // Index lies past every range, so the last range is extended when it ends at index - 1;
      // otherwise a single-index pair is appended.
      if (i == selection.Count)
      {
        if (selection.Count > 0)
        {
          var j = selection.Count - 1;
          if (selection[j] == index - 1)
          {
            selection[j]++;
            return true;
          }
        }

        selection.Add(index);
        selection.Add(index);
      }
      else
      {
        if (i > 0 && i % 2 == 1)
          return false;

        // Index falls in a gap between ranges. It joins the range ending at index - 1, which may
        // also absorb the next range, or else the range starting at index + 1, or else becomes a
        // new pair at the even insertion point i. For [2,3, 6,8], adding 4 gives [2,4, 6,8], and
        // adding 5 next gives [2,8].
        if (index > 0)
        {
          var j = IndexOf(index - 1);
          if (j >= 0)
          {
            MergeAfter(j);
            return true;
          }
        }

        if (index < capacity - 1)
        {
          var j = IndexOf(index + 1);
          if (j >= 0)
          {
            MergeBefore(j);
            return true;
          }
        }

        selection.Insert(i, index);
        selection.Insert(i, index);
      }

      return true;
    }

    /// <summary>
    /// Handles the range that holds index. A single-index pair is removed, and a bound equal to
    /// index moves inward. An interior index splits the range, so [2,8] minus 5 becomes [2,4, 6,8].
    /// Returns false when index is not selected.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool RemoveFromSelection(long index)
    {
      int i = IndexOf(index);
      if (i < 0)
        return false;

      if (selection[i] == selection[i + 1])
      {
        selection.RemoveAt(i + 1);
        selection.RemoveAt(i);
      }
      else if (index == selection[i])
        selection[i]++;
      else if (index == selection[i + 1])
        selection[i + 1]--;
      else
      {
        selection.Insert(i + 1, index - 1);
        selection.Insert(i + 2, index + 1);
      }

      return true;
    }

    /// <summary>
    /// Extends the range starting at position i by one. When that closes a one-index gap to the
    /// next range, the old end and the next start are removed, so the two ranges become one pair.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MergeAfter(int i)
    {
      long mergedTo = selection[i + 1] + 1;

      int j = i + 2;
      if (j < selection.Count - 1 && mergedTo == selection[j] - 1)
      {
        selection.RemoveAt(j);
        selection.RemoveAt(j - 1);
      }
      else
        selection[i + 1] = mergedTo;
    }

    /// <summary>
    /// Mirrors MergeAfter: it lowers the start at position i by one. If that meets the previous
    /// range's end at i - 1, both inner bounds are removed to join the ranges.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MergeBefore(int i)
    {
      long mergedFrom = selection[i] - 1;

      int j = i - 1;
      if (j > 0 && mergedFrom == selection[j] + 1)
      {
        selection.RemoveAt(i);
        selection.RemoveAt(j);
      }
      else
        selection[i] = mergedFrom;
    }

    /// <summary>
    /// Returns the list position of the start of the range containing index, or -1. An exact hit on
    /// an odd position is a range end, so it steps back to the start. On a miss, an odd insertion
    /// point lies inside a range and an even one between ranges. For [2,5, 9,9], 4 gives insertion
    /// point 1 and returns 0, while 7 gives 2 and returns -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private int IndexOf(long index)
    {
      var result = selection.BinarySearch(index);

      if (result >= 0)
      {
        if (result > 0 && result % 2 == 1)
          result--;
      }
      else
      {
        result = ~result;
        if (result == selection.Count || result == 0 || result % 2 == 0)
          result = -1;
        else
          result--;
      }

      return result;
    }

    /// <summary>
    /// Rewrites the pairs in place as the gaps between them, each running from the previous end + 1
    /// to the current start - 1. For capacity 10, [2,3, 6,7] becomes [0,1, 4,5, 8,9], and count
    /// goes from 4 to 6.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Invert()
    {
      if (selection.Count == 0)
      {
        selection.Add(0);
        selection.Add(capacity - 1);
      }
      else if (selection.Count == 2 && selection[0] == 0 && selection[1] == capacity - 1)
      {
        selection.Clear();
      }
      else
      {
        long prev = -1;
        int offset = 0;

        for (int i = 0; i < selection.Count; i += 2)
        {
          long from = selection[i], to = selection[i + 1];

          // A first range starting at 0 leaves no leading gap. Offset -2 then writes every gap one
          // pair earlier, which never overtakes the read at i, and the spare last pair is reused
          // for the trailing gap or removed.
          if (i == 0 && from == 0)
            offset = -2;
          else
          {
            selection[i + offset] = prev + 1;
            selection[i + 1 + offset] = from - 1;
          }

         prev = to;
        }

        long last = capacity - 1;
        if (prev != last)
        {
          if (offset == 0)
          {
            selection.Add(prev + 1);
            selection.Add(last);
          }
          else
          {
            selection[selection.Count - 2] = prev + 1;
            selection[selection.Count - 1] = last;
          }
        }
        else if (offset != 0)
          selection.RemoveRange(selection.Count - 2, 2);
      }

      count = capacity - count;
      version++;
    }

    /// <summary>
    /// Copies the ranges and count; the clone's version starts at zero, independent of this one.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Selection Clone()
    {
      Selection result = new Selection(capacity, false);
      result.selection.AddRange(selection);
      result.count = count;
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    object ICloneable.Clone()
    {
      return Clone();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator<long> GetEnumerator()
    {
      return new SelectionEnumerator(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// index holds the list position of the current range's start and current the last yielded
    /// value; both are -1 until the first MoveNext.
    /// </summary>
    private sealed class SelectionEnumerator : IEnumerator<long>
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal SelectionEnumerator(Selection selection)
      {
        this.selection = selection;
        Reset();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Dispose()
      {
        selection = null;
      }

      public long Current
      {
        [MethodImpl(MethodImplOptions.NoInlining)] get { return current; }
      }

      object IEnumerator.Current
      {
        [MethodImpl(MethodImplOptions.NoInlining)] get { return current; }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool MoveNext()
      {
        // version is captured at Reset, so any change to the selection after that makes MoveNext
        // throw.
        if (version != selection.version)
          throw new InvalidOperationException("The selection has been changed during enumeration.");

        if (selection.selection.Count == 0)
          return false;

        // The first call yields the first range start. Later calls step current up to the range
        // end, then jump two positions to the next start, returning false past the last pair.
        if (index == -1)
        {
          index++;
          current = selection.selection[index];
        }
        else if (current < selection.selection[index + 1])
          current++;
        else
        {
          index += 2;
          if (index >= selection.selection.Count)
            return false;

          current = selection.selection[index];
        }

        return true;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Reset()
      {
        version = selection.version;
        index = -1;
        current = -1;
      }

      private int version;
      private Selection selection;
      private long current;
      private int index;
    }

    private int version;
    private long capacity;
    private long count;
    private List<long> selection;
  }
}
