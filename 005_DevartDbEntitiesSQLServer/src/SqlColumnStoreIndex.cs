/*
 * Adds a clustered flag to the shared index model of SqlIndexBase for column-store indexes, and
 * raises the minimum server version to SQLServer2011CTP3. IsClustered follows the same part
 * contract as the base parts: its getter goes through GetPartValue. The three overrides answer for
 * IsClustered and pass every other name, such as Columns and IsEnabled, on to SqlIndexBase.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents an object of a database.   
  /// Introduced in SQLServer 2012(11)
  /// </summary>
  public sealed class SqlColumnStoreIndex : SqlIndexBase
  {
    #region Part Variables
    /// <summary>
    /// Left null until the loader sets it, so HasValue doubles as the availability flag for the
    /// part.
    /// </summary>
    private bool? isClustered;
    #endregion
    #region Overriden Members
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "ColumnStoreIndex"; }
    }
    protected override System.Version MinimumServerVersion
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2011CTP3; }
    }
    #endregion

    #region Public Parts
    public bool IsClustered
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref isClustered, "IsClustered"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isClustered = value; }
    }
    #endregion
    
    #region Object Part Accessors
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "IsClustered":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "IsClustered":
          return isClustered.HasValue;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "IsClustered":
          // Reading Value throws InvalidOperationException while isClustered is null, so this
          // branch must only be reached after the part is reported available.
          return isClustered.Value;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

  }
}
