/*
 * Defines the SQL Server vocabulary of the entity model: string constants for entity kinds and for
 * the named parts of each kind, enums for catalog codes and database options, and interfaces for
 * permissions, extended properties and procedure numbers. There is no logic or mutable state here,
 * only constants, enum members and interface declarations. The many Parts classes repeat shared
 * names such as "ID", "Name", "Parent" and "ExtendedProperties" with identical values, so a
 * part-name string alone does not reveal which entity kind it belongs to; that has to be known
 * separately. Public const values are copied into each referencing assembly at build time, so
 * changing one means rebuilding every assembly that uses it.
 */
namespace Devart.DbEntities.SQLServer
{
    using Devart.DbEntities;
    
    
    /// <summary>
    /// Internal, so only code in this assembly can see or implement it, and it extends IDbEntity,
    /// so any implementer must also meet that contract.
    /// </summary>
    internal interface IHasPermissions : IDbEntity
    {
        
        /// <summary>
        /// Unlike ExtendedProperties on ISupportExtendedProperties, this has a setter, so
        /// implementers must accept having the whole collection replaced, not only read.
        /// </summary>
        IDbEntityCollection Permissions
        {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Does not extend IDbEntity, so implementing it adds a procedure number to a type without also
    /// requiring the entity contract.
    /// </summary>
    public interface INumberedProcedure
    {
        
        /// <summary>
        /// Read-only here; an implementer may still set it internally, but callers typed to this
        /// interface cannot.
        /// </summary>
        int ProcNumber
        {
            get;
        }
    }
    
    /// <summary>
    /// Public and derived from IDbEntity; exposes a get-only collection, so callers add or remove
    /// items through the collection itself rather than by swapping it out.
    /// </summary>
    public interface ISupportExtendedProperties : IDbEntity
    {
        
        IDbEntityCollection ExtendedProperties
        {
            get;
        }
    }
    
    /// <summary>
    /// Member values are explicit and not contiguous, and none of them is 0, so default(LoginType)
    /// or an unassigned field holds 0, which matches no name and fails Enum.IsDefined.
    /// </summary>
    public enum LoginType
    {
        
        SQLLogin = 83,
        
        WindowsUser = 85,
        
        WindowsGroup = 71,
        
        CertificateMapped = 67,
        
        AsymmetricKeyMapped = 75,
    }
    
    /// <summary>
    /// These are single action codes, not bit flags: Select | Insert is 193 | 195 = 195, which is
    /// just Insert, so combining two actions loses one of them.
    /// </summary>
    public enum PermissionAction
    {
        
        Alter = 1,
        
        Control = 2,
        
        Delete = 196,
        
        Execute = 224,
        
        Insert = 195,
        
        /// <summary>
        /// The only zero member, so default(PermissionAction) and any unassigned field read as
        /// None.
        /// </summary>
        None = 0,
        
        ReceiveOrImpersonate = 3,
        
        References = 26,
        
        Select = 193,
        
        Send = 4,
        
        TakeOwnership = 5,
        
        Update = 197,
        
        ViewChangeTracking = 225,
        
        ViewDefinition = 6,
    }
    
    /// <summary>
    /// Database is 0, so an uninitialized PermissionClass reads as Database, not as a missing
    /// value. The values have gaps, so a loop from 0 to the largest value hits undefined numbers;
    /// Enum.GetValues lists only the named ones.
    /// </summary>
    public enum PermissionClass
    {
        
        Assembly = 5,
        
        AsymmetricKey = 26,
        
        Certificate = 25,
        
        Database = 0,
        
        DatabasePrincipal = 4,
        
        FullTextCatalog = 23,
        
        MessageType = 15,
        
        ObjectOrColumn = 1,
        
        RemoteServiceBinding = 18,
        
        Route = 19,
        
        Schema = 3,
        
        Service = 17,
        
        ServiceContract = 16,
        
        SymmetricKey = 24,
        
        Type = 6,
        
        XmlSchemaCollection = 10,
    }
    
    /// <summary>
    /// No member has the value 0, so default(PermissionState) is unnamed. Grant and GrantWithGrant
    /// are separate values, not one value plus a flag.
    /// </summary>
    public enum PermissionState
    {
        
        Deny = 68,
        
        Grant = 71,
        
        GrantWithGrant = 87,
        
        Revoke = 82,
    }
    
    /// <summary>
    /// Every constant's value is exactly its own name, so nameof on the constant gives the same
    /// string as its value.
    /// </summary>
    public static class SQLServerEntityTypes
    {
        
        public const string Server = "Server";
        
        public const string Login = "Login";
        
        public const string Database = "Database";
        
        public const string User = "User";
        
        public const string Schema = "Schema";
        
        public const string Table = "Table";
        
        public const string View = "View";
        
        public const string Column = "Column";
        
        public const string IndexColumn = "IndexColumn";
        
        public const string ForeignKeyColumn = "ForeignKeyColumn";
        
        public const string ExtendedProperty = "ExtendedProperty";
        
        public const string Assembly = "Assembly";
        
        public const string Default = "Default";
        
        public const string PrimaryKey = "PrimaryKey";
        
        public const string UniqueKey = "UniqueKey";
        
        public const string ForeignKey = "ForeignKey";
        
        public const string CheckConstraint = "CheckConstraint";
        
        public const string DefaultConstraint = "DefaultConstraint";
        
        public const string Index = "Index";
        
        public const string ColumnStoreIndex = "ColumnStoreIndex";
        
        public const string XmlIndex = "XmlIndex";
        
        public const string SpatialIndex = "SpatialIndex";
        
        public const string FullTextIndex = "FullTextIndex";
        
        public const string FullTextIndexColumn = "FullTextIndexColumn";
        
        public const string Rule = "Rule";
        
        public const string Statistics = "Statistics";
        
        public const string Synonym = "Synonym";
        
        public const string XmlSchemaCollection = "XmlSchemaCollection";
        
        public const string Function = "Function";
        
        public const string Procedure = "Procedure";
        
        /// <summary>
        /// Kept as a kind separate from Procedure, matching the separate INumberedProcedure
        /// interface and SqlNumberedProcedureParts.
        /// </summary>
        public const string NumberedProcedure = "NumberedProcedure";
        
        public const string FileGroup = "FileGroup";
        
        public const string PartitionFunction = "PartitionFunction";
        
        public const string PartitionScheme = "PartitionScheme";
        
        public const string Partition = "Partition";
        
        public const string AsymmetricKey = "AsymmetricKey";
        
        public const string Certificate = "Certificate";
        
        public const string Privilege = "Privilege";
        
        public const string DatabaseRole = "DatabaseRole";
        
        public const string ApplicationRole = "ApplicationRole";
        
        public const string SymmetricKey = "SymmetricKey";
        
        public const string BrokerPriority = "BrokerPriority";
        
        public const string Contract = "Contract";
        
        public const string EventNotification = "EventNotification";
        
        public const string MessageType = "MessageType";
        
        public const string Queue = "Queue";
        
        public const string RemoteServiceBinding = "RemoteServiceBinding";
        
        public const string Route = "Route";
        
        public const string Service = "Service";
        
        public const string LogonTrigger = "LogonTrigger";
        
        public const string DdlTrigger = "DdlTrigger";
        
        public const string DmlTrigger = "DmlTrigger";
        
        public const string ServerTrigger = "ServerTrigger";
        
        public const string PrimitiveType = "PrimitiveType";
        
        public const string TableType = "TableType";
        
        public const string CLRType = "CLRType";
        
        public const string Sequence = "Sequence";
        
        public const string Permission = "Permission";
        
        public const string Parameter = "Parameter";
    }
    
    /// <summary>
    /// Part names for an application role; DefaultSchema and DefaultSchemaRef are two distinct
    /// parts with different strings, so neither can stand in for the other.
    /// </summary>
    public static class SqlApplicationRoleParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string DefaultSchema = "DefaultSchema";
        
        public const string DefaultSchemaRef = "DefaultSchemaRef";
        
        public const string Password = "Password";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for an assembly entity; the shared ID, Name, Parent and ExtendedProperties values
    /// equal those in the other Parts classes.
    /// </summary>
    public static class SqlAssemblyParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string ClrName = "ClrName";
        
        public const string IsVisible = "IsVisible";
        
        public const string PermissionSet = "PermissionSet";
    }
    
