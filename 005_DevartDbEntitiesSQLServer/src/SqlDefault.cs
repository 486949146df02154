/*
 * Models a standalone default object whose one extra part is its expression text. Each of the
 * three part overrides answers "Expression" from the private field and hands every other part name
 * to SqlGenericEntity, so support, availability and the raw value stay consistent. The field
 * starts null and is filled through the internal setter.
 */
using System.Data.SqlClient;
using Devart.DbEntities.Utils; 
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents default entity.
  /// </summary>
  /// <remarks/>
  public sealed class SqlDefault : SqlGenericEntity
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlDefault()
    {
    }

    /// <summary>
    /// Availability means the field is non-null, so a default whose expression has not been loaded
    /// reports Expression as unavailable.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return this.expression != null;
      }
      return base.OverrideIsPartAvailable(partName);
    }

    /// <summary>
    /// Support is unconditional, so Expression counts as supported even while it is still
    /// unavailable.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }

    #region Simple Properties
    /// <summary>
    /// Indicates the type of <see cref="SqlDefault" /> as the class name. <b>EntityType</b> is <b>"Default"</b>
    /// </summary>
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Default"; }
    }

    /// <summary>
    /// Returns or sets <see cref="SqlDefault" /> value.
    /// </summary>    
    public string Expression
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(this.expression, "Expression"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.expression = value; }
    }
    string expression;
    #endregion

    #region  OverrideGetPart
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return this.expression;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion
  }
}
