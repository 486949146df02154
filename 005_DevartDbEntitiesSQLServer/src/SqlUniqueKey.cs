/*
 * Models a unique key constraint; SqlPrimaryKey reuses it and changes only the entity type. A
 * key's columns come from its backing unique index in one of two ways. CopyColumnsFromIndex builds
 * a fixed, read-only copy of the index's key columns. CreateWindowForColumns instead installs a
 * window that filters the index's live Columns through IsNotIncludedColumn. The index is
 * referenced by ID, resolved on first IndexRef read through the Indexes part of this key's parent,
 * and then cached.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  public class SqlUniqueKey : SqlGenericEntity
  {
    #region Constructor

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlUniqueKey()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// These overrides are sealed, so SqlPrimaryKey exposes exactly the same parts.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal sealed override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "IsSystemNamed":
        case "Columns":
          return true;
      }

      return base.OverrideIsPartSupported(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal sealed override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "IsSystemNamed":
          return _IsSystemNamed != null;
        case "Columns":
          return _Columns != null;
      }

      return base.OverrideIsPartAvailable(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal sealed override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "IsSystemNamed":
          return _IsSystemNamed.Value;
        case "Columns":
          return _Columns;
      }

      return base.OverrideGetPart(partName);
    }

    /// <summary>
    /// The index must be non-null and unique. Example: an index with key columns A and B plus
    /// included column C yields a new collection holding two fresh entries, for A and B.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void CopyColumnsFromIndex(SqlRelationalIndex index)
    {
      if (index == null)
        throw new ArgumentNullException("index");
      if (!index.IsUnique)
        throw new ArgumentException(SqlEntitiesSR.IndexMustBeUnique, "index");

      IDbEntityCollection _indexColumns = index.Columns;
      // Capacity is the full index column count; the copy holds fewer entries when included
      // columns are skipped.
      DbEntityCollection target = new DbEntityCollection(_indexColumns.Count);
      // The collection stays writable only while it is filled, and is locked before being
      // published as Columns.
      target.IsReadOnly = false;

      for (int i = 0; i < _indexColumns.Count; ++i)
      {
        SqlIndexColumn source = (SqlIndexColumn)_indexColumns[i];
        // Included columns are stored in the index but are not part of the key, so they are
        // skipped. On servers without included columns every column is a key column.
        if (!source.IsPartSupported("IsIncluded") || !source.IsIncluded)
        {
          SqlIndexColumn iColumn = new SqlIndexColumn();
          // Each copy belongs to this key, not to the index. It takes the source's server info so
          // its part-support checks give the same answers. The column link is copied by ID, which
          // also clears any cached column.
          iColumn.Parent = this;
          iColumn.ServerInfo = source.ServerInfo;
          iColumn.SortOrder = source.SortOrder;
          // Set explicitly so the IsIncluded part is available on every copy, even when the source
          // lacks it.
          iColumn.IsIncluded = false; 
          iColumn.ParentColumnID = source.ParentColumnID;
          target.Add(iColumn);
        }
      }
      target.IsReadOnly = true;

      Columns = target;
    }

    /// <summary>
    /// Goes through IndexRef, so it throws PartNotAvailableException when no index ID has been set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private IDbEntityCollection GetUniqueIndexColumns()
    {
      return IndexRef.Columns;
    }

    /// <summary>
    /// Created on the first CreateWindowForColumns call and then shared by all keys.
    /// </summary>
    private static DbEntityPredicate _IncludedColumnPredicate;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsNotIncludedColumn(IDbEntity entity)
    {
      // Same rule as the loop in CopyColumnsFromIndex: a column is kept unless the server supports
      // IsIncluded and the column is marked as included.
      return !entity.IsPartSupported("IsIncluded") || !((SqlIndexColumn)entity).IsIncluded;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void CreateWindowForColumns()
    {
      FindBaseCollectionDelegate findBaseCollectionDelegate = new FindBaseCollectionDelegate(GetUniqueIndexColumns);
      if (_IncludedColumnPredicate == null)
        _IncludedColumnPredicate = IsNotIncludedColumn;

      IDbEntityCollection windowColumns = new DbEntityCollectionWindow(findBaseCollectionDelegate, _IncludedColumnPredicate);
      _Columns = windowColumns;
    }

    #endregion

    #region Properies

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "UniqueKey"; }
    }

    /// <summary>
    /// Unique keys report no owner part.
    /// </summary>
    public override bool IsOwnerSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }

    public bool IsSystemNamed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref _IsSystemNamed, "IsSystemNamed"); } 
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _IsSystemNamed = value; }
    }

    public IDbEntityCollection Columns
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Columns, "Columns"); } 
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Columns = value; }
    }

    public SqlRelationalIndex IndexRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // After the first successful lookup the index is cached, so later reads skip the search.
        if (_IndexRef != null)
          return _IndexRef;

        // Only a negative ID throws here. Unlike SqlIndexColumn, zero gets no special meaning and
        // is looked up like any other ID.
        if (_UniqueIndexId < 0)
          throw new PartNotAvailableException("IndexRef", this);

        IDbEntity owner = Parent;
        // This key's parent must expose an Indexes part that is an entity collection holding
        // SqlRelationalIndex entities.
        IDbEntityCollection uniqueIndices = (IDbEntityCollection)owner.GetPart("Indexes");
        IDbEntity index = uniqueIndices.GetEntityByID(_UniqueIndexId);
        if (index == null)
          throw new DbEntityNotFoundException(_UniqueIndexId, String.Format(SqlEntitiesSR.EntityNotFoundByID, "Index", _UniqueIndexId));

        _IndexRef = (SqlRelationalIndex)index;
        return _IndexRef;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        if (value != null)
        {
          // The index's ID must be available; it is cast to int and stored so the reference can be
          // resolved again later.
          if (!value.IsPartAvailable("ID"))
            throw new InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          _UniqueIndexId = (int)value.ID;
        }
        _IndexRef = value;
      }
    }

    internal int UniqueIndexId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _UniqueIndexId; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Clearing the cached index makes the next IndexRef read look up the new ID.
        _UniqueIndexId = value;
        _IndexRef = null;
      }
    }

    #endregion

    private IDbEntityCollection _Columns;
    private bool? _IsSystemNamed;
    private SqlRelationalIndex _IndexRef;
    /// <summary>
    /// -1 marks the index reference as not loaded, so IndexRef throws until an ID or an index is
    /// assigned.
    /// </summary>
    private int _UniqueIndexId = -1;
  }

  /// <summary>
  /// Has the same parts and column behaviour as SqlUniqueKey; only EntityType differs.
  /// </summary>
  public sealed class SqlPrimaryKey : SqlUniqueKey
  {
    #region Constructor

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlPrimaryKey()
    {
    }

    #endregion

    #region Properies

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "PrimaryKey"; }
    }

    #endregion

  }
}