    /// <summary>
    /// Numbering starts at 1, so 0, the default of any field of this type, is not a named
    /// permission set.
    /// </summary>
    public enum SqlAssemblyPermissionSet
    {
        
        SafeAccess = 1,
        
        ExternalAccess = 2,
        
        UnsafeAccess = 3,
    }
    
    /// <summary>
    /// Part names for a CLR type; DataType and BaseDataType are separate parts, as they are for
    /// columns and primitive types.
    /// </summary>
    public static class SqlCLRTypeParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string DataType = "DataType";
        
        public const string BaseDataType = "BaseDataType";
        
        public const string IsUserDefined = "IsUserDefined";
        
        public const string TypeFullName = "TypeFullName";
        
        public const string TypeQualifiedName = "TypeQualifiedName";
        
        public const string IsBinaryOrdered = "IsBinaryOrdered";
        
        public const string ProgID = "ProgID";
        
        public const string IsFixedLength = "IsFixedLength";
        
        public const string MaxLength = "MaxLength";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a check constraint, including the IsNotTrusted and IsNotForReplication state
    /// parts that SqlForeignKeyParts also uses.
    /// </summary>
    public static class SqlCheckConstraintParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string IsEnabled = "IsEnabled";
        
        public const string Expression = "Expression";
        
        public const string IsSystemNamed = "IsSystemNamed";
        
        public const string UsesDatabaseCollation = "UsesDatabaseCollation";
        
        public const string IsNotForReplication = "IsNotForReplication";
        
        public const string IsNotTrusted = "IsNotTrusted";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Rules is 0, so an unset sort mode reads as Rules.
    /// </summary>
    public enum SqlCollationSortMode
    {
        
        Rules = 0,
        
        Binary = 1,
        
        CodePoints = 2,
    }
    
    /// <summary>
    /// Part names for a column; the identity parts (seed, increment, current value) and the
    /// computed-column parts (IsComputed, IsPersisted, Expression) are separate names, not one
    /// composite part.
    /// </summary>
    public static class SqlColumnParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string DataType = "DataType";
        
        public const string BaseDataType = "BaseDataType";
        
        public const string IsNullable = "IsNullable";
        
        public const string MaxLength = "MaxLength";
        
        public const string Precision = "Precision";
        
        public const string Scale = "Scale";
        
        public const string CollationName = "CollationName";
        
        public const string IsRowGUID = "IsRowGUID";
        
        public const string IsIdentity = "IsIdentity";
        
        public const string IdentitySeed = "IdentitySeed";
        
        public const string IdentityIncrement = "IdentityIncrement";
        
        public const string IdentityValue = "IdentityValue";
        
        public const string IsComputed = "IsComputed";
        
