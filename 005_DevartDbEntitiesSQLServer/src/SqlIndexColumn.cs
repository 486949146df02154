/*
 * Describes one column entry of an index: its sort order, whether it is an included (non-key)
 * column, a partition ordinal, and a link to the table column it covers. Parts follow the base
 * entity pattern. OverrideIsPartSupported says whether a part exists on this server,
 * OverrideIsPartAvailable says whether its value has been loaded, and OverrideGetPart returns the
 * stored value. The column link is kept as a numeric ID and resolved only when ColumnRef is read,
 * by going two parent levels up and looking the ID up in that entity's Columns part.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlIndexColumn : SqlGenericEntity
  {
    #region Constructor

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlIndexColumn()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// SortOrder is always supported, but IsIncluded is supported only when the server-version
    /// check passes, so callers test IsPartSupported("IsIncluded") before reading it, as
    /// SqlUniqueKey does.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "SortOrder":
          return true;
        case "IsIncluded":
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
      }

      return base.OverrideIsPartSupported(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "SortOrder":
          // A part counts as available once its nullable backing field has been set through the
          // internal setter; a field still at null leaves the part unavailable.
          return _SortOrder != null;
        case "IsIncluded":
          return _IsIncluded != null;
      }

      return base.OverrideIsPartAvailable(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "SortOrder":
          return _SortOrder;
        case "IsIncluded":
          return _IsIncluded.Value;
      }

      return base.OverrideGetPart(partName);
    }

    #endregion

    #region Properies

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "IndexColumn"; }
    }

    /// <summary>
    /// Index column entries carry no name of their own; the column they cover is reached through
    /// ColumnRef.
    /// </summary>
    protected internal override bool IsNameSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }

    public SortOrder SortOrder
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SortOrder>(ref _SortOrder, "SortOrder"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _SortOrder = value; }
    }

    public bool IsIncluded
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref _IsIncluded, "IsIncluded"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _IsIncluded = value; }
    }

    public int PartitionOrdinal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<int>(ref _PartitionOrdinal, "PartitionOrdinal"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _PartitionOrdinal = value; }
    }

    public SqlColumn ColumnRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (_ColumnRef != null)
          return _ColumnRef;

        // _ParentColumnID encodes three states: negative (the default -1) means not loaded and
        // throws, zero means no referenced column and yields null, and a positive value is looked
        // up.
        if (_ParentColumnID < 0)
          throw new PartNotAvailableException("ColumnRef", this);
        else if (_ParentColumnID == 0)
          return null;

        // Goes two parent levels up from this entry; that entity must expose a Columns part
        // holding an entity collection.
        IDbEntity owner = Parent;
        IDbEntity table = owner.Parent;
        IDbEntityCollection columns = (IDbEntityCollection)table.GetPart("Columns");
        IDbEntity column = columns.GetEntityByID(_ParentColumnID);
        // The found column is not stored in _ColumnRef, so each read repeats this lookup unless
        // the setter supplied the column directly.
        if (column == null)
          throw new DbEntityNotFoundException(_ParentColumnID, String.Format(SqlEntitiesSR.EntityNotFoundByID, "Column", _ParentColumnID));

        return (SqlColumn)column;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        // Assigning a column records its ID, which must be available. Assigning null leaves the
        // old ID in place, so a later read resolves that ID again.
        if (value != null)
        {
          if (!value.IsPartAvailable("ID"))
            throw new InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          _ParentColumnID = (int)value.ID;
        }
        _ColumnRef = value;
      }
    }

    internal int ParentColumnID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _ParentColumnID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Dropping the cached column makes the next ColumnRef read resolve the new ID instead of
        // returning a stale object.
        _ParentColumnID = value;
        _ColumnRef = null;
      }
    }

    #endregion

    private SortOrder? _SortOrder;
    private bool? _IsIncluded;
    private SqlColumn _ColumnRef;
    private int? _PartitionOrdinal;
    /// <summary>
    /// -1 marks the link as not loaded, so ColumnRef throws until an ID or a column is assigned.
    /// </summary>
    private int _ParentColumnID = -1;
  }
}
