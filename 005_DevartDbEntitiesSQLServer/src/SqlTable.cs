/*
 * Describes one SQL Server table as an entity made of named parts: option flags and settings held
 * in nullable fields, and child collections for columns, keys, constraints, indexes, statistics
 * and triggers. Each public getter passes its field and part name to the inherited GetPartValue,
 * and the internal setters store values. OverrideIsPartSupported, OverrideIsPartAvailable and
 * OverrideGetPart answer for the same part names; three of these parts are limited by server
 * version, and unlisted names fall through to SqlSchemaEntity. Two internal data-space IDs sit
 * outside the part scheme and clear their cached name and loaded entity whenever they are set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer {
  public sealed class SqlTable : SqlSchemaEntity, IDbTableEntity {
    /// <summary>
    /// Fixed type label "Table" for every instance.
    /// </summary>
    public override string EntityType {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Table"; }
    }

    /// <summary>
    /// Each option below is a bool?, int? or nullable enum, so null means not yet set.
    /// OverrideIsPartAvailable tests for that null, and the getters use the ref overload of
    /// GetPartValue for these fields.
    /// </summary>
    bool? usesAnsiNulls;
    public bool UsesAnsiNulls {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref usesAnsiNulls, "UsesAnsiNulls"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { usesAnsiNulls = value; }
    }

    bool? isPublished;
    public bool IsPublished {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref isPublished, "IsPublished"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isPublished = value; }
    }

    bool? isSchemaPublished;
    public bool IsSchemaPublished {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref isSchemaPublished, "IsSchemaPublished"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isSchemaPublished = value; }
    }

    bool? isMergePublished;
    public bool IsMergePublished {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref isMergePublished, "IsMergePublished"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isMergePublished = value; }
    }

    bool? isReplicated;
    public bool IsReplicated {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref isReplicated, "IsReplicated"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isReplicated = value; }
    }

    bool? hasReplicationFilter;
    public bool HasReplicationFilter {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref hasReplicationFilter, "HasReplicationFilter"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { hasReplicationFilter = value; }
    }

    bool? isSyncTranSubscribed;
    public bool IsSyncTranSubscribed {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref isSyncTranSubscribed, "IsSyncTranSubscribed"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isSyncTranSubscribed = value; }
    }

    /// <summary>
    /// This part is supported only on SQL Server 2005 or higher, via OverrideIsPartSupported; the
    /// getter and setter themselves do no version test.
    /// </summary>
    bool? hasUncheckedAssemblyData;
    public bool HasUncheckedAssemblyData {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref hasUncheckedAssemblyData, "HasUncheckedAssemblyData"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { hasUncheckedAssemblyData = value; }
    }

    int? textInRowLimit;
    public int TextInRowLimit {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref textInRowLimit, "TextInRowLimit"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { textInRowLimit = value; }
    }

    bool? largeValueTypesOutOfRow;
    public bool LargeValueTypesOutOfRow {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref largeValueTypesOutOfRow, "LargeValueTypesOutOfRow"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { largeValueTypesOutOfRow = value; }
    }

    bool? lockOnBulkLoad;
    public bool LockOnBulkLoad {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref lockOnBulkLoad, "LockOnBulkLoad"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { lockOnBulkLoad = value; }
    }

    /// <summary>
    /// This part and LockEscalation are supported only when IsSQLServer2008OrHigher holds. As with
    /// HasUncheckedAssemblyData, the version gate lives only in OverrideIsPartSupported.
    /// </summary>
    bool? isTrackedByCDC;
    public bool IsTrackedByCDC {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref isTrackedByCDC, "IsTrackedByCDC"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isTrackedByCDC = value; }
    }

    TableLockEscalation? lockEscalation;
    public TableLockEscalation LockEscalation {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(ref lockEscalation, "LockEscalation"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { lockEscalation = value; }
    }

    /// <summary>
    /// The child collections are reference fields, and their availability is judged by
    /// IsEntityCollectionAvailable rather than by a null test.
    /// </summary>
    IDbEntityCollection columns;
    public IDbEntityCollection Columns {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(columns, "Columns"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { columns = value; }
    }

    IDbEntityCollection uniqueKeys;
    public IDbEntityCollection UniqueKeys {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(uniqueKeys, "UniqueKeys"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { uniqueKeys = value; }
    }

    IDbEntityCollection foreignKeys;
    public IDbEntityCollection ForeignKeys {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(foreignKeys, "ForeignKeys"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { foreignKeys = value; }
    }

    IDbEntityCollection checkConstraints;
    public IDbEntityCollection CheckConstraints {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(checkConstraints, "CheckConstraints"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { checkConstraints = value; }
    }

    IDbEntityCollection defaultConstraints;
    public IDbEntityCollection DefaultConstraints {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(defaultConstraints, "DefaultConstraints"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { defaultConstraints = value; }
    }

    IDbEntityCollection indexes;
    public IDbEntityCollection Indexes {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(indexes, "Indexes"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { indexes = value; }
    }

    IDbEntityCollection statistics;
    public IDbEntityCollection Statistics {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(statistics, "Statistics"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { statistics = value; }
    }

    IDbEntityCollection triggers;
    public IDbEntityCollection Triggers {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue(triggers, "Triggers"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { triggers = value; }
    }

    /// <summary>
    /// lobDataSpace and loadedLobDataSpace depend on lobDataSpaceID and are cleared whenever it is
    /// set. The ID starts at -1 until one is assigned.
    /// </summary>
    string lobDataSpace;
    SqlDataSpace loadedLobDataSpace;
    int lobDataSpaceID = -1;
    internal int LobDataSpaceID {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return lobDataSpaceID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        lobDataSpaceID = value;
        lobDataSpace = null;
        loadedLobDataSpace = null;
      }
    }

    string filestreamDataSpace;
    SqlDataSpace loadedFilestreamDataSpace;
    int filestreamDataSpaceID = -1;
    internal int FilestreamDataSpaceID {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return filestreamDataSpaceID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        filestreamDataSpaceID = value;
        filestreamDataSpace = null;
        loadedFilestreamDataSpace = null;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName) {
      switch (partName) {
        case "UsesAnsiNulls":
        case "IsPublished":
        case "IsSchemaPublished":
        case "IsMergePublished":
        case "IsReplicated":
        case "HasReplicationFilter":
        case "IsSyncTranSubscribed":
        case "TextInRowLimit":
        case "LargeValueTypesOutOfRow":
        case "LockOnBulkLoad":
        case "Columns":
        case "Indexes":
        case "UniqueKeys":
        case "ForeignKeys":
        case "CheckConstraints":
        case "DefaultConstraints":
        case "Triggers":
        case "Statistics":
          return true;
        case "HasUncheckedAssemblyData":
          return SqlServerVersions.IsSQLServer2005OrHigher(this.ServerInfo.Version);
        case "IsTrackedByCDC":
        case "LockEscalation":
          return SqlServerVersions.IsSQLServer2008OrHigher(this.ServerInfo.Version);
        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName) {
      switch (partName) {
        case "UsesAnsiNulls":
          return usesAnsiNulls != null;
        case "IsPublished":
          return isPublished != null;
        case "IsSchemaPublished":
          return isSchemaPublished != null;
        case "IsMergePublished":
          return isMergePublished != null;
        case "IsReplicated":
          return isReplicated != null;
        case "HasReplicationFilter":
          return hasReplicationFilter != null;
        case "IsSyncTranSubscribed":
          return isSyncTranSubscribed != null;
        case "HasUncheckedAssemblyData":
          return hasUncheckedAssemblyData != null;
        case "TextInRowLimit":
          return textInRowLimit != null;
        case "LargeValueTypesOutOfRow":
          return largeValueTypesOutOfRow != null;
        case "LockOnBulkLoad":
          return lockOnBulkLoad != null;
        case "IsTrackedByCDC":
          return isTrackedByCDC != null;
        case "LockEscalation":
          return lockEscalation != null;
        case "Columns":
          return IsEntityCollectionAvailable(columns);
        case "Indexes":
          return IsEntityCollectionAvailable(indexes);
        case "UniqueKeys":
          return IsEntityCollectionAvailable(uniqueKeys);
        case "ForeignKeys":
          return IsEntityCollectionAvailable(foreignKeys);
        case "CheckConstraints":
          return IsEntityCollectionAvailable(checkConstraints);
        case "DefaultConstraints":
          return IsEntityCollectionAvailable(defaultConstraints);
        case "Triggers":
          return IsEntityCollectionAvailable(triggers);
        case "Statistics":
          return IsEntityCollectionAvailable(statistics);
        default:
          return base.OverrideIsPartAvailable(partName);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName) {
      switch (partName) {
        case "UsesAnsiNulls":
          return usesAnsiNulls.Value;
        case "IsPublished":
          return isPublished.Value;
        case "IsSchemaPublished":
          return isSchemaPublished.Value;
        case "IsMergePublished":
          return isMergePublished.Value;
        case "IsReplicated":
          return isReplicated.Value;
        case "HasReplicationFilter":
          return hasReplicationFilter.Value;
        case "IsSyncTranSubscribed":
          return isSyncTranSubscribed.Value;
        case "HasUncheckedAssemblyData":
          return hasUncheckedAssemblyData.Value;
        case "TextInRowLimit":
          return textInRowLimit.Value;
        case "LargeValueTypesOutOfRow":
          return largeValueTypesOutOfRow.Value;
        case "LockOnBulkLoad":
          return lockOnBulkLoad.Value;
        case "IsTrackedByCDC":
          return isTrackedByCDC.Value;
        case "LockEscalation":
          // The unwrapped value boxes as the TableLockEscalation enum, not as its underlying
          // integer.
          return lockEscalation.Value;
        case "Columns":
          return columns;
        case "Indexes":
          return indexes;
        case "UniqueKeys":
          return uniqueKeys;
        case "ForeignKeys":
          return GetPartValue(foreignKeys, "ForeignKeys");
        case "CheckConstraints":
          return GetPartValue(checkConstraints, "CheckConstraints");
        case "DefaultConstraints":
          return GetPartValue(defaultConstraints, "DefaultConstraints");
        case "Triggers":
          return GetPartValue(triggers, "Triggers");
        case "Statistics":
          return GetPartValue(statistics, "Statistics");
        default:
          return base.OverrideGetPart(partName);
      }
    }
  }
}
