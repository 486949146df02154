/*
 * Models a SQL Server database as an entity whose properties, called parts, are each kept in a
 * nullable or reference backing field and looked up by a string part name. Three overrides route
 * those names. OverrideIsPartSupported decides from the server version whether a part can exist at
 * all, OverrideIsPartAvailable tells whether its backing field already holds a value, and
 * OverrideGetPart returns that value boxed as object. The public getters hand their backing field
 * and part name to the base GetPartValue, while internal setters let code in the same assembly
 * fill the fields. Names matched by no switch fall through to the base class, so a part handled
 * here reaches its field only when its string matches the case labels exactly.
 */
using System;
using System.ComponentModel;
using Devart.Data;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Sealed entity for one database. The Serializable attribute marks its instance fields for
  /// serialization, which includes every part_ backing field and part_sourceDatabaseID, so loaded
  /// and not-yet-loaded states both travel with the object.
  /// </summary>
  [Serializable]
  [LocalizedDisplayName("Database")]
  public sealed class SqlDatabase : SqlGenericEntity
  {
    /// <summary>
    /// Fixed type label reported for every instance, whichever parts are loaded.
    /// </summary>
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Database"; }
    }

    /// <summary>
    /// Answers whether a part can exist on the connected server, before any value is looked at. The
    /// first group of names returns true outright, a second group needs the 2005-or-later check on
    /// ServerInfo.Version and a third needs the 2011-or-later check. For example, when the 2005
    /// check passes and the 2011 check fails, "Synonyms" is supported and "Sequences" is not.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      // String switch labels compare exactly and case-sensitively, so "ServiceBrokerId" matches
      // but "ServiceBrokerID" would fall through to the base class.
      switch (partName)
      {
        case "CompatibilityLevel":
        case "State":
        case "CollationName":
        case "IsReadOnly":
        case "FamilyGUID":
        case "SqlOptions":
        case "UserAccess":
        case "AutoOptions":
        case "CursorOptions":
        case "RecoveryModel":
        case "PageVerifyOptions":
        case "IsFulltextEnabled":
        case "Tables":
        case "Views":
        case "Users":
        case "Types":
        case "Triggers":
        case "FileGroups":
        case "DatabaseRoles":
        case "ApplicationRoles":
        case "Functions":
        case "Procedures":
          // Scalar options and the core collections in this group need no version test here.
          return true;
        case "IsSnapshot":
        case "ServiceBrokerId":
        case "IsBrokerEnabled":
        case "ExternalAccessOptions":
        case "ParameterizationMode":
        case "ReadCommitedShapshot":
        case "IsDateCorrelationOn":
        case "SnapshotIsolationState":
        case "Assemblies":
        case "Schemas":
        case "XmlSchemaCollections":
        case "PartitionFunctions":
        case "PartitionSchemes":
        case "Partitions":
        case "Synonyms":
          // Supported only when the server version passes the 2005-or-later test. A false result
          // is returned directly, so the base class is never consulted for these names.
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        case "IsEncrypted":
        case "HonorBrokerPriority":
        case "Sequences":
          // Same pattern with the 2011-or-later test, which covers the encryption and
          // broker-priority flags and the Sequences collection.
          return SqlServerVersions.IsSQLServer2011OrHigher(ServerInfo.Version);
        // MaxSize and Edition are listed apart from the first group, but they are likewise
        // reported as supported on every server version.
        case "MaxSize":
        case "Edition":
          return true;
      }
      // Any other name is decided by the base class override.
      return base.OverrideIsPartSupported(partName);
    }

    /// <summary>
    /// Reports whether a part's value is already held in this object. Nullable scalar parts count
    /// as available when HasValue is true. CollationName and five collections count as available
    /// when the field is non-null. The other collections are judged by IsEntityCollectionAvailable,
    /// and IsSnapshot tests part_sourceDatabaseID instead of a part field.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "CompatibilityLevel":
          return part_CompatibilityLevel.HasValue;
        case "State":
          return part_State.HasValue;
        case "CollationName":
          // CollationName is a string, so null rather than HasValue marks it as not loaded. An
          // empty string counts as available.
          return part_CollationName != null;
        case "IsReadOnly":
          return part_IsReadOnly.HasValue;
        case "ServiceBrokerId":
          return part_ServiceBrokerID.HasValue;
        case "IsBrokerEnabled":
          return part_IsBrokerEnabled.HasValue;
        case "Tables":
          // This collection and the others routed the same way get whatever verdict
          // IsEntityCollectionAvailable gives for the field, rather than a plain null test.
          return IsEntityCollectionAvailable(part_Tables);
        case "Views":
          return IsEntityCollectionAvailable(part_Views);
        case "Schemas":
          return IsEntityCollectionAvailable(part_Schemas);
        case "Users":
          return IsEntityCollectionAvailable(part_Users);
        case "Assemblies":
          return IsEntityCollectionAvailable(part_Assemblies);
        case "Triggers":
          return IsEntityCollectionAvailable(part_Triggers);
        case "Types":
          return IsEntityCollectionAvailable(part_Types);
        case "XmlSchemaCollections":
          return IsEntityCollectionAvailable(part_XmlSchemaCollections);
        // part_sourceDatabaseID starts at -1, so IsSnapshot stays unavailable until
        // SourceDatabaseID is set to 0 or more. A value of 0 makes it available, and
        // OverrideGetPart then yields false for it.
        case "IsSnapshot":
          return part_sourceDatabaseID >= 0;
        case "FamilyGUID":
          return part_FamilyGUID.HasValue;
        case "FileGroups":
          return IsEntityCollectionAvailable(part_FileGroups);
        case "PartitionFunctions":
          return IsEntityCollectionAvailable(part_PartitionFunctions);
        case "PartitionSchemes":
          return IsEntityCollectionAvailable(part_PartitionSchemes);
        case "Partitions":
          return IsEntityCollectionAvailable(part_Partitions);
        case "Sequences":
          return IsEntityCollectionAvailable(part_Sequences);
        // These five collections, DatabaseRoles through Synonyms, are checked only for null,
        // unlike the collections above that go through IsEntityCollectionAvailable.
        case "DatabaseRoles":
          return part_DatabaseRoles != null;
        case "ApplicationRoles":
          return part_ApplicationRoles != null;
        case "Functions":
          return part_Functions != null;
        case "Procedures":
          return part_Procedures != null;
        case "Synonyms":
          return part_Synonyms != null;
        case "SqlOptions":
          return part_SqlOptions.HasValue;
        case "UserAccess":
          return part_UserAccess.HasValue;
        case "AutoOptions":
          return part_AutoOptions.HasValue;
        case "CursorOptions":
          return part_CursorOptions.HasValue;
        case "RecoveryModel":
          return part_RecoveryModel.HasValue;
        case "PageVerifyOptions":
          return part_PageVerifyOptions.HasValue;
        case "IsFulltextEnabled":
          return part_IsFulltextEnabled.HasValue;
        case "ExternalAccessOptions":
          return part_ExternalAccessOptions.HasValue;
        case "ParameterizationMode":
          return part_ParameterizationMode.HasValue;
        case "ReadCommitedShapshot":
          return part_ReadCommitedShapshot.HasValue;
        case "IsDateCorrelationOn":
          return part_IsDateCorrelationOn.HasValue;
        case "IsEncrypted":
          return part_IsEncrypted.HasValue;
        case "HonorBrokerPriority":
          return part_HonorBrokerPriority.HasValue;
        case "SnapshotIsolationState":
          return part_SnapshotIsolationState.HasValue;
        case "MaxSize":
          return part_MaxSize.HasValue;
        case "Edition":
          return part_Edition.HasValue;
      }
      // Names not handled by this class are answered by the base class.
      return base.OverrideIsPartAvailable(partName);
    }

    /// <summary>
    /// Returns the stored value of a part, boxing value types into object. Nullable parts are read
    /// through .Value, which throws InvalidOperationException when the field is empty, so a part
    /// should be confirmed with OverrideIsPartAvailable before it is fetched here. Reference parts
    /// such as CollationName and the collections are returned as they are, null included.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "CompatibilityLevel":
          return part_CompatibilityLevel.Value;
        case "State":
          return part_State.Value;
        case "CollationName":
          return part_CollationName;
        case "IsReadOnly":
          return part_IsReadOnly.Value;
        case "ServiceBrokerId":
          return part_ServiceBrokerID.Value;
        case "IsBrokerEnabled":
          return part_IsBrokerEnabled.Value;
        case "Tables":
          return part_Tables;
        case "Views":
          return part_Views;
        case "Schemas":
          return part_Schemas;
        case "Users":
          return part_Users;
        case "Assemblies":
          return part_Assemblies;
        case "Triggers":
          return part_Triggers;
        case "Types":
          return part_Types;
        case "XmlSchemaCollections":
          return part_XmlSchemaCollections;
        // IsSnapshot is computed, not stored. A source ID of 7 gives true, while 0 or the default
        // -1 give false. Only the -1 case is also reported unavailable.
        case "IsSnapshot":
          return (part_sourceDatabaseID > 0);
        case "FamilyGUID":
          return part_FamilyGUID.Value;
        case "FileGroups":
          return part_FileGroups;
        case "PartitionFunctions":
          return part_PartitionFunctions;
        case "PartitionSchemes":
          return part_PartitionSchemes;
        case "Partitions":
          return part_Partitions;
        case "Sequences":
          return part_Sequences;
        case "DatabaseRoles":
          return part_DatabaseRoles;
        case "ApplicationRoles":
          return part_ApplicationRoles;
        case "Functions":
          return part_Functions;
        case "Procedures":
          return part_Procedures;
        case "Synonyms":
          return part_Synonyms;
        case "SqlOptions":
          return part_SqlOptions.Value;
        case "UserAccess":
          return part_UserAccess.Value;
        case "AutoOptions":
          return part_AutoOptions.Value;
        case "CursorOptions":
          return part_CursorOptions.Value;
        case "RecoveryModel":
          return part_RecoveryModel.Value;
        case "PageVerifyOptions":
          return part_PageVerifyOptions.Value;
        case "IsFulltextEnabled":
          return part_IsFulltextEnabled.Value;
        case "ExternalAccessOptions":
          return part_ExternalAccessOptions.Value;
        case "ParameterizationMode":
          return part_ParameterizationMode.Value;
        case "ReadCommitedShapshot":
          return part_ReadCommitedShapshot.Value;
        case "IsDateCorrelationOn":
          return part_IsDateCorrelationOn.Value;
        case "IsEncrypted":
          return part_IsEncrypted.Value;
        case "HonorBrokerPriority":
          return part_HonorBrokerPriority.Value;
        case "SnapshotIsolationState":
          return part_SnapshotIsolationState.Value;
        case "MaxSize":
          return part_MaxSize.Value;
        case "Edition":
          return part_Edition.Value;
      }
      // Unmatched names are resolved by the base class.
      return base.OverrideGetPart(partName);
    }

    /// <summary>
    /// Null until a value is loaded or assigned. As with every nullable part_ field below, the null
    /// state is what OverrideIsPartAvailable treats as not available.
    /// </summary>
    private int? part_CompatibilityLevel;
    [DisplayName("Compatibility Level")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_CompatibilityLevel")]
    [Entity(NoCache = false)]
    public int CompatibilityLevel
    {
      // The field is passed by ref, so GetPartValue works on this field itself rather than a copy,
      // and any value it stores lands here.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<int>(ref part_CompatibilityLevel, "CompatibilityLevel"); }
      // Only code in this assembly can assign the part. Assigning any value, including 0, makes
      // HasValue true and the part available at once.
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_CompatibilityLevel = value; }
    }

    /// <summary>
    /// Edition, like MaxSize, is reported as supported on every server version by
    /// OverrideIsPartSupported.
    /// </summary>
    private SqlDatabaseEdition? part_Edition;
    [DisplayName("Edition")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_Edition")]
    [Entity(NoCache = false)]
    public SqlDatabaseEdition Edition
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseEdition>(ref part_Edition, "Edition"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Edition = value; }
    }

    private SqlDatabaseMaxSize? part_MaxSize;
    [DisplayName("Max Size")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_MaxSize")]
    [Entity(NoCache = false)]
    public SqlDatabaseMaxSize MaxSize
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseMaxSize>(ref part_MaxSize, "MaxSize"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_MaxSize = value; }
    }

    /// <summary>
    /// Grouped under General rather than Options, like IsSnapshot.
    /// </summary>
    private SqlDatabaseStates? part_State;
    [DisplayName("State")]
    [ReadOnly(true)]
    [Category("General")]
    [LocalizedDescription("DescriptionOf_State")]
    [Entity(NoCache = false)]
    public SqlDatabaseStates State
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseStates>(ref part_State, "State"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_State = value; }
    }

    /// <summary>
    /// Reference-typed part. The getter passes the field by value, so unlike the ref-passed
    /// nullable parts, GetPartValue cannot assign this field; only the internal setter fills it.
    /// </summary>
    private string part_CollationName;
    [DisplayName("Collation Name")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_Collation")]
    [Entity(NoCache = false)]
    public string CollationName
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(part_CollationName, "CollationName"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_CollationName = value; }
    }

    private bool? part_IsReadOnly;
    [DisplayName("Is Read Only")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_IsReadOnly")]
    [Entity(NoCache = false)]
    public bool IsReadOnly
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_IsReadOnly, "IsReadOnly"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_IsReadOnly = value; }
    }

    /// <summary>
    /// The field is spelled ServiceBrokerID, but every switch and the getter use the part name
    /// "ServiceBrokerId". The string, not the field name, links them, and the part belongs to the
    /// 2005-or-later group.
    /// </summary>
    private Guid? part_ServiceBrokerID;
    [DisplayName("Service Broker Identifier")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_ServiceBrokerIdentifier")]
    [Entity(NoCache = false)]
    public Guid ServiceBrokerId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<Guid>(ref part_ServiceBrokerID, "ServiceBrokerId"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_ServiceBrokerID = value; }
    }

    private bool? part_IsBrokerEnabled;
    [DisplayName("Is Broker Enabled")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_IsBrokerEnabled")]
    [Entity(NoCache = false)]
    public bool IsBrokerEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_IsBrokerEnabled, "IsBrokerEnabled"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_IsBrokerEnabled = value; }
    }

    /// <summary>
    /// Has no backing field and no setter. The getter asks the base GetPart for the "IsSnapshot"
    /// part, which this class derives from part_sourceDatabaseID.
    /// </summary>
    [DisplayName("Database Snapshot")]
    [ReadOnly(true)]
    [Category("General")]
    [LocalizedDescription("DescriptionOf_DatabaseSnapshot")]
    [Entity(NoCache = false)]
    public bool IsSnapshot
    {
      // The cast unboxes the object result and succeeds only when GetPart returns a boxed bool.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return (bool)GetPart("IsSnapshot"); }
    }

    /// <summary>
    /// Supported on every server version, and available once the nullable Guid has a value.
    /// </summary>
    private Guid? part_FamilyGUID;
    [DisplayName("Family's GUID")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_FamilyGUID")]
    [Entity(NoCache = false)]
    public Guid FamilyGUID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<Guid>(ref part_FamilyGUID, "FamilyGUID"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_FamilyGUID = value; }
    }

    /// <summary>
    /// Belongs to the 2005-or-later group, so on older servers OverrideIsPartSupported reports it
    /// unsupported whatever the field holds.
    /// </summary>
    private SqlDatabaseSnapshotIsolationStates? part_SnapshotIsolationState;
    [ReadOnly(true)]
    [DisplayName("Snapshot Isolation Status")]
    [Category("Snapshot")]
    [LocalizedDescription("DescriptionOf_SnapshotIsolationStatus")]
    [Entity(NoCache = false)]
    public SqlDatabaseSnapshotIsolationStates SnapshotIsolationState
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseSnapshotIsolationStates>(ref part_SnapshotIsolationState, "SnapshotIsolationState"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_SnapshotIsolationState = value; }
    }

    /// <summary>
    /// Supported on every server version. The value is stored as a single SqlDatabaseSqlOptions.
    /// </summary>
    private SqlDatabaseSqlOptions? part_SqlOptions;
    [DisplayName("Auto Close")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_AutoClose")]
    [Entity(NoCache = false)]
    public SqlDatabaseSqlOptions SqlOptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseSqlOptions>(ref part_SqlOptions, "SqlOptions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_SqlOptions = value; }
    }

    /// <summary>
    /// Supported on every server version, and held as one nullable SqlDatabaseUserAccess value.
    /// </summary>
    private SqlDatabaseUserAccess? part_UserAccess;
    [DisplayName("User Access")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_UserAccess")]
    [Entity(NoCache = false)]
    public SqlDatabaseUserAccess UserAccess
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseUserAccess>(ref part_UserAccess, "UserAccess"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_UserAccess = value; }
    }

    /// <summary>
    /// Same nullable pattern as SqlOptions, but under the "AutoOptions" part name.
    /// </summary>
    private SqlDatabaseAutoOptions? part_AutoOptions;
    [DisplayName("Auto Create Statistics")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_AutoCreateStatistics")]
    [Entity(NoCache = false)]
    public SqlDatabaseAutoOptions AutoOptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseAutoOptions>(ref part_AutoOptions, "AutoOptions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_AutoOptions = value; }
    }

    /// <summary>
    /// Supported on every server version, keyed by the part name "CursorOptions".
    /// </summary>
    private SqlDatabaseCursorOptions? part_CursorOptions;
    [DisplayName("Cursor Default")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_CursorDefault")]
    [Entity(NoCache = false)]
    public SqlDatabaseCursorOptions CursorOptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseCursorOptions>(ref part_CursorOptions, "CursorOptions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_CursorOptions = value; }
    }

    /// <summary>
    /// Supported on every server version. An unset field makes the getter depend entirely on
    /// GetPartValue for "RecoveryModel".
    /// </summary>
    private SqlDatabaseRecoveryModels? part_RecoveryModel;
    [DisplayName("Recovery Model")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_RecoveryModel")]
    [Entity(NoCache = false)]
    public SqlDatabaseRecoveryModels RecoveryModel
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseRecoveryModels>(ref part_RecoveryModel, "RecoveryModel"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_RecoveryModel = value; }
    }

    /// <summary>
    /// Supported on every server version, and available once part_PageVerifyOptions has a value.
    /// </summary>
    private SqlDatabasePageVerifyOptions? part_PageVerifyOptions;
    [DisplayName("Page Verify Options")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_PageVerifyOptions")]
    [Entity(NoCache = false)]
    public SqlDatabasePageVerifyOptions PageVerifyOptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabasePageVerifyOptions>(ref part_PageVerifyOptions, "PageVerifyOptions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_PageVerifyOptions = value; }
    }

    /// <summary>
    /// Placed in the Miscellaneous category, and part of the 2005-or-later group in
    /// OverrideIsPartSupported.
    /// </summary>
    private SqlDatabaseExternalAccessOptions? part_ExternalAccessOptions;
    [DisplayName("External Access Options")]
    [Category("Miscellaneous")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_ExternalAccessEnabled")]
    [Entity(NoCache = false)]
    public SqlDatabaseExternalAccessOptions ExternalAccessOptions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseExternalAccessOptions>(ref part_ExternalAccessOptions, "ExternalAccessOptions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_ExternalAccessOptions = value; }
    }

    /// <summary>
    /// Part of the 2005-or-later group, so availability and support are judged separately for it.
    /// </summary>
    private SqlDatabaseParameterizationMode? part_ParameterizationMode;
    [DisplayName("Parameterization")]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_Parameterization")]
    [Entity(NoCache = false)]
    public SqlDatabaseParameterizationMode ParameterizationMode
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlDatabaseParameterizationMode>(ref part_ParameterizationMode, "ParameterizationMode"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_ParameterizationMode = value; }
    }

    /// <summary>
    /// Supported on every server version, unlike the 2005-gated snapshot flags that follow.
    /// </summary>
    private bool? part_IsFulltextEnabled;
    [DisplayName("Is Full Text Enabled")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_FullTextIndexEnabled")]
    [Entity(NoCache = false)]
    public bool IsFulltextEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_IsFulltextEnabled, "IsFulltextEnabled"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_IsFulltextEnabled = value; }
    }

    /// <summary>
    /// The part name keeps the spelling "ReadCommitedShapshot" in all three switches and in the
    /// getter, and must stay identical in each for the lookups to reach this field.
    /// </summary>
    private bool? part_ReadCommitedShapshot;
    [DisplayName("Read Committed Shapshot")]
    [Category("Snapshot")]
    [LocalizedDescription("DescriptionOf_ReadCommitedShapshot")]
    [Entity(NoCache = false)]
    public bool ReadCommitedShapshot
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_ReadCommitedShapshot, "ReadCommitedShapshot"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_ReadCommitedShapshot = value; }
    }

    /// <summary>
    /// Part of the 2005-or-later group, and shown under the Snapshot category.
    /// </summary>
    private bool? part_IsDateCorrelationOn;
    [DisplayName("Date Correlation Enabled")]
    [Category("Snapshot")]
    [LocalizedDescription("DescriptionOf_DateCorrelationEnabled")]
    [Entity(NoCache = false)]
    public bool IsDateCorrelationOn
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_IsDateCorrelationOn, "IsDateCorrelationOn"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_IsDateCorrelationOn = value; }
    }

    /// <summary>
    /// One of the three parts gated by the 2011-or-later test.
    /// </summary>
    private bool? part_IsEncrypted;
    [DisplayName("Is Transparent Data Encryption Enabled")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_IsTransparentDataEncryptionEnabled")]
    [Entity(NoCache = false)]
    public bool IsEncrypted
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_IsEncrypted, "IsEncrypted"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_IsEncrypted = value; }
    }

    /// <summary>
    /// Also gated by the 2011-or-later test, alongside IsEncrypted and Sequences.
    /// </summary>
    private bool? part_HonorBrokerPriority;
    [DisplayName("Honor Broker Priority")]
    [ReadOnly(true)]
    [Category("Options")]
    [Aggregate(AggregateOptions.IgnoreChildrenAttributes)]
    [LocalizedDescription("DescriptionOf_BrokerPriority")]
    [Entity(NoCache = false)]
    public bool HonorBrokerPriority
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref part_HonorBrokerPriority, "HonorBrokerPriority"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_HonorBrokerPriority = value; }
    }

    /// <summary>
    /// The default of -1 means no source database is recorded. IsSnapshot is available for any
    /// value of 0 or more and true only above 0. This field is not a nullable part and is not
    /// routed through GetPartValue.
    /// </summary>
    int part_sourceDatabaseID = -1;
    /// <summary>
    /// Internal property with no part-name lookup. It reads and writes part_sourceDatabaseID
    /// directly, and setting it is what makes IsSnapshot available.
    /// </summary>
    internal int SourceDatabaseID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return part_sourceDatabaseID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { part_sourceDatabaseID = value; }
    }

    /// <summary>
    /// Null until a collection is assigned through the internal setter. Availability is judged by
    /// IsEntityCollectionAvailable, not by a null test.
    /// </summary>
    private IDbEntityCollection part_Tables;
    /// <summary>
    /// The Relation attribute names SqlTable as the related entity type and passes "DatabaseId"
    /// both as its second argument and as the only element of its key array, the same form every
    /// collection below uses.
    /// </summary>
    [Relation(typeof(SqlTable), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [LocalizedDescription("DescriptionOf_Table")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Tables
    {
      // Collections are passed by value like CollationName, so GetPartValue receives the current
      // reference and cannot assign the field.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Tables, "Tables"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Tables = value; }
    }

    private IDbEntityCollection part_Views;
    /// <summary>
    /// The slash-separated DisplayName reads as a path, unlike Tables, which has none.
    /// </summary>
    [Relation(typeof(SqlView), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Management/Views/")]
    [LocalizedDescription("DescriptionOf_View")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Views
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Views, "Views"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Views = value; }
    }

    /// <summary>
    /// Supported on every server version, and judged available by a null test alone.
    /// </summary>
    private IDbEntityCollection part_Functions;
    [Relation(typeof(SqlFunction), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/Functions/")]
    [LocalizedDescription("DescriptionOf_Function")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Functions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Functions, "Functions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Functions = value; }
    }

    /// <summary>
    /// Like Functions, it is supported on every server version and checked only for null.
    /// </summary>
    private IDbEntityCollection part_Procedures;
    [Relation(typeof(SqlProcedure), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/Stored Procedures/")]
    [LocalizedDescription("DescriptionOf_Procedure")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Procedures
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Procedures, "Procedures"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Procedures = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test, yet its availability is a plain null test rather than
    /// IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_Synonyms;
    [Relation(typeof(SqlSynonym), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Synonyms")]
    [LocalizedDescription("DescriptionOf_Synonym")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Synonyms
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Synonyms, "Synonyms"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Synonyms = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test, with availability judged by IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_Schemas;
    [Relation(typeof(SqlSchema), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [LocalizedDescription("DescriptionOf_Schema")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Schemas
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Schemas, "Schemas"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Schemas = value; }
    }

    /// <summary>
    /// Supported on every server version, with availability judged by IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_Users;
    [Relation(typeof(SqlUser), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Security/Users/")]
    [LocalizedDescription("DescriptionOf_User")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Users
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Users, "Users"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Users = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test.
    /// </summary>
    private IDbEntityCollection part_Assemblies;
    [Relation(typeof(SqlAssembly), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/Assemblies/")]
    [LocalizedDescription("DescriptionOf_Assembly")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Assemblies
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Assemblies, "Assemblies"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Assemblies = value; }
    }

    /// <summary>
    /// Supported on every server version, with availability judged by IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_Triggers;
    [Relation(typeof(SqlTrigger), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/Triggers/")]
    [LocalizedDescription("DescriptionOf_Trigger")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Triggers
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Triggers, "Triggers"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Triggers = value; }
    }

    private IDbEntityCollection part_Types;
    /// <summary>
    /// The relation names SqlTypeBase rather than a concrete type, so this one collection is typed
    /// by that base.
    /// </summary>
    [Relation(typeof(SqlTypeBase), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/Types/")]
    [LocalizedDescription("DescriptionOf_Type")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Types
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Types, "Types"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Types = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test, with availability judged by IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_XmlSchemaCollections;
    [Relation(typeof(SqlXmlSchemaCollection), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/XML Schema Collections/")]
    [LocalizedDescription("DescriptionOf_XmlSchemaCollection")]
    [Entity(NoCache = false)]
    public IDbEntityCollection XmlSchemaCollections
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_XmlSchemaCollections, "XmlSchemaCollections"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_XmlSchemaCollections = value; }
    }

    /// <summary>
    /// Supported on every server version. It is available as soon as the field is non-null, with no
    /// IsEntityCollectionAvailable check.
    /// </summary>
    private IDbEntityCollection part_DatabaseRoles;
    [Relation(typeof(SqlDatabaseRole), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Security/Roles/Database Roles/")]
    [LocalizedDescription("DescriptionOf_DatabaseRole")]
    [Entity(NoCache = false)]
    public IDbEntityCollection DatabaseRoles
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_DatabaseRoles, "DatabaseRoles"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_DatabaseRoles = value; }
    }

    /// <summary>
    /// Same rules as DatabaseRoles: always supported and checked only for null.
    /// </summary>
    private IDbEntityCollection part_ApplicationRoles;
    [Relation(typeof(SqlApplicationRole), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Security/Roles/Application Roles/")]
    [LocalizedDescription("DescriptionOf_ApplicationRole")]
    [Entity(NoCache = false)]
    public IDbEntityCollection ApplicationRoles
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_ApplicationRoles, "ApplicationRoles"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_ApplicationRoles = value; }
    }

    /// <summary>
    /// Supported on every server version, with availability judged by IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_FileGroups;
    [Relation(typeof(SqlFileGroup), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Filegroup/")]
    [LocalizedDescription("DescriptionOf_Filegroup")]
    [Entity(NoCache = false)]
    public IDbEntityCollection FileGroups
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_FileGroups, "FileGroups"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_FileGroups = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test, like the partition schemes and partitions below.
    /// </summary>
    private IDbEntityCollection part_PartitionFunctions;
    [Relation(typeof(SqlPartitionFunction), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Storage/Partitions/Partition Functions")]
    [LocalizedDescription("DescriptionOf_PartitionFunction")]
    [Entity(NoCache = false)]
    public IDbEntityCollection PartitionFunctions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_PartitionFunctions, "PartitionFunctions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_PartitionFunctions = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test. Its display path sits beside PartitionFunctions under
    /// Storage/Partitions.
    /// </summary>
    private IDbEntityCollection part_PartitionSchemes;
    [Relation(typeof(SqlPartitionScheme), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Storage/Partitions/Partition Schemes")]
    [LocalizedDescription("DescriptionOf_PartitionScheme")]
    [Entity(NoCache = false)]
    public IDbEntityCollection PartitionSchemes
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_PartitionSchemes, "PartitionSchemes"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_PartitionSchemes = value; }
    }

    /// <summary>
    /// Gated by the 2005-or-later test. Unlike its partition siblings it carries no DisplayName.
    /// </summary>
    private IDbEntityCollection part_Partitions;
    [Relation(typeof(SqlPartition), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [LocalizedDescription("DescriptionOf_Partition")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Partitions
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Partitions, "Partitions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Partitions = value; }
    }

    /// <summary>
    /// The only collection gated by the 2011-or-later test. Its availability goes through
    /// IsEntityCollectionAvailable.
    /// </summary>
    private IDbEntityCollection part_Sequences;
    [Relation(typeof(SqlSequence), "DatabaseId", new string[] { "DatabaseId" })]
    [Category("Database")]
    [DisplayName("Programmability/Sequences")]
    [LocalizedDescription("DescriptionOf_Sequence")]
    [Entity(NoCache = false)]
    public IDbEntityCollection Sequences
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(part_Sequences, "Sequences"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.part_Sequences = value; }
    }
  }
}
