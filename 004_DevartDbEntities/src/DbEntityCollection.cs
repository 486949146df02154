using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities {
  /// <summary>
  ///   Represents a strongly typed collection of <see cref="IDbEntity" /> objects that can be individually accessed by
  ///   index or by <see cref="IDbEntity.ID" />.
  /// </summary>
  /// <seealso cref="ReadOnlyCollection{T}" />
  /// <seealso cref="List{T}" />
  /// <seealso cref="IDbEntity" />
  [DebuggerDisplay("List of {innerList.Count} entities")]
  public sealed class DbEntityCollection : IDbEntityCollection, IList<IDbEntity> {
    #region Fields

    /// <summary>
    /// This list holds the entities in order; nulls and duplicate references are allowed here.
    /// </summary>
    private List<IDbEntity> FInnerList;

    /// <summary>
    /// This counter is incremented on every successful mutation. The ID dictionary compares against
    /// it to decide whether to rebuild.
    /// </summary>
    private int FVersion;

    /// <summary>
    /// The dictionary is built lazily on the first ID lookup and rebuilt from scratch whenever the
    /// version has moved.
    /// </summary>
    private Dictionary<long, IDbEntity> FIDDictionary;

    private int FIDListVersion;

    /// <summary>
    /// A new collection starts read-only: every mutator throws until an internal caller clears this
    /// flag.
    /// </summary>
    private bool FReadOnlyCollection = true;

    #endregion

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityCollection" /> class.
    /// </summary>
    public DbEntityCollection() {
      FInnerList = new List<IDbEntity>();
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityCollection" /> class that is empty and has the
    ///   specified initial capacity.
    /// </summary>
    /// <param name="capacity">The number of elements that the new list can initially store.</param>
    public DbEntityCollection(int capacity) {
      FInnerList = new List<IDbEntity>(capacity);
    }

    #endregion

    /// <summary>
    /// This exposes the mutation counter to code in this assembly, so it can detect changes since
    /// an earlier read.
    /// </summary>
    internal int Version {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return FVersion; }
    }

    private void UpdateIDList() {
      // There is nothing to rebuild when no mutation happened since the last successful build.
      if (FVersion == FIDListVersion)
        return;
      if (FIDDictionary == null)
        FIDDictionary = new Dictionary<long, IDbEntity>();
      else
        FIDDictionary.Clear();
      for (int i = 0; i < FInnerList.Count; i++) {
        IDbEntity entity = FInnerList[i];
        // Null entries and entities without an ID part are left out, so GetEntityByID can never
        // return them.
        if (entity == null || !entity.IsPartSupported("ID")) continue;
        // An entity that supports ID but has none set throws PartNotAvailableException here, which
        // aborts the rebuild.
        long objID = entity.ID;
        try {
          // Two entities with the same ID become InvalidOperationException. The dictionary is left
          // partly filled and the version is not marked current, so the next lookup retries.
          FIDDictionary.Add(objID, entity);
        }
        catch (ArgumentException ex) {
          throw new InvalidOperationException(string.Format(DbEntitiesSR.EntitiesHaveSameID, objID), ex);
        }
      }

      FIDListVersion = FVersion;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckReadOnly() {
      if (FReadOnlyCollection)
        throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
    }

    #region IList<IDbEntity>

    /// <summary>
    ///   Searches for the specified object and returns the zero-based index of the first occurrence within the entire
    ///   <see cref="DbEntityCollection" />.
    /// </summary>
    /// <param name="item">The object to locate in the <see cref="DbEntityCollection" />.</param>
    /// <returns>
    ///   The zero-based index of the first occurrence of item within the entire <see cref="DbEntityCollection" />, if
    ///   found; otherwise, -1.
    /// </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int IndexOf(IDbEntity item) {
      return FInnerList.IndexOf(item);
    }

    /// <summary>
    ///   Inserts an element into the <see cref="DbEntityCollection" /> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which item should be inserted.</param>
    /// <param name="item">The object to insert.</param>
    /// <exception cref="InvalidOperationException">The collection is read-only.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Insert(int index, IDbEntity item) {
      CheckReadOnly();
      FInnerList.Insert(index, item);
      // Bumping the version makes the next ID lookup rebuild the dictionary.
      FVersion++;
    }

    /// <summary>
    ///   Removes the element at the specified index of the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    /// <exception cref="InvalidOperationException">The collection is read-only.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveAt(int index) {
      CheckReadOnly();
      FInnerList.RemoveAt(index);
      FVersion++;
    }

    /// <summary>
    ///   Gets or sets the element at the specified index.
    /// </summary>
    /// <value>The element at the specified index.</value>
    /// <exception cref="InvalidOperationException">The collection is read-only.</exception>
    public IDbEntity this[int index] {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return FInnerList[index]; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        CheckReadOnly();
        FInnerList[index] = value;
        // Replacing an element can change which ID maps to what, so the version moves even if the
        // same reference is stored.
        FVersion++;
      }
    }

    #endregion

    #region ICollection<IDbEntity>

    /// <summary>
    ///   Adds an object to the end of the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <param name="item">The object to be added to the end of the <see cref="DbEntityCollection" />.</param>
    /// <exception cref="InvalidOperationException">The collection is read-only.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Add(IDbEntity item) {
      CheckReadOnly();
      FInnerList.Add(item);
      FVersion++;
    }

    /// <summary>
    ///   Removes all elements from the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <exception cref="InvalidOperationException">The collection is read-only.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Clear() {
      CheckReadOnly();
      FInnerList.Clear();
      FVersion++;
      // Clearing the dictionary is not needed for correctness, since the version bump already
      // forces a rebuild. It only drops stale references early.
      if (FIDDictionary != null)
        FIDDictionary.Clear();
    }

    /// <summary>
    ///   Determines whether an element is in the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <param name="item">The object to locate in the <see cref="DbEntityCollection" />.</param>
    /// <returns>
    ///   <see langword="true" /> if item is found in the <see cref="DbEntityCollection" />; otherwise,
    ///   <see langword="false" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Contains(IDbEntity item) {
      return FInnerList.Contains(item);
    }

    /// <summary>
    ///   Copies the entire <see cref="DbEntityCollection" /> to a compatible one-dimensional array, starting at the
    ///   specified index of the target array.
    /// </summary>
    /// <param name="array">
    ///   The one-dimensional <see cref="IDbEntity" /> array that is the destination of the elements copied from the
    ///   <see cref="DbEntityCollection" />. The array must have zero-based indexing.
    /// </param>
    /// <param name="arrayIndex">
    ///   The zero-based index in array at which copying begins.
    /// </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyTo(IDbEntity[] array, int arrayIndex) {
      FInnerList.CopyTo(array, arrayIndex);
    }

    /// <summary>
    ///   Gets the number of elements actually contained in the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <value>Returns the number of elements actually contained in the <see cref="DbEntityCollection" />.</value>
    public int Count {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return FInnerList.Count; }
    }

    /// <summary>
    ///   Gets a value indicating whether the <see cref="DbEntityCollection" /> is read-only.
    /// </summary>
    /// <value>
    ///   <see langword="true" /> if the <see cref="DbEntityCollection" /> is read-only; otherwise,
    ///   <see langword="false" />. <see langword="true" /> by default.
    /// </value>
    public bool IsReadOnly {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return FReadOnlyCollection; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { FReadOnlyCollection = value; }
    }

    /// <summary>
    ///   Removes the first occurrence of a specific object from the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <param name="item">The object to remove from the <see cref="DbEntityCollection" />.</param>
    /// <returns>
    ///   <see langword="true" /> if item is successfully removed from the <see cref="DbEntityCollection" />; otherwise,
    ///   <see langword="false" />.
    /// </returns>
    /// <exception cref="InvalidOperationException">The collection is read-only.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Remove(IDbEntity item) {
      CheckReadOnly();
      bool result;
      // Only an actual removal bumps the version, so a failed Remove keeps the cached ID
      // dictionary valid.
      if (result = FInnerList.Remove(item))
        FVersion++;
      return result;
    }

    #endregion

    #region IEnumerable<IDbEntity>

    /// <summary>
    ///   Returns an enumerator that iterates through the <see cref="DbEntityCollection" />.
    /// </summary>
    /// <returns>
    ///   An <see cref="IEnumerator{IDbEntity}" /> that can be used to iterate through the
    ///   <see cref="DbEntityCollection" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator<IDbEntity> GetEnumerator() {
      // This is the list's own enumerator, so mutating the collection during enumeration throws.
      return FInnerList.GetEnumerator();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator IEnumerable.GetEnumerator() {
      return ((IEnumerable)FInnerList).GetEnumerator();
    }

    #endregion

    #region IDbEntityCollection

    #region IDbEntityCollection Access Methods

    /// <summary>
    ///   Gets the first occurrence of the entity in the <see cref="DbEntityCollection" /> that has the specified ID.
    /// </summary>
    /// <param name="id">The entity ID.</param>
    /// <returns>
    ///   The first occurrence of the entity in the <see cref="DbEntityCollection" /> that has the specified ID.
    ///   <see langword="null" /> if such an entity does not exist in the <see cref="DbEntityCollection" />.
    /// </returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IDbEntity GetEntityByID(long id) {
      // Lookups first rebuild the ID index if the collection changed. That can throw for duplicate
      // or unset IDs.
      UpdateIDList();
      IDbEntity result;
      // The dictionary may still be null when no rebuild has ever been completed.
      if (FIDDictionary != null && FIDDictionary.TryGetValue(id, out result))
        return result;
      return null;
    }

    /// <summary>
    ///   Searches for an entity that matches the conditions defined by the specified predicate and returns the first
    ///   occurrence within the entire list.
    /// </summary>
    /// <param name="match">The delegate that defines the conditions of the entity to search for.</param>
    /// <returns>
    ///   The first entity that matches the conditions defined by the specified predicate, if found; otherwise,
    ///   <see langword="null" />.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="match" /> is <see langword="null" />.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IDbEntity Find(Predicate<IDbEntity> match) {
      // A null predicate is passed straight to List.Find, which throws ArgumentNullException.
      return FInnerList.Find(match);
    }

    #endregion

    #endregion
  }
}
