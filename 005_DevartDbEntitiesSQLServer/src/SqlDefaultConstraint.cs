/*
 * Models a default constraint on a table column: an expression, a flag for a server-generated name
 * and a lazily resolved owning column. The column link is kept as an integer ID plus a cached
 * SqlColumn. Setting the ID clears the cache, and reading ColumnRef resolves the ID through the
 * parent's "Columns" collection. Other part names go to SqlGenericEntity.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Devart.DbEntities.Utils;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents the <c>Default Constraint</c> entity.
  /// </summary>
  public sealed class SqlDefaultConstraint : SqlGenericEntity
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlDefaultConstraint()
    {
    }

    ///<summary>
    /// Indicates that the owner of the <see cref="SqlDefaultConstraint" /> entity is not supported.
    ///</summary>
    public override bool IsOwnerSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }

    #region Simple Properties
    /// <summary>
    /// Indicates the type of <see cref="SqlDefaultConstraint" /> as the class name. <b>EntityType</b> is <b>"DefaultConstraint"</b>
    /// </summary>
    public override string EntityType {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "DefaultConstraint"; }
    }

    /// <summary>
    /// Returns or sets <see cref="SqlDefaultConstraint" /> value.
    /// </summary>    
    public string Expression
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(this.expression, "Expression"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.expression = value; }
    }
    private string expression;

    /// <summary>
    /// Returns true if <see cref="SqlDefaultConstraint" /> is unnamed. Otherwise - false.
    /// </summary>        
    public bool IsSystemNamed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref this.isSystemNamed, "IsSystemNamed"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.isSystemNamed = value; }
    }
    /// <summary>
    /// Nullable so that "not loaded" differs from false; IsSystemNamed availability tests HasValue.
    /// </summary>
    private bool? isSystemNamed;
    #endregion

    #region Complex Reference Properties

    /// <summary>
    ///  Returns or sets the column the <c>Default Constraint</c> belongs to.
    /// </summary>
    public SqlColumn ColumnRef
    {
      // Resolution order: return the cached column if present; throw PartNotAvailableException
      // when the ID is still negative; otherwise look the ID up in the parent entity's "Columns"
      // part and cache the result. For example, after ParentColumnID = 7 the first read calls
      // GetEntityByID(7), and later reads return the cached object without a lookup.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        // already loaded
        if (this.columnRef != null)
          return this.columnRef;
        // no column is set
        else if (this.parentColumnId < 0)
          throw new PartNotAvailableException("ColumnRef", this);
        // look up the column
        else {
          IDbEntity entity = Parent;
          var columns = (IDbEntityCollection) entity.GetPart("Columns");
          var item = columns.GetEntityByID(this.parentColumnId);
          
          // An ID with no matching column raises DbEntityNotFoundException, which carries the
          // missing ID, rather than returning null.
          if (item == null)
            throw new DbEntityNotFoundException(this.parentColumnId, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Column", this.parentColumnId));

          this.columnRef = (SqlColumn)item;
          return this.columnRef;
        }
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        // A non-null column must already have its ID part available so that the ID can be
        // recorded. Assigning null keeps the old ID, so a later read resolves that ID again.
        if (value != null) {
          if (!value.IsPartAvailable("ID"))
            throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));

          this.parentColumnId = (int)value.ID;
        }
        this.columnRef = value;
      }
    }
    private SqlColumn columnRef;

    /// <summary>
    /// This is an int container for SqlColumnID value
    /// </summary>   
    internal int ParentColumnID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.parentColumnId; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        // Clearing the cached column keeps the two representations in step: the next ColumnRef
        // read looks up the new ID.
        this.parentColumnId = value;
        this.columnRef = null;
      }
    }
    private int parentColumnId = -1;

    #endregion

    #region OverridePartSupported / Available / GetPart        
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Expression":
        case "IsSystemNamed":
          return true;
        case "ColumnRef":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return this.expression != null;
        case "IsSystemNamed":
          return this.isSystemNamed.HasValue;
        // Available only when a SqlColumn object is cached, so a constraint holding just a column
        // ID reports ColumnRef as unavailable until the getter has resolved it.
        case "ColumnRef":
          return this.columnRef != null;
      }
      return base.OverrideIsPartAvailable(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return this.expression;
        case "IsSystemNamed":
          // Nullable.Value throws InvalidOperationException when the flag is unset, so this branch
          // depends on availability being checked first.
          return this.isSystemNamed.Value;
        case "ColumnRef":
          return this.columnRef;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion
  }
}