        public const string IsPersisted = "IsPersisted";
        
        public const string Expression = "Expression";
        
        public const string IsFileStream = "IsFileStream";
        
        public const string IsSparse = "IsSparse";
        
        public const string IsXmlDocument = "IsXmlDocument";
        
        public const string IsColumnSet = "IsColumnSet";
        
        public const string UsesDatabaseCollation = "UsesDatabaseCollation";
        
        public const string IsAnsiPadded = "IsAnsiPadded";
        
        public const string IsReplicated = "IsReplicated";
        
        public const string IsNonSqlSubscribed = "IsNonSqlSubscribed";
        
        public const string IsMergePublished = "IsMergePublished";
        
        public const string IsDtsReplicated = "IsDtsReplicated";
        
        public const string IsNotForReplication = "IsNotForReplication";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Plain int constants rather than an enum, so they compare with ordinary integer operators.
    /// Several names share a value: SQLServer_10_0, SQLServer_10_5, SQLServer2008 and
    /// SQLServer2008R2 are all 100, so a check such as level &gt;= SQLServer_10_5 is the same as
    /// level &gt;= SQLServer_10_0 and cannot separate them.
    /// </summary>
    public static class SqlCompatibilityLevel
    {
        
        public const int SQLServer_6_0 = 60;
        
        public const int SQLServer_6_5 = 65;
        
        public const int SQLServer_7_0 = 70;
        
        public const int SQLServer_8_0 = 80;
        
        public const int SQLServer_9_0 = 90;
        
        public const int SQLServer_10_0 = 100;
        
        /// <summary>
        /// Equals SQLServer_10_0, so a stored 100 cannot show which of the two names was meant.
        /// </summary>
        public const int SQLServer_10_5 = 100;
        
        public const int SQLServer_11_0 = 110;
        
        /// <summary>
        /// Same value as SQLServer_8_0; the year-style names repeat the dotted ones (2005 = 90,
        /// 2011 = 110).
        /// </summary>
        public const int SQLServer2000 = 80;
        
        public const int SQLServer2005 = 90;
        
        public const int SQLServer2008 = 100;
        
        public const int SQLServer2008R2 = 100;
        
        public const int SQLServer2011 = 110;
    }
    
    /// <summary>
    /// None is 0, so an uninitialized compression value means None. Row and Page are alternatives,
    /// not combinable bits.
    /// </summary>
    public enum SqlDataCompression
    {
        
        None = 0,
        
        Row = 1,
        
        Page = 2,
    }
    
    /// <summary>
    /// Values are explicit and have gaps, so the order of members says nothing about their numbers.
    /// Unknown = 0 is what an unset field reads as.
    /// </summary>
    public enum SqlDataType
    {
        
        Unknown = 0,
        
        Bit = 104,
        
        TinyInt = 48,
        
        SmallInt = 52,
        
        Integer = 56,
        
        BigInt = 127,
        
        Decimal = 106,
        
        Numeric = 108,
        
        Real = 59,
        
        Float = 62,
        
        SmallMoney = 122,
        
        Money = 60,
        
        Time = 41,
        
        Date = 40,
        
        SmallDateTime = 58,
        
        DateTime = 61,
        
        DateTime2 = 42,
        
        DateTimeOffset = 43,
        
        /// <summary>
        /// TimeStamp and RowVersion are both 189, so 189 has two names: ToString returns only one
        /// of them, parsing either name gives 189, and a switch cannot list both as separate cases.
        /// </summary>
        TimeStamp = 189,
        
        RowVersion = 189,
        
        UniqueIdentifier = 36,
        
        Char = 175,
        
        NChar = 239,
        
        VarChar = 167,
        
        NVarChar = 231,
        
        /// <summary>
        /// At 256, SysName is the only member above the range 0 to 255, so it does not fit in a
        /// byte.
        /// </summary>
        SysName = 256,
        
        Text = 35,
        
        NText = 99,
        
        XML = 241,
        
        Binary = 173,
        
        VarBinary = 165,
        
        Image = 34,
        
        Variant = 98,
        
        CLR = 240,
        
        HierarchyID = 128,
        
        Geometry = 129,
        
        Geography = 130,
        
        Table = 243,
    }
    
    /// <summary>
    /// Flags: each option is its own bit, so options combine with |. For example,
    /// AutoCreateStatistics | AutoUpdateStatistics = 2 | 8 = 10, and HasFlag(None) is true for any
    /// value because None is 0.
    /// </summary>
    [System.FlagsAttribute()]
    public enum SqlDatabaseAutoOptions
    {
        
        None = 0,
        
        AutoClose = 1,
        
        AutoCreateStatistics = 2,
        
        AutoShrink = 4,
        
        AutoUpdateStatistics = 8,
        
        AutoUpdateStatisticsAsync = 16,
    }
    
    /// <summary>
    /// Flags with two bits: CloseOnCommit | DefaultLocal = 3; None = 0 means neither is set.
    /// </summary>
    [System.FlagsAttribute()]
    public enum SqlDatabaseCursorOptions
    {
        
        None = 0,
        
        CloseOnCommit = 1,
        
        DefaultLocal = 2,
    }
    
    /// <summary>
    /// Web is 0, so an unset edition reads as Web rather than as an unknown edition.
    /// </summary>
    public enum SqlDatabaseEdition
    {
        
        Web = 0,
        
        Business = 1,
    }
    
    /// <summary>
    /// Flags: TrustWorthy | DbChaining = 3; a value of 0 means neither option is on.
    /// </summary>
    [System.FlagsAttribute()]
    public enum SqlDatabaseExternalAccessOptions
    {
        
