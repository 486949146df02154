/*
 * Presents a filtered, read-only window over a DbEntityCollection. The base collection is either
 * given directly or looked up through a delegate on every access, and the entities that pass a
 * predicate are copied into a private cached collection. Every read member first calls
 * EnsureBaseCollection, which resolves the base, compares its Version with the version the cache
 * was built from, and rebuilds only when they differ. Every mutating member throws
 * InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities
{
  #region DbEntityCollectionWindow

  /// <summary>
  /// Supplies the base collection on demand. It is called on each read and on each IsAvailable
  /// check, so it may return a different instance each time.
  /// </summary>
  public delegate IDbEntityCollection FindBaseCollectionDelegate();
  /// <summary>
  /// Decides whether an entity from the base collection appears in the window.
  /// </summary>
  public delegate bool DbEntityPredicate(IDbEntity entity);

  public sealed class DbEntityCollectionWindow : IDbEntityCollection
  {
    private DbEntityCollection _baseCollection;
    private FindBaseCollectionDelegate _findDelegate;
    private DbEntityPredicate _entityPredicate;

    /// <summary>
    /// Filtered copy of the base collection, writable only while EnsureBaseCollection rebuilds it.
    /// </summary>
    private DbEntityCollection _internalCollection = new DbEntityCollection();
    /// <summary>
    /// Version of the base collection that the cache was built from. The value -1 is the 'not
    /// built' marker.
    /// </summary>
    private int _internalCollectionVersion = -1;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DbEntityCollectionWindow(IDbEntityCollection baseCollection, DbEntityPredicate entityPredicate)
    {
      if (baseCollection == null) 
        throw new ArgumentNullException("baseCollection");

      if (entityPredicate == null)
        throw new ArgumentNullException("entityPredicate");

      // Only the concrete DbEntityCollection is accepted, because rebuilding relies on its
      // Version.
      _baseCollection = baseCollection as DbEntityCollection;
      if (_baseCollection == null)
        throw new ArgumentException("The 'baseCollection' must be of 'DbEntityCollection'.", "baseCollection");

      _entityPredicate = entityPredicate;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DbEntityCollectionWindow(FindBaseCollectionDelegate findDelegate, DbEntityPredicate entityPredicate)
    {
      if (findDelegate == null)
        throw new ArgumentNullException("findDelegate");

      if (entityPredicate == null)
        throw new ArgumentNullException("entityPredicate");

      // With this constructor the base collection stays unresolved until the first read or
      // IsAvailable check.
      _findDelegate = findDelegate;
      _entityPredicate = entityPredicate;
    }

    /// <summary>
    /// Resolves the base collection without throwing, and returns false when the delegate throws,
    /// returns null or returns another collection type.
    /// </summary>
    public bool IsAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get { return FindBaseCollection(false); } }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool FindBaseCollection(bool throwError)
    {
      // A window built from a fixed collection can never change its base, so a null check is
      // enough.
      if (_findDelegate == null)
        return _baseCollection != null;

      IDbEntityCollection collection;
      try
      {
        collection = _findDelegate();
      }
      catch
      {
        if (throwError) throw;
        return false;
      }

      if (collection == null)
      {
        if (throwError)
          throw new InvalidOperationException("Find delegate must not return NULL.");

        return false;
      }

      if (!(collection is DbEntityCollection))
      {
        if (throwError)
          throw new InvalidOperationException("The 'findDelegate' must return an object of 'DbEntityCollection'.");

        return false;
      }

      // A new base instance could carry the same Version number as the old one, so the cache is
      // invalidated explicitly. For example, if the old base is at Version 5 and is replaced by
      // another base also at 5, the stale entities would otherwise be kept.
      if (_baseCollection != null && !ReferenceEquals(_baseCollection, collection))
        _internalCollectionVersion = -1;

      _baseCollection = (DbEntityCollection)collection;
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void EnsureBaseCollection()
    {
      // Passes true so that each read throws, rather than silently using an unresolved base.
      FindBaseCollection(true);

      if (_baseCollection.Version != _internalCollectionVersion)
      {
        // The cache stays read-only between rebuilds; it is unlocked here and relocked in finally
        // even if the predicate throws.
        _internalCollection.IsReadOnly = false;
        try
        {
          _internalCollection.Clear();

          for (int i = 0; i < _baseCollection.Count; i++)
          {
            IDbEntity entity = _baseCollection[i];
            if (_entityPredicate(entity))
              _internalCollection.Add(entity);
          }
        }
        finally
        {
          _internalCollection.IsReadOnly = true;
        }
        // This is set only after a complete rebuild, so if the predicate throws, the versions
        // still differ and the next read retries.
        _internalCollectionVersion = _baseCollection.Version;
      }
    }

    #region IDbEntityCollection Members

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int IndexOf(IDbEntity item)
    {
      EnsureBaseCollection();
      return _internalCollection.IndexOf(item);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Insert(int index, IDbEntity item)
    {
      throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveAt(int index)
    {
      throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
    }

    public IDbEntity this[int index]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        EnsureBaseCollection();
        // The index counts filtered entries, not base ones. For example, if only base entries 0
        // and 2 pass, window[1] is base[2].
        return _internalCollection[index];
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Add(IDbEntity item)
    {
      throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Clear()
    {
      throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Contains(IDbEntity item)
    {
      EnsureBaseCollection();
      return _internalCollection.Contains(item);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyTo(IDbEntity[] array, int arrayIndex)
    {
      EnsureBaseCollection();
      _internalCollection.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        EnsureBaseCollection();
        return _internalCollection.Count;
      }
    }

    public bool IsReadOnly
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Always true, whatever the base collection's own setting.
        return true;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Remove(IDbEntity item)
    {
      throw new InvalidOperationException(DbEntitiesSR.ReadOnlyCollection);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator<IDbEntity> GetEnumerator()
    {
      EnsureBaseCollection();
      return _internalCollection.GetEnumerator();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      EnsureBaseCollection();
      return ((System.Collections.IEnumerable)_internalCollection).GetEnumerator();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IDbEntity GetEntityByID(long id)
    {
      EnsureBaseCollection();
      // Searches only the entities that passed the predicate, so an ID that exists in the base but
      // was filtered out is not found here.
      return _internalCollection.GetEntityByID(id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IDbEntity Find(Predicate<IDbEntity> match)
    {
      EnsureBaseCollection();
      return _internalCollection.Find(match);
    }

    #endregion
  }

  #endregion
}
