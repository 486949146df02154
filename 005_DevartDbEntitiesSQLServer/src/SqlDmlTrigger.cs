/*
 * Specializes the shared trigger model for DML triggers and reports the entity type "DmlTrigger".
 * It adds a plain SchemaName field and an IsNotForReplication flag that takes part in the part
 * protocol. The flag's support, availability and raw value are answered here, and every other part
 * name is passed on to SqlTrigger's switches.
 */
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Describes DML trigger.
  /// </summary>
  public sealed class SqlDmlTrigger : SqlTrigger
  {        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlDmlTrigger()
      : base()
    {
    }

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "DmlTrigger"; }
    }
    /// <summary>
    /// Returns or sets SchemaName
    /// </summary>
    /// <remarks/>
    public string SchemaName
    {
      // SchemaName is a plain field with a public setter and stays outside the part protocol, so
      // none of the overrides report it and its getter returns null instead of going through
      // GetPartValue.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return schemaName;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        schemaName = value;        
      }
    }
    string schemaName;

    /// <summary>
    /// Returns or sets a value indicating if this trigger should be taken into account when performing a replication action.
    /// </summary>
    /// <remarks/>
    public bool IsNotForReplication
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.isNotForReplication, "IsNotForReplication"); 
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.isNotForReplication = value;
      }
    }

    bool? isNotForReplication;
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName) {
        case "IsNotForReplication":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName) {
        case "IsNotForReplication":
          return this.isNotForReplication.HasValue;
      }
      return base.OverrideIsPartAvailable(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName) {
        case "IsNotForReplication":
          // Value throws InvalidOperationException when the flag was never set;
          // OverrideIsPartAvailable reports this through HasValue.
          return this.isNotForReplication.Value;
      }
      return base.OverrideGetPart(partName);
    }
  }
}