        None = 0,
        
        TrustWorthy = 1,
        
        DbChaining = 2,
    }
    
    /// <summary>
    /// Contiguous values 0 through 9, with Nothing = 0 as the default. This is a single reason, not
    /// combinable bits.
    /// </summary>
    public enum SqlDatabaseLogReuseWaits
    {
        
        Nothing = 0,
        
        Checkpoint = 1,
        
        LogBackup = 2,
        
        BackupOrRestore = 3,
        
        Transaction = 4,
        
        Mirroring = 5,
        
        Replication = 6,
        
        SnapshotCreation = 7,
        
        LogScan = 8,
        
        Other = 9,
    }
    
    /// <summary>
    /// Values are ordinals 0 to 6, not sizes: _10Gb is 2, so casting to int does not give
    /// gigabytes. The size comes only from the member name.
    /// </summary>
    public enum SqlDatabaseMaxSize
    {
        
        _1Gb = 0,
        
        _5Gb = 1,
        
        _10Gb = 2,
        
        _20Gb = 3,
        
        _30Gb = 4,
        
        _40Gb = 5,
        
        _50Gb = 6,
    }
    
    /// <summary>
    /// Not a flags enum: values 0 to 2 name one choice each, and None = 0 is the default.
    /// </summary>
    public enum SqlDatabasePageVerifyOptions
    {
        
        None = 0,
        
        TornPageDetection = 1,
        
        Checksum = 2,
    }
    
    /// <summary>
    /// Simple is 0, so an unset parameterization mode reads as Simple.
    /// </summary>
    public enum SqlDatabaseParameterizationMode
    {
        
        Simple = 0,
        
        Forced = 1,
    }
    
    /// <summary>
    /// Part names for a database. The singular names (options, state, flags) and the plural names
    /// (Tables, Views, Users, and so on) share one namespace of strings, so the value alone does
    /// not show whether a part is a scalar or a child collection.
    /// </summary>
    public static class SqlDatabaseParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        /// <summary>
        /// SqlOptions, AutoOptions, CursorOptions and ExternalAccessOptions name parts whose enums
        /// are bit sets, while PageVerifyOptions names a part whose enum holds a single choice.
        /// </summary>
        public const string SqlOptions = "SqlOptions";
        
        public const string AutoOptions = "AutoOptions";
        
        public const string CursorOptions = "CursorOptions";
        
        public const string PageVerifyOptions = "PageVerifyOptions";
        
        public const string ExternalAccessOptions = "ExternalAccessOptions";
        
        public const string RecoveryModel = "RecoveryModel";
        
        public const string UserAccess = "UserAccess";
        
        public const string CollationName = "CollationName";
        
        public const string SnapshotIsolationState = "SnapshotIsolationState";
        
        public const string IsReadOnly = "IsReadOnly";
        
        public const string CompatibilityLevel = "CompatibilityLevel";
        
        public const string State = "State";
        
        public const string ParameterizationMode = "ParameterizationMode";
        
        public const string IsFulltextEnabled = "IsFulltextEnabled";
        
        /// <summary>
        /// The value matches the constant name character for character, so code that builds or
        /// compares this part name must use exactly this spelling.
        /// </summary>
        public const string ReadCommitedShapshot = "ReadCommitedShapshot";
        
        public const string IsDateCorrelationOn = "IsDateCorrelationOn";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string ServiceBrokerId = "ServiceBrokerId";
        
        public const string IsBrokerEnabled = "IsBrokerEnabled";
        
        public const string HonorBrokerPriority = "HonorBrokerPriority";
        
        public const string OwnerSID = "OwnerSID";
        
        public const string FamilyGUID = "FamilyGUID";
        
        public const string IsSnapshot = "IsSnapshot";
        
        public const string IsMasterKeyEncryptedByServer = "IsMasterKeyEncryptedByServer";
        
        public const string IsPublished = "IsPublished";
        
        public const string IsSubscribed = "IsSubscribed";
        
        public const string IsMergePublished = "IsMergePublished";
        
        public const string IsDistributor = "IsDistributor";
        
        public const string IsSyncWithBackup = "IsSyncWithBackup";
        
        public const string MaxSize = "MaxSize";
        
        public const string Edition = "Edition";
        
        public const string Tables = "Tables";
        
        public const string Views = "Views";
        
        public const string Schemas = "Schemas";
        
        public const string Users = "Users";
        
        public const string Assemblies = "Assemblies";
        
        public const string Triggers = "Triggers";
        
        public const string Types = "Types";
        
        public const string XmlSchemaCollections = "XmlSchemaCollections";
        
        public const string FileGroups = "FileGroups";
        
        public const string PartitionFunctions = "PartitionFunctions";
        
        public const string PartitionSchemes = "PartitionSchemes";
        
        public const string Partitions = "Partitions";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string Sequences = "Sequences";
        
        public const string DatabaseRoles = "DatabaseRoles";
        
        public const string ApplicationRoles = "ApplicationRoles";
        
        public const string Permissions = "Permissions";
        
        public const string Functions = "Functions";
        
        public const string Procedures = "Procedures";
        
        public const string Synonyms = "Synonyms";
    }
    
    /// <summary>
    /// Numbering starts at 1, so 0, the default, is not a named recovery model.
    /// </summary>
    public enum SqlDatabaseRecoveryModels
    {
        
        Full = 1,
        
        BulkLogged = 2,
        
        Simple = 3,
    }
    
