/*
 * Describes a statistics object, holding its sample settings, recompute flag, filter and column
 * list as named parts that the override helpers expose by name. SampleValue and SampleKind are
 * plain fields with defaults and are always reported as available. The other parts stay
 * unavailable until an internal setter stores a non-null value. HasFilter and Filter are supported
 * only when ServerInfo reports SQL Server 2008 or higher.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// An object that describes a SQL Server statistics.
  /// </summary>
  public sealed class SqlStatistics : SqlServerEntity
  {
    #region EntityType

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Statistics"; }
    }
    #endregion

    #region Part members

    #region SampleValue

    /// <summary>
    /// Defaults to 100, so a statistics object read before any sample value is assigned reports 100
    /// rather than zero.
    /// </summary>
    private long _SampleValue = 100;

    /// <summary>
    /// Gets the statistics sample value.
    /// </summary>
    public long SampleValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _SampleValue; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        // Zero is accepted and only negative values are rejected; when the exception is thrown,
        // the previous value is kept.
        if (value < 0)
          throw new System.ArgumentException("The sample value must not be negative.");
        _SampleValue = value;
      }
    }
    #endregion
    

    #region SampleKind

    /// <summary>
    /// Has no initializer, so it starts as the enum's default value and is always present.
    /// </summary>
    private StatisticsSampleKind _SampleKind;

    /// <summary>
    /// Gets the statistics sample kind.
    /// </summary>
    public StatisticsSampleKind SampleKind
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _SampleKind; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _SampleKind = value; }
    }
    #endregion

    #region NoRecompute

    /// <summary>
    /// Null until set, which OverrideIsPartAvailable reports as an unavailable part; HasFilter
    /// follows the same rule.
    /// </summary>
    private bool? _NoRecompute;

    /// <summary>
    /// Gets a value indicating whether the NORECOMPUTE ON option was specified.
    /// </summary>
    public bool NoRecompute
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref _NoRecompute, "NoRecompute"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _NoRecompute = value; }
    }
    #endregion

    #region HasFilter

    private bool? _HasFilter;

    /// <summary>
    /// Gets a value indicating whether the filtered statistics is used.
    /// </summary>
    public bool HasFilter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref _HasFilter, "HasFilter"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _HasFilter = value; }
    }
    #endregion

    #region Filter

    /// <summary>
    /// A reference field, so the getter passes its value instead of a reference, and null marks the
    /// part unavailable.
    /// </summary>
    private string _Filter;

    /// <summary>
    /// Gets a filter expression, if this is a filtered statistics.
    /// </summary>
    public string Filter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(_Filter, "Filter"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Filter = value; }
    }
    #endregion

    #region Columns

    /// <summary>
    /// Null until a collection is assigned; the Columns getter and OverrideGetPart both read it
    /// through GetPartValue.
    /// </summary>
    private IDbEntityCollection _Columns;

    /// <summary>
    /// Gets a list of statistics columns.
    /// </summary>
    public IDbEntityCollection Columns
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Columns, "Columns"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Columns = value; }
    }
    #endregion

    #endregion

    #region Part helpers

    #region OverrideIsPartSupported

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "SampleValue":
        case "SampleKind":
        case "NoRecompute":
        case "Columns":
          return true;

        // These two parts depend on the server version, so the same entity type can support them
        // on one server and not on another.
        case "HasFilter":
        case "Filter":
          return SqlServerVersions.IsSQLServer2008OrHigher(ServerInfo.Version);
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
        // Always available because their fields are non-nullable and carry defaults.
        case "SampleValue":
          return true;

        case "SampleKind":
          return true;

        case "NoRecompute":
          return _NoRecompute != null;

        case "HasFilter":
          return _HasFilter != null;

        case "Filter":
          return _Filter != null;

        case "Columns":
          return _Columns != null;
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
        case "SampleValue":
          return _SampleValue;
        case "SampleKind":
          return _SampleKind;
        case "NoRecompute":
          // Value throws on an unset flag, so this must follow a true availability check for the
          // same name.
          return _NoRecompute.Value;
        case "HasFilter":
          return _HasFilter.Value;
        case "Filter":
          return _Filter;
        case "Columns":
          // Unlike the other cases, Columns is returned through GetPartValue rather than straight
          // from the field.
          return GetPartValue<IDbEntityCollection>(_Columns, "Columns");
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

    #endregion
  }
}
