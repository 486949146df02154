/*
 * Abstract base for index entities that supplies two parts every index shares, a column collection
 * and an enabled flag, and marks indexes as having no owner. Derived types such as
 * SqlColumnStoreIndex add their own parts and call into these overrides for any name they do not
 * handle. Columns and IsEnabled therefore resolve here unless a derived switch claims the same
 * name first.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  public abstract class SqlIndexBase : SqlGenericEntity
  {
    #region Part Variables
    private IDbEntityCollection columns;
    
    private bool? isEnabled;
    #endregion
    #region Public Parts
    public IDbEntityCollection Columns
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return GetPartValue<IDbEntityCollection>(columns, "Columns");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        columns = value;
      }
    }

    public override bool IsOwnerSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Owner is reported unsupported for indexes, and derived index types inherit this answer.
        return false;
      }
    }

    public bool IsEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return GetPartValue<bool>(ref isEnabled, "IsEnabled");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        isEnabled = value;
      }
    }
    #endregion
    #region Object Part Accessors
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Columns":
        case "IsEnabled":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "Columns":
          return columns != null;
        case "IsEnabled":
          return isEnabled.HasValue;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "Columns":
          // Unlike IsEnabled, which reads its field directly, Columns is returned through
          // GetPartValue, the same path the public Columns getter takes.
          return GetPartValue<IDbEntityCollection>(columns, "Columns");
        case "IsEnabled":
          // Throws InvalidOperationException if isEnabled was never set, so availability must be
          // checked first.
          return isEnabled.Value;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion
  }
}