    /// <summary>
    /// Part names for a database role; Members is a separate part from Owner.
    /// </summary>
    public static class SqlDatabaseRoleParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Owner = "Owner";
        
        public const string IsFixed = "IsFixed";
        
        public const string Members = "Members";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Off is 0 and the default; the two in-transition values lie between the steady states On and
    /// Off only by number, not by meaning.
    /// </summary>
    public enum SqlDatabaseSnapshotIsolationStates
    {
        
        Off = 0,
        
        On = 1,
        
        InTransitionToOn = 2,
        
        InTransitionToOff = 3,
    }
    
    /// <summary>
    /// Values are distinct powers of two, so each option takes its own bit: AnsiNulls |
    /// QuotedIdentifier = 2 | 128 = 130, and each can be tested with a bitwise AND. No
    /// FlagsAttribute is applied, so ToString on a combined value such as 130 prints the number
    /// rather than the option names.
    /// </summary>
    public enum SqlDatabaseSqlOptions
    {
        
        None = 0,
        
        AnsiNullDefault = 1,
        
        AnsiNulls = 2,
        
        AnsiPadding = 4,
        
        AnsiWarnings = 8,
        
        ArithAbort = 16,
        
        ConcatNullYieldsNull = 32,
        
        NumericRoundAbort = 64,
        
        QuotedIdentifier = 128,
        
        RecursiveTriggers = 256,
    }
    
    /// <summary>
    /// Online is 0 and the default; values run contiguously from 0 to 7.
    /// </summary>
    public enum SqlDatabaseStates
    {
        
        Online = 0,
        
        Restoring = 1,
        
        Recovering = 2,
        
        RecoveryPending = 3,
        
        Suspect = 4,
        
        Emergency = 5,
        
        Offline = 6,
        
        Copying = 7,
    }
    
    /// <summary>
    /// MultiUser is 0, so an unset access mode reads as MultiUser.
    /// </summary>
    public enum SqlDatabaseUserAccess
    {
        
        MultiUser = 0,
        
        SingleUser = 1,
        
        RestrictedUser = 2,
    }
    
    /// <summary>
    /// Part names for a DDL trigger. It shares its CLR-binding parts (ClrAssembly, AssemblyClass,
    /// AssemblyMethod) with SqlDmlTriggerParts but lacks IsNotForReplication.
    /// </summary>
    public static class SqlDdlTriggerParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string ClrAssembly = "ClrAssembly";
        
        public const string AssemblyClass = "AssemblyClass";
        
        public const string AssemblyMethod = "AssemblyMethod";
        
        public const string Kind = "Kind";
        
        public const string UsesAnsiNulls = "UsesAnsiNulls";
        
        public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
        
