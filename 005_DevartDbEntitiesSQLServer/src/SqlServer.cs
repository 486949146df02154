/*
 * Models one SQL Server instance as an entity whose values are stored as named parts. Each
 * property getter passes its backing field and part name to the inherited GetPartValue, and the
 * internal setters only store the value. Three overrides answer for the same set of part names.
 * OverrideIsPartSupported says whether a name applies to this server, OverrideIsPartAvailable says
 * whether its value is already held, and OverrideGetPart returns that value boxed as object. Any
 * name these overrides do not list goes to the base class. Edition and ProductVersion keep no
 * field of their own and are read from ServerInfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer {
  /// <summary>
  /// The debugger text reads the raw instanceName and machineName fields, so viewing the object in
  /// a debugger does not go through GetPartValue.
  /// </summary>
  [DebuggerDisplay("{instanceName} on {machineName}", Name = "SQL Server {serverInfo.Edition} {serverInfo.Version}")]
  public class SqlServer : SqlServerEntity {
    /// <summary>
    /// Fixed type label "Server", the same for every instance.
    /// </summary>
    public override string EntityType {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Server"; }
    }

    string machineName;
    public string MachineName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(machineName, "MachineName"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { machineName = value; }
    }

    string instanceName;
    public string InstanceName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(instanceName, "InstanceName"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { instanceName = value; }
    }

    /// <summary>
    /// The nullable value-type fields here, in ProcessorCount and in PhysicalMemory are passed to
    /// the ref overload of GetPartValue. The reference-type fields are passed by value, and null in
    /// either kind means the part is not yet held.
    /// </summary>
    SqlServerEngineEditions? engineEdition;
    public SqlServerEngineEditions EngineEdition {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref engineEdition, "EngineEdition"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { engineEdition = value; }
    }

    /// <summary>
    /// There is no backing field: the value comes from ServerInfo on each read. So there is no
    /// setter, and availability follows the ServerInfo part.
    /// </summary>
    public SqlServerEditions Edition {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return ServerInfo.Edition; }
    }

    public Version ProductVersion {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return ServerInfo.Version; }
    }

    string productLevel;
    public string ProductLevel {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(productLevel, "ProductLevel"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { productLevel = value; }
    }

    string collationName;
    public string CollationName {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(collationName, "CollationName"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { collationName = value; }
    }

    HashSet<string> supportedCollations;
    /// <summary>
    /// This part is internal, unlike the other parts, and so is its setter. Setting it to null
    /// makes the part count as unavailable again, because availability is a plain null test.
    /// </summary>
    internal HashSet<string> SupportedCollations {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(supportedCollations, "SupportedCollations"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { supportedCollations = value; }
    }

    Version cLRVersion;
    public Version CLRVersion {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(cLRVersion, "CLRVersion"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { cLRVersion = value; }
    }

    /// <summary>
    /// Held as int? so that null marks the count as not yet set. OverrideGetPart unwraps it with
    /// .Value, which throws InvalidOperationException while it is still null.
    /// </summary>
    int? processorCount;
    public int ProcessorCount {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref processorCount, "ProcessorCount"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { processorCount = value; }
    }

    int? physicalMemory;
    public int PhysicalMemory {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref physicalMemory, "PhysicalMemory"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { physicalMemory = value; }
    }

    IDbEntityCollection logins;
    public IDbEntityCollection Logins {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(logins, "Logins"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { logins = value; }
    }

    IDbEntityCollection databases;
    public IDbEntityCollection Databases {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(databases, "Databases"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { databases = value; }
    }

    IDbEntityCollection types;
    public IDbEntityCollection Types {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(types, "Types"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { types = value; }
    }

    IDbEntityCollection assemblies;
    public IDbEntityCollection Assemblies {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (ServerInfo.Version < SqlServerVersions.SQLServer2005Min)
          throw new PartNotSupportedException("Assemblies", this);
        return GetPartValue(assemblies, "Assemblies");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        // The setter applies the same version gate, so on an older server the assemblies field
        // stays null.
        if (ServerInfo.Version < SqlServerVersions.SQLServer2005Min)
          throw new PartNotSupportedException("Assemblies", this);
        assemblies = value;
      }
    }

    /// <summary>
    /// A server entity reports that it has neither an ID nor a parent; both flags are false for
    /// this type.
    /// </summary>
    protected internal override bool IsIDSupported {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }

    protected internal override bool IsParentSupported {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }

    string backupDirectory;
    public string BackupDirectory {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(backupDirectory, "BackupDirectory"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { backupDirectory = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName) {
      switch (partName) {
        case "MachineName":
        case "InstanceName":
        case "EngineEdition":
        case "Edition":
        case "ProductVersion":
        case "ProductLevel":
        case "CollationName":
        case "SupportedCollations":
        case "BackupDirectory":
        case "CLRVersion":
        case "ProcessorCount":
        case "PhysicalMemory":
        case "Databases":
        case "Types":
        case "Logins":
          return true;
        case "Assemblies":
          return this.ServerInfo.Version >= SqlServerVersions.SQLServer2005Min;
        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName) {
      // A part counts as available once its field is non-null. Edition and ProductVersion instead
      // defer to the ServerInfo part. Types and Assemblies ask IsEntityCollectionAvailable, while
      // Databases and Logins test only for null.
      switch (partName) {
        case "MachineName":
          return machineName != null;
        case "InstanceName":
          return instanceName != null;
        case "EngineEdition":
          return engineEdition != null;
        case "Edition":
          return IsPartAvailable("ServerInfo");
        case "ProductVersion":
          return IsPartAvailable("ServerInfo");
        case "ProductLevel":
          return productLevel != null;
        case "CollationName":
          return collationName != null;
        case "SupportedCollations":
          return supportedCollations != null;
        case "BackupDirectory":
          return backupDirectory != null;
        case "CLRVersion":
          return cLRVersion != null;
        case "ProcessorCount":
          return processorCount != null;
        case "PhysicalMemory":
          return physicalMemory != null;
        case "Databases":
          return databases != null;
        case "Types":
          return IsEntityCollectionAvailable(types);
        case "Logins":
          return logins != null;
        case "Assemblies":
          return IsEntityCollectionAvailable(assemblies);
        default:
          return base.OverrideIsPartAvailable(partName);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName) {
      // Each case returns its field boxed as object. EngineEdition is returned as a nullable,
      // which boxes to the enum value or to null. ProcessorCount and PhysicalMemory use .Value, so
      // those two throw unless the part is available.
      switch (partName) {
        case "MachineName":
          return machineName;
        case "InstanceName":
          return instanceName;
        case "EngineEdition":
          return engineEdition;
        case "Edition":
          return ServerInfo.Edition;
        case "ProductVersion":
          return ServerInfo.Version;
        case "ProductLevel":
          return productLevel;
        case "CollationName":
          return collationName;
        case "SupportedCollations":
          return supportedCollations;
        case "BackupDirectory":
          return backupDirectory;
        case "CLRVersion":
          return cLRVersion;
        case "ProcessorCount":
          return processorCount.Value;
        case "PhysicalMemory":
          return physicalMemory.Value;
        case "Databases":
          return databases;
        case "Types":
          return types;
        case "Assemblies":
          return assemblies;
        case "Logins":
          return logins;
        default:
          return base.OverrideGetPart(partName);
      }
    }
  }
}
