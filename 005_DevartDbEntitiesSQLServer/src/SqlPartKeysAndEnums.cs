namespace Devart.DbEntities.SQLServer {
  using System;
  /// <summary>
  /// These are property keys for a table type, and each key's text equals its member name. Being
  /// const, the strings are copied into every calling assembly when it compiles, so changing a
  /// value requires rebuilding those callers too.
  /// </summary>
  public static class SqlTableTypeParts {
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";
    public const string DataType = "DataType";
    public const string BaseDataType = "BaseDataType";
    public const string Columns = "Columns";
    public const string CheckConstraints = "CheckConstraints";
    public const string Indexes = "Indexes";
    public const string UniqueKeys = "UniqueKeys";
    public const string IsUserDefined = "IsUserDefined";
    public const string ExtendedProperties = "ExtendedProperties";
  }
  /// <summary>
  /// Defines transaction isolation levels. 
  /// </summary>
  public enum SqlTransactionIsolationLevel
  {
    /// <summary>
    /// Holds no lock when the current transaction is reading while it is being
    /// modified by another transaction.
    /// </summary>
    ReadUncommitted,
    /// <summary>
    /// Holds a lock to prevent reading a row while a modification is being made
    /// to the row.
    /// </summary>
    ReadCommitted,
    /// <summary>
    /// Holds a lock to prevent reads and modifications being made to a row until
    /// the current transaction is completed.
    /// </summary>
    RepeatableRead,
    /// <summary>
    /// Restricts modifications being made by other transactions until the
    /// transaction has been completed.
    /// </summary>
    Snapshot,
    /// <summary>
    /// Restricts reads of uncommitted data and prevents modifications being
    /// made by other transactions until the transaction has been completed.
    /// </summary>
    Serializable
  }
  /// <summary>
  /// InsteadOf comes first, so it is the implicit value 0 and therefore the default. Reordering the
  /// members changes which kind an unset value means and shifts the stored numbers.
  /// </summary>
  public enum SqlTriggerKind {
    InsteadOf,
    After,
  }
  /// <summary>
  /// Trigger property keys. ID, Name, Parent and ExtendedProperties use the same text as in the
  /// other Parts classes, so code can read them by one key whatever the object kind.
  /// </summary>
  public static class SqlTriggerParts {
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";
    public const string ExtendedProperties = "ExtendedProperties";
    public const string ClrAssembly = "ClrAssembly";
    public const string AssemblyClass = "AssemblyClass";
    public const string AssemblyMethod = "AssemblyMethod";
    public const string Kind = "Kind";
    public const string Events = "Events";
    public const string FirstEvents = "FirstEvents";
    public const string LastEvents = "LastEvents";
    public const string UsesAnsiNulls = "UsesAnsiNulls";
    public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
    public const string IsEnabled = "IsEnabled";
    public const string IsEncrypted = "IsEncrypted";
    public const string Definition = "Definition";
    public const string ExecuteAsPrincipalRef = "ExecuteAsPrincipalRef";
    public const string IsSchemaBound = "IsSchemaBound";
  }
  /// <summary>
  /// Numbering starts at 1, so default(SqlTypeCategory), which is 0, matches no named member. An
  /// unset field or a fresh array element will hold a value outside this list.
  /// </summary>
  public enum SqlTypeCategory {
    Primitive = 1,
    CLR = 2,
    Table = 3,
  }
  /// <summary>
  /// Unique key property keys, following the same rule that each key's text equals its member name.
  /// </summary>
  public static class SqlUniqueKeyParts {
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";
    public const string IsSystemNamed = "IsSystemNamed";
    public const string Columns = "Columns";
    public const string ExtendedProperties = "ExtendedProperties";
  }
  /// <summary>
  /// User property keys. DefaultSchema and DefaultSchemaRef, like LoginRef, are separate keys with
  /// distinct text, so they never collide.
  /// </summary>
  public static class SqlUserParts {
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";
    public const string ExtendedProperties = "ExtendedProperties";
    public const string UserType = "UserType";
    public const string DefaultSchema = "DefaultSchema";
    public const string DefaultSchemaRef = "DefaultSchemaRef";
    public const string Certificate = "Certificate";
    public const string AsymmetricKey = "AsymmetricKey";
    public const string Tables = "Tables";
    public const string Views = "Views";
    public const string LoginRef = "LoginRef";
    public const string SID = "SID";
  }
  /// <summary>
  /// The numeric values are explicit, not sequential, and the members are not in value order. Keep
  /// each value as it stands and give any new member its own explicit value, since an implicit one
  /// would follow the previous member and could collide with an existing value.
  /// </summary>
  public enum SqlUserType {
    SQLUser = 83,
    WindowsUser = 85,
    WindowsGroup = 71,
    CertificateMapped = 67,
    AsymmetricKeyMapped = 75,
  }
  /// <summary>
  /// View property keys. Each value must stay unique within this class, because two members with
  /// the same text would refer to the same property.
  /// </summary>
  public static class SqlViewParts {
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";
    public const string Columns = "Columns";
    public const string Indexes = "Indexes";
    public const string Statistics = "Statistics";
    public const string Triggers = "Triggers";
    public const string Definition = "Definition";
    public const string HasOpaqueMetadata = "HasOpaqueMetadata";
    public const string WithCheckOption = "WithCheckOption";
    public const string IsEncrypted = "IsEncrypted";
    public const string IsSchemaBound = "IsSchemaBound";
    public const string UsesAnsiNulls = "UsesAnsiNulls";
    public const string UsesQuotedIdentifier = "UsesQuotedIdentifier";
    public const string UsesDatabaseCollation = "UsesDatabaseCollation";
    public const string HasUncheckedAssemblyData = "HasUncheckedAssemblyData";
    public const string IsMsShipped = "IsMsShipped";
    public const string CreateDate = "CreateDate";
    public const string ModifyDate = "ModifyDate";
    public const string IsPublished = "IsPublished";
    public const string IsSchemaPublished = "IsSchemaPublished";
    public const string IsReplicated = "IsReplicated";
    public const string HasReplicationFilter = "HasReplicationFilter";
    public const string IsDateCorrelationView = "IsDateCorrelationView";
    public const string IsTrackedByCDC = "IsTrackedByCDC";
    public const string ExtendedProperties = "ExtendedProperties";
  }
  /// <summary>
  /// Primary is 0 and the default, and the three secondary kinds follow as 1 to 3. Keep the
  /// explicit values when adding members.
  /// </summary>
  public enum SqlXmlIndexType {
    Primary = 0,
    SecondaryForValue = 1,
    SecondaryForPath = 2,
    SecondaryForProperty = 3,
  }
  /// <summary>
  /// XML schema collection property keys, following the same rule that each key's text equals its
  /// member name.
  /// </summary>
  public static class SqlXmlSchemaCollectionParts {
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";
    public const string Definition = "Definition";
    public const string ExtendedProperties = "ExtendedProperties";
  }
  /// <summary>
  /// Percent is 0 and so the default. Any sample setting left unset reads as a percentage, not a
  /// row count.
  /// </summary>
  public enum StatisticsSampleKind {
    Percent = 0,
    Rows = 1,
  }
  /// <summary>
  /// Sets the lock escalation facet for a table.
  /// </summary>
  public enum TableLockEscalation
  {
    /// <summary>
    /// Use table-level lock escalation regardless of the table's size. This is
    /// the default
    /// </summary>
    Table,
    /// <summary>
    /// Prevent lock escalation in most cases. Table-level lock will not be used.
    /// </summary>
    Disable,
    /// <summary>
    /// Allow partition level lock escalation if the table is partitioned.
    /// Otherwise, lock escalation will be at the table level.
    /// </summary>
    Auto
  }
}