        public const string IsEnabled = "IsEnabled";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string Definition = "Definition";
    }
    
    /// <summary>
    /// Part names for a default constraint; ColumnRef is the part that refers to the bound column,
    /// which SqlDefaultParts does not have.
    /// </summary>
    public static class SqlDefaultConstraintParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Expression = "Expression";
        
        public const string IsSystemNamed = "IsSystemNamed";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string ColumnRef = "ColumnRef";
    }
    
    /// <summary>
    /// Part names for a standalone default object: only an Expression and the common parts, with no
    /// column reference.
    /// </summary>
    public static class SqlDefaultParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Expression = "Expression";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a DML trigger; the same as SqlDdlTriggerParts plus IsNotForReplication.
    /// </summary>
    public static class SqlDmlTriggerParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string ClrAssembly = "ClrAssembly";
        
        public const string AssemblyClass = "AssemblyClass";
        
        public const string AssemblyMethod = "AssemblyMethod";
        
        public const string Kind = "Kind";
        
        public const string UsesAnsiNulls = "UsesAnsiNulls";
        
        public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
        
        public const string IsEnabled = "IsEnabled";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string Definition = "Definition";
        
        public const string IsNotForReplication = "IsNotForReplication";
    }
    
    /// <summary>
    /// Has no ID part, unlike most entity Parts classes; only Name, Parent and Value are listed.
    /// </summary>
    public static class SqlExtendedPropertyParts
    {
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Value = "Value";
    }
    
    /// <summary>
    /// Part names for a filegroup; Guid is the only part here named after a type rather than a
    /// property.
    /// </summary>
    public static class SqlFileGroupParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string IsDefault = "IsDefault";
        
        public const string IsReadOnly = "IsReadOnly";
        
        public const string IsFilestreamGroup = "IsFilestreamGroup";
        
        public const string Guid = "Guid";
    }
    
    /// <summary>
    /// Contains only Parent; no ID or Name part is listed for a foreign key column.
    /// </summary>
    public static class SqlForeignKeyColumnParts
    {
        
        public const string Parent = "Parent";
    }
    
    /// <summary>
    /// Part names for a foreign key; DeleteAction and UpdateAction are separate parts, and Columns
    /// is the child collection part.
    /// </summary>
    public static class SqlForeignKeyParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string IsEnabled = "IsEnabled";
        
        public const string IsSystemNamed = "IsSystemNamed";
        
        public const string IsNotForReplication = "IsNotForReplication";
        
        public const string IsNotTrusted = "IsNotTrusted";
        
        public const string DeleteAction = "DeleteAction";
        
        public const string UpdateAction = "UpdateAction";
        
        public const string Columns = "Columns";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a function; the Type part and OutputTableRef are extra, and Parameters is
    /// shared with SqlProcedureParts.
    /// </summary>
    public static class SqlFunctionParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Definition = "Definition";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string UsesAnsiNulls = "UsesAnsiNulls";
        
        public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string ExecuteAsPrincipalRef = "ExecuteAsPrincipalRef";
        
        public const string IsSchemaBound = "IsSchemaBound";
        
        public const string SchemaRef = "SchemaRef";
        
        public const string Parameters = "Parameters";
        
        public const string OutputTableRef = "OutputTableRef";
        
        public const string Type = "Type";
    }
    
    /// <summary>
    /// Unknown is 0, so an unset function type reads as Unknown.
    /// </summary>
    public enum SqlFunctionType
    {
        
        Unknown = 0,
        
        Inline = 1,
        
        Scalar = 2,
        
        Table = 3,
    }
    
    /// <summary>
    /// Internal, so it is visible only inside this assembly. Its values coincide with the matching
    /// public constants (for example, SqlTableParts.IsMsShipped and this IsMsShipped are both
    /// "IsMsShipped"), so code that mixes the two still compares equal.
    /// </summary>
    internal static class SqlGenericParts
    {
        
        public const string ServerInfo = "ServerInfo";
        
        public const string IsMsShipped = "IsMsShipped";
        
        public const string CreateDate = "CreateDate";
        
        public const string ModifyDate = "ModifyDate";
        
        public const string IsSystemNamed = "IsSystemNamed";
        
        public const string IsUserDefined = "IsUserDefined";
        
        public const string IsEnabled = "IsEnabled";
        
        public const string DataType = "DataType";
        
        public const string BaseDataType = "BaseDataType";
        
        public const string IsFixedLength = "IsFixedLength";
        
        public const string MaxLength = "MaxLength";
        
        public const string UsesDatabaseCollation = "UsesDatabaseCollation";
        
        public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
        
        public const string UsesAnsiNulls = "UsesAnsiNulls";
        
        public const string IsNotForReplication = "IsNotForReplication";
        
        public const string IsPublished = "IsPublished";
        
        public const string IsSchemaPublished = "IsSchemaPublished";
        
        public const string IsNotTrusted = "IsNotTrusted";
        
        public const string IsSchemaBound = "IsSchemaBound";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string Assemblies = "Assemblies";
        
        public const string Types = "Types";
        
        public const string Owner = "Owner";
        
        public const string Password = "Password";
        
        public const string ExecuteAsPrincipalRef = "ExecuteAsPrincipalRef";
        
        public const string SchemaRef = "SchemaRef";
        
        public const string SchemaName = "SchemaName";
        
        public const string TypeRef = "TypeRef";
        
        public const string Parameters = "Parameters";
        
        public const string Permissions = "Permissions";
    }
    
    /// <summary>
    /// Values grow by a factor of four (16, 64, 256), so numeric order matches Low &lt; Medium &lt;
    /// High. No member is 0, so the default is unnamed.
    /// </summary>
    public enum SqlGridDensity
    {
        
        Low = 16,
        
        Medium = 64,
        
        High = 256,
    }
    
    /// <summary>
    /// Part names for an index column: only Parent plus the per-column settings IsIncluded,
    /// SortOrder and PartitionOrdinal.
    /// </summary>
    public static class SqlIndexColumnParts
    {
        
        public const string Parent = "Parent";
        
        public const string IsIncluded = "IsIncluded";
        
        public const string SortOrder = "SortOrder";
        
        public const string PartitionOrdinal = "PartitionOrdinal";
    }
    
    /// <summary>
    /// Part names for an index. It covers ordinary, key-backed and spatial indexes in one list; the
    /// bounding-box, Density1 to Density4 and CellsPerObject parts belong to the spatial case.
    /// </summary>
    public static class SqlIndexParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Columns = "Columns";
        
        public const string IsEnabled = "IsEnabled";
        
        public const string IsClustered = "IsClustered";
        
        public const string IsUnique = "IsUnique";
        
        public const string HasFilter = "HasFilter";
        
        public const string Filter = "Filter";
        
        public const string IsPrimaryKey = "IsPrimaryKey";
        
        public const string IsUniqueKey = "IsUniqueKey";
        
        public const string FillFactor = "FillFactor";
        
        public const string IsPadded = "IsPadded";
        
        public const string IgnoreDupKey = "IgnoreDupKey";
        
        public const string StatisticsNoRecompute = "StatisticsNoRecompute";
        
        public const string AllowRowLocks = "AllowRowLocks";
        
        public const string AllowPageLocks = "AllowPageLocks";
        
        public const string Partitions = "Partitions";
        
        public const string Type = "Type";
        
        public const string TesselationScheme = "TesselationScheme";
        
        public const string BBoxXMin = "BBoxXMin";
        
        public const string BBoxYMin = "BBoxYMin";
        
        public const string BBoxXMax = "BBoxXMax";
        
        public const string BBoxYMax = "BBoxYMax";
        
        public const string Density1 = "Density1";
        
        public const string Density2 = "Density2";
        
        public const string Density3 = "Density3";
        
        public const string Density4 = "Density4";
        
        public const string CellsPerObject = "CellsPerObject";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a login. Inside this class the name LoginType refers to the constant below,
    /// not the LoginType enum, so code written here would have to qualify the enum to reach it.
    /// </summary>
    public static class SqlLoginParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string LoginType = "LoginType";
        
        public const string Password = "Password";
        
        public const string PasswordHash = "PasswordHash";
        
        public const string SID = "SID";
        
        public const string Credential = "Credential";
        
        public const string AsymmetricKey = "AsymmetricKey";
        
        public const string Certificate = "Certificate";
        
        public const string DefaultDatabase = "DefaultDatabase";
        
        public const string DefaultLanguage = "DefaultLanguage";
        
        public const string CheckExpiration = "CheckExpiration";
        
        public const string CheckPolicy = "CheckPolicy";
        
        public const string IsEnabled = "IsEnabled";
    }
    
    /// <summary>
    /// Uses ProcNumber in place of an ID part, and has no ExtendedProperties, UsesAnsiNulls or
    /// UsesQuotedIdentifier parts, unlike SqlProcedureParts.
    /// </summary>
    public static class SqlNumberedProcedureParts
    {
        
        public const string ProcNumber = "ProcNumber";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Definition = "Definition";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string ExecuteAsPrincipalRef = "ExecuteAsPrincipalRef";
    }
    
    /// <summary>
    /// Part names for a parameter; TypeRef and XmlSchemaCollectionRef are reference parts, while
    /// MaxLength, Precision and Scale describe the type in place.
    /// </summary>
    public static class SqlParameterParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string TypeRef = "TypeRef";
        
        public const string XmlSchemaCollectionRef = "XmlSchemaCollectionRef";
        
        public const string MaxLength = "MaxLength";
        
        public const string Precision = "Precision";
        
        public const string Scale = "Scale";
        
        public const string IsXmlDocument = "IsXmlDocument";
        
        public const string IsOutput = "IsOutput";
        
        public const string IsCursorRef = "IsCursorRef";
        
        public const string IsReadOnly = "IsReadOnly";
        
        public const string DefaultValue = "DefaultValue";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a partition; Ordinal and DataCompression are its only specific parts.
    /// </summary>
    public static class SqlPartitionParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Ordinal = "Ordinal";
        
        public const string DataCompression = "DataCompression";
    }
    
    /// <summary>
    /// Has neither ID nor Parent; a permission is described by its class, action, state and three
    /// references (grantee, grantor, entity).
    /// </summary>
    public static class SqlPermissionParts
    {
        
        public const string Name = "Name";
        
        public const string ClassOfObject = "ClassOfObject";
        
        public const string Action = "Action";
        
        public const string State = "State";
        
        public const string GranteeRef = "GranteeRef";
        
        public const string GrantorRef = "GrantorRef";
        
        public const string EntityRef = "EntityRef";
    }
    
    /// <summary>
    /// Part names for a primary key: Columns plus the common parts, with none of the state flags
    /// that SqlForeignKeyParts has.
    /// </summary>
    public static class SqlPrimaryKeyParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Columns = "Columns";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a primitive type; IsNullable and CollationName appear here as they do in
    /// SqlColumnParts.
    /// </summary>
    public static class SqlPrimitiveTypeParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string DataType = "DataType";
        
        public const string BaseDataType = "BaseDataType";
        
        public const string MaxLength = "MaxLength";
        
        public const string Precision = "Precision";
        
        public const string Scale = "Scale";
        
        public const string CollationName = "CollationName";
        
        public const string IsNullable = "IsNullable";
        
        public const string IsUserDefined = "IsUserDefined";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a procedure; NumberedProcedures is the child collection whose members use
    /// SqlNumberedProcedureParts.
    /// </summary>
    public static class SqlProcedureParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Definition = "Definition";
        
        public const string IsEncrypted = "IsEncrypted";
        
        public const string UsesAnsiNulls = "UsesAnsiNulls";
        
        public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
        
        public const string NumberedProcedures = "NumberedProcedures";
        
        public const string ExtendedProperties = "ExtendedProperties";
        
        public const string ExecuteAsPrincipalRef = "ExecuteAsPrincipalRef";
        
        public const string IsSchemaBound = "IsSchemaBound";
        
        public const string SchemaRef = "SchemaRef";
        
        public const string Parameters = "Parameters";
    }
    
    /// <summary>
    /// NoAction is 0, so an unset delete or update action reads as NoAction.
    /// </summary>
    public enum SqlReferentialAction
    {
        
        NoAction = 0,
        
        Cascade = 1,
        
        SetNull = 2,
        
        SetDefault = 3,
    }
    
    /// <summary>
    /// Part names for a rule object; its members are the same as SqlDefaultParts.
    /// </summary>
    public static class SqlRuleParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Expression = "Expression";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a schema; besides Owner and the common parts, every other entry names a child
    /// collection.
    /// </summary>
    public static class SqlSchemaParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Tables = "Tables";
        
        public const string Views = "Views";
        
        public const string Synonyms = "Synonyms";
        
        public const string XmlSchemaCollections = "XmlSchemaCollections";
        
        public const string Defaults = "Defaults";
        
        public const string Rules = "Rules";
        
        public const string Types = "Types";
        
        public const string Sequences = "Sequences";
        
        public const string Owner = "Owner";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a sequence; StartValue, MinValue, MaxValue and CurValue are separate parts,
    /// as are IsCached and CacheSize.
    /// </summary>
    public static class SqlSequenceParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string StartValue = "StartValue";
        
        public const string Increment = "Increment";
        
        public const string MinValue = "MinValue";
        
        public const string MaxValue = "MaxValue";
        
        public const string CurValue = "CurValue";
        
        public const string IsCycling = "IsCycling";
        
        public const string IsCached = "IsCached";
        
        public const string CacheSize = "CacheSize";
        
        public const string Precision = "Precision";
        
        public const string IsExhausted = "IsExhausted";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Unknown is 0 and the default. Numbering is independent of SqlServerEngineEditions:
    /// Enterprise is 8 here but 3 there, so casting between the two enums changes the meaning.
    /// </summary>
    public enum SqlServerEditions
    {
        
        Unknown = 0,
        
        Desktop = 1,
        
        Personal = 2,
        
        Express = 3,
        
        ExpressAdvanced = 4,
        
        Developer = 5,
        
        Standard = 6,
        
        EnterpriseEvaluation = 7,
        
        Enterprise = 8,
        
        DataCenter = 9,
        
        Workgroup = 10,
        
        WindowsEmbeddedSQL = 11,
        
        SmallBussiness = 12,
        
        Web = 13,
        
        Azure = 14,
    }
    
    /// <summary>
    /// A separate, shorter numbering from SqlServerEditions; Express is 4 here but 3 in that enum.
    /// </summary>
    public enum SqlServerEngineEditions
    {
        
        Unknown = 0,
        
        Personal = 1,
        
        Standard = 2,
        
        Enterprise = 3,
        
        Express = 4,
    }
    
    /// <summary>
    /// Part names for a server. Most are public, but the last two are internal, so code outside
    /// this assembly cannot refer to them by name.
    /// </summary>
    public static class SqlServerParts
    {
        
        public const string Name = "Name";
        
        public const string MachineName = "MachineName";
        
        public const string InstanceName = "InstanceName";
        
        public const string EngineEdition = "EngineEdition";
        
        public const string Edition = "Edition";
        
        public const string ProductVersion = "ProductVersion";
        
        public const string ProductLevel = "ProductLevel";
        
        public const string CLRVersion = "CLRVersion";
        
        public const string CollationName = "CollationName";
        
        public const string CollationID = "CollationID";
        
        public const string ComparisonStyle = "ComparisonStyle";
        
        public const string ComputerNamePhysicalNetBIOS = "ComputerNamePhysicalNetBIOS";
        
        public const string ProcessID = "ProcessID";
        
        public const string ProcessorCount = "ProcessorCount";
        
        public const string PhysicalMemory = "PhysicalMemory";
        
        public const string IsClustered = "IsClustered";
        
        public const string IsFullTextInstalled = "IsFullTextInstalled";
        
        public const string IsIntegratedSecurityOnly = "IsIntegratedSecurityOnly";
        
        public const string IsSingleUser = "IsSingleUser";
        
        public const string Databases = "Databases";
        
        public const string Types = "Types";
        
        public const string Assemblies = "Assemblies";
        
        public const string Logins = "Logins";
        
        /// <summary>
        /// Internal, unlike the other server parts, so only this assembly can use the constant.
        /// </summary>
        internal const string BackupDirectory = "BackupDirectory";
        
        internal const string SupportedCollations = "SupportedCollations";
    }
    
    /// <summary>
    /// Numbering starts at 1; 0, the default, is not a named spatial index type.
    /// </summary>
    public enum SqlSpatialIndexType
    {
        
        Geometry = 1,
        
        Geography = 2,
    }
    
    /// <summary>
    /// Part names for a statistics object; HasFilter and Filter are also listed in SqlIndexParts,
    /// and NoRecompute here differs from StatisticsNoRecompute there.
    /// </summary>
    public static class SqlStatisticsParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string Columns = "Columns";
        
        public const string SampleValue = "SampleValue";
        
        public const string SampleKind = "SampleKind";
        
        public const string HasFilter = "HasFilter";
        
        public const string Filter = "Filter";
        
        public const string NoRecompute = "NoRecompute";
    }
    
    /// <summary>
    /// Part names for a synonym; EntityName and EntityRef are two separate parts, one a name and
    /// one a reference.
    /// </summary>
    public static class SqlSynonymParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string EntityName = "EntityName";
        
        public const string EntityRef = "EntityRef";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
    
    /// <summary>
    /// Part names for a table. The first group are scalar properties and flags, and Columns through
    /// Triggers name child collections. The value "Statistics" is also an entity kind in
    /// SQLServerEntityTypes.
    /// </summary>
    public static class SqlTableParts
    {
        
        public const string ID = "ID";
        
        public const string Name = "Name";
        
        public const string Parent = "Parent";
        
        public const string UsesAnsiNulls = "UsesAnsiNulls";
        
        public const string IsMsShipped = "IsMsShipped";
        
        public const string CreateDate = "CreateDate";
        
        public const string ModifyDate = "ModifyDate";
        
        public const string IsPublished = "IsPublished";
        
        public const string IsSchemaPublished = "IsSchemaPublished";
        
        public const string IsMergePublished = "IsMergePublished";
        
        public const string IsReplicated = "IsReplicated";
        
        public const string HasReplicationFilter = "HasReplicationFilter";
        
        public const string IsSyncTranSubscribed = "IsSyncTranSubscribed";
        
        public const string HasUncheckedAssemblyData = "HasUncheckedAssemblyData";
        
        public const string TextInRowLimit = "TextInRowLimit";
        
        public const string LargeValueTypesOutOfRow = "LargeValueTypesOutOfRow";
        
        public const string LockOnBulkLoad = "LockOnBulkLoad";
        
        public const string IsTrackedByCDC = "IsTrackedByCDC";
        
        public const string LockEscalation = "LockEscalation";
        
        public const string Columns = "Columns";
        
        public const string UniqueKeys = "UniqueKeys";
        
        public const string ForeignKeys = "ForeignKeys";
        
        public const string CheckConstraints = "CheckConstraints";
        
        public const string DefaultConstraints = "DefaultConstraints";
        
        public const string Indexes = "Indexes";
        
        public const string Statistics = "Statistics";
        
        public const string Triggers = "Triggers";
        
        public const string ExtendedProperties = "ExtendedProperties";
    }
}
