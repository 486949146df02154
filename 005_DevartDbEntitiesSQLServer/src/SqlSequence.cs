/*
 * Describes a sequence as a set of optional named parts. Each value field is nullable, and null
 * means the part has not been filled in. The typed getters pass their field and part name to
 * GetPartValue. The setters store values directly, which makes OverrideIsPartAvailable report the
 * part as present. The data type is kept as a system ID and a user ID, and TypeRef resolves it
 * lazily from the Types collection of the parent database or of that database's parent, caching
 * the result until either ID changes. The part name strings in the properties and in the three
 * override switches must match exactly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Data.SqlTypes;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// An object that describes a SQL Server sequence.
  /// </summary>
  public sealed class SqlSequence : SqlSchemaEntity
  {
    #region EntityType

    /// <summary>
    /// Returns a fixed entity type name.
    /// </summary>
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Sequence"; }
    }
    #endregion

    #region MinimumServerVersion

    /// <summary>
    /// Gets the minimum version of SQL Server required to use SqlSequence.
    /// </summary>
    protected override Version MinimumServerVersion
    {
      // Sequences report SQLServer2011Min as their minimum server version.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2011Min; }
    }
    #endregion

    #region Part members

    #region StartValue

    /// <summary>
    /// Null until a value is assigned; the same null-means-unset rule holds for every nullable
    /// backing field in this region.
    /// </summary>
    private SqlDecimal? __StartValue;

    /// <summary>
    /// Gets the Sequence start value.
    /// </summary>
    public SqlDecimal StartValue
    {
      // The string passed here is the part name and must equal the "StartValue" case in the
      // override switches below.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDecimal>(ref __StartValue, "StartValue"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __StartValue = value; }
    }
    #endregion

    #region Increment

    private SqlDecimal? __Increment;

    /// <summary>
    /// Gets the Sequence increment value.
    /// </summary>
    public SqlDecimal Increment
    {
      // Passes the field by reference together with its part name, like every part getter in this
      // class.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDecimal>(ref __Increment, "Increment"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __Increment = value; }
    }
    #endregion

    #region MinValue

    private SqlDecimal? __MinValue;

    /// <summary>
    /// Gets the Sequence minimum value.
    /// </summary>
    public SqlDecimal MinValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDecimal>(ref __MinValue, "MinValue"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __MinValue = value; }
    }
    #endregion

    #region MaxValue

    private SqlDecimal? __MaxValue;

    /// <summary>
    /// Gets the Sequence maximum value.
    /// </summary>
    public SqlDecimal MaxValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDecimal>(ref __MaxValue, "MaxValue"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __MaxValue = value; }
    }
    #endregion

    #region CurValue

    private SqlDecimal? __CurValue;

    /// <summary>
    /// Gets the Sequence current value.
    /// </summary>
    public SqlDecimal CurValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDecimal>(ref __CurValue, "CurValue"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __CurValue = value; }
    }
    #endregion

    #region IsCycling

    private bool? __IsCycling;

    /// <summary>
    /// Gets a value indicating whether the Sequence can cycle.
    /// </summary>
    public bool IsCycling
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref __IsCycling, "IsCycling"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __IsCycling = value; }
    }
    #endregion

    #region IsCached

    private bool? __IsCached;

    /// <summary>
    /// Gets a value indicating whether the Sequence is cached.
    /// </summary>
    public bool IsCached
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref __IsCached, "IsCached"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __IsCached = value; }
    }
    #endregion

    #region CacheSize

    private int? __CacheSize;

    /// <summary>
    /// Gets the Sequence cache size.
    /// </summary>
    public int CacheSize
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<int>(ref __CacheSize, "CacheSize"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __CacheSize = value; }
    }
    #endregion

    #region Precision

    private int? __Precision;

    /// <summary>
    /// Gets the Sequence precision.
    /// </summary>
    public int Precision
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<int>(ref __Precision, "Precision"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __Precision = value; }
    }
    #endregion

    #region IsExhausted

    private bool? __IsExhausted;

    /// <summary>
    /// Gets a value indicating whether the Sequence is exhausted.
    /// </summary>
    public bool IsExhausted
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref __IsExhausted, "IsExhausted"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { __IsExhausted = value; }
    }
    #endregion
    #endregion

    #region TypeRef

    /// <summary>
    /// Both IDs start at -1, which TypeRef treats as not loaded; they are set together by the
    /// TypeRef setter or one at a time through SystemTypeID and UserTypeID.
    /// </summary>
    private int _DataTypeSystemID = -1;
    private int _DataTypeUserID = -1;
    /// <summary>
    /// Cached result of resolving the two IDs; null means TypeRef must look the type up again.
    /// </summary>
    private SqlTypeBase _DataType;

    /// <summary>
    /// References the sequence data type.
    /// </summary>
    public SqlTypeBase TypeRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Once the type has been resolved or assigned, it is returned without any lookup.
        if (_DataType != null)
          return _DataType;

        // A negative ID on either side means the type has not been loaded, so the part is reported
        // as unavailable instead of being searched for.
        if (_DataTypeSystemID < 0 || _DataTypeUserID < 0)
          throw new PartNotAvailableException("TypeRef", this);

        // Equal IDs mark a built-in type. For example, system 5 with user 5 skips the database
        // lookup, while system 5 with user 300 tries the database's own Types first.
        bool isSystem = _DataTypeSystemID == _DataTypeUserID;
        SqlDatabase db = this.FindParent<SqlDatabase>("Database");
        // The database is searched only for user-defined types and only when its Types part has
        // been loaded; a miss falls through to the parent lookup below.
        if (!isSystem && db.IsPartAvailable("Types"))
        {
          IDbEntityCollection types = (IDbEntityCollection)db.GetPart("Types");
          IDbEntity entity = types.GetEntityByID(_DataTypeUserID);
          if (entity != null)
          {
            _DataType = (SqlTypeBase)entity;
            return _DataType;
          }
        }

        // The database's parent is searched next with the same user ID, which resolves built-in
        // types and user types not found in the database.
        IDbEntity schema = db.Parent;
        if (schema.IsPartAvailable("Types"))
        {
          IDbEntityCollection types = (IDbEntityCollection)schema.GetPart("Types");
          IDbEntity entity = types.GetEntityByID(_DataTypeUserID);
          if (entity != null)
          {
            _DataType = (SqlTypeBase)entity;
            return _DataType;
          }
        }

        // Reached when neither collection is loaded or neither holds the user ID; nothing is
        // cached, so a later read repeats the whole search.
        throw new DbEntityNotFoundException(_DataTypeUserID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "DataType", _DataTypeUserID));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        // A non-null type must carry a loaded, non-negative ID and a non-negative system ID,
        // because the getter needs both to resolve the type again after the cache is cleared.
        if ((value) != null)
        {
          if (!value.IsPartAvailable("ID"))
            throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          if (value.ID < 0)
            throw new InvalidOperationException(string.Format(SqlEntitiesSR.TypeIDMustBeGreaterZero, value.ID));
          if (value.SystemTypeID < 0)
            throw new InvalidOperationException(string.Format(SqlEntitiesSR.TypeIDMustBeGreaterZero, value.SystemTypeID));

          _DataTypeUserID = (int)value.ID;
          _DataTypeSystemID = value.SystemTypeID;
        }
        // Assigning null clears only the cache and keeps the previous IDs, so the next read
        // resolves the type from them again.
        _DataType = value;
      }
    }
    #endregion

    #region SystemTypeID

    /// <summary>
    /// For internal use.
    /// </summary>
    internal int SystemTypeID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _DataTypeSystemID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Changing an ID drops the cached type, so TypeRef cannot return an entity that no longer
        // matches the IDs.
        _DataTypeSystemID = value;
        _DataType = null;
      }
    }
    #endregion

    #region UserTypeID

    /// <summary>
    /// For internal use.
    /// </summary>
    internal int UserTypeID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _DataTypeUserID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Same cache reset as in SystemTypeID, for the user side of the pair.
        _DataTypeUserID = value;
        _DataType = null;
      }
    }
    #endregion

    #region Part helpers

    #region OverrideIsPartSupported

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      // Every name listed here is also handled by OverrideIsPartAvailable and OverrideGetPart;
      // other names are passed on to the base class.
      switch (partName)
      {
        case "StartValue":
        case "Increment":
        case "MinValue":
        case "MaxValue":
        case "CurValue":
        case "IsCycling":
        case "IsCached":
        case "CacheSize":
        case "Precision":
        case "IsExhausted":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    #endregion

    #region OverrideIsPartAvailable

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        // A part counts as available only after its setter has stored a value.
        case "StartValue":
          return __StartValue.HasValue;
        case "Increment":
          return __Increment.HasValue;
        case "MinValue":
          return __MinValue.HasValue;
        case "MaxValue":
          return __MaxValue.HasValue;
        case "CurValue":
          return __CurValue.HasValue;
        case "IsCycling":
          return __IsCycling.HasValue;
        case "IsCached":
          return __IsCached.HasValue;
        case "CacheSize":
          return __CacheSize.HasValue;
        case "Precision":
          return __Precision.HasValue;
        case "IsExhausted":
          return __IsExhausted.HasValue;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    #endregion

    #region OverrideGetPart

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        // Nullable.Value throws InvalidOperationException on an unset field, so callers first need
        // a true result from OverrideIsPartAvailable for the same name.
        case "StartValue":
          return __StartValue.Value;
        case "Increment":
          return __Increment.Value;
        case "MinValue":
          return __MinValue.Value;
        case "MaxValue":
          return __MaxValue.Value;
        case "CurValue":
          return __CurValue.Value;
        case "IsCycling":
          return __IsCycling.Value;
        case "IsCached":
          return __IsCached.Value;
        case "CacheSize":
          return __CacheSize.Value;
        case "Precision":
          return __Precision.Value;
        case "IsExhausted":
          return __IsExhausted.Value;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

    #endregion
  }
}
