/*
 * Describes a synonym by two optional parts: the name of the object it points to, and a reference
 * to that object as a SqlServerEntity. Each getter passes its field and part name to GetPartValue,
 * and each internal setter stores the value directly. The override helpers treat a non-null field
 * as an available part and return the fields unchanged. The two values are set independently, so a
 * synonym can have a name without a resolved entity, or the reverse.
 */
#region Using directives

using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// An object that describes a SQL Server synonym.
  /// </summary>
  public sealed class SqlSynonym : SqlSchemaEntity
  {
    #region EntityType

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Synonym"; }
    }
    #endregion

    #region Part members

    #region EntityName

    /// <summary>
    /// Null means the target name has not been loaded.
    /// </summary>
    private string _EntityName;

    /// <summary>
    /// Gets the name of entity, referenced by synonym.
    /// </summary>
    public string EntityName
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
      get { return GetPartValue<string>(_EntityName, "EntityName"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _EntityName = value; }
    }
    #endregion

    #region EntityRef

    /// <summary>
    /// Kept separate from EntityName; setting one neither sets nor checks the other.
    /// </summary>
    private SqlServerEntity _EntityRef;

    /// <summary>
    /// Gets the entity, referenced by synonym.
    /// </summary>
    public SqlServerEntity EntityRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
      get { return GetPartValue<SqlServerEntity>(_EntityRef, "EntityRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _EntityRef = value; }
    }
    #endregion
    #endregion

    #region Part helpers

    #region OverrideIsPartSupported

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      // Both part names must match the strings passed to GetPartValue in the getters; other names
      // fall back to the base class.
      switch (partName)
      {
        case "EntityName":
        case "EntityRef":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    #endregion

    #region OverrideIsPartAvailable

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        // Availability is simply a non-null check on the backing field.
        case "EntityName":
          return _EntityName != null;
        case "EntityRef":
          return _EntityRef != null;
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
        // Returns the raw field, which is null while the part is unavailable, so callers check
        // OverrideIsPartAvailable first to tell unset from set.
        case "EntityName":
          return _EntityName;
        case "EntityRef":
          return _EntityRef;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

    #endregion
  }
}
