/*
 * Builds a fixed catalogue of trigger events as static readonly objects and links them into a
 * tree. Each field is built from four values: an integer code, its own name as text, a parent and
 * a SqlServerVersions value. The parent is another field declared earlier, or null for the roots
 * DDL_EVENTS, INSERT, UPDATE, DELETE and ALTER_SERVER_CONFIGURATION. After every field exists, the
 * static constructor fills the events array of each DDL group with its children, mixing leaf
 * SqlTriggerEventType entries and nested SqlTriggerEventGroup entries. Parent links are written
 * from the child's side in the initializers and child lists from the parent's side in the
 * constructor, so each link appears in two places that have to be kept in step by hand.
 */
namespace Devart.DbEntities.SQLServer
{
  // ms-help://MS.SQLCC.v80/MS.SQLSVR.v80.en/s10de6/html/ace27c66-2a02-43fe-a2a8-83b8bdb2f134.htm

  public static class SqlTriggerEvents
  {

  /// <summary>
    /// DML Trigger event.
    /// </summary>
            public static readonly SqlTriggerEventGroup INSERT = new SqlTriggerEventGroup(1, "INSERT", null, SqlServerVersions.SQLServer2000Min);
    /// <summary>
    /// DML Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup UPDATE = new SqlTriggerEventGroup(2, "UPDATE", null, SqlServerVersions.SQLServer2000Min);
    /// <summary>
    /// DML Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DELETE = new SqlTriggerEventGroup(3, "DELETE", null, SqlServerVersions.SQLServer2000Min);

    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup ALTER_SERVER_CONFIGURATION = new SqlTriggerEventGroup(296, "ALTER_SERVER_CONFIGURATION", null, SqlServerVersions.SQLServer2008Min);

    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_EVENTS = new SqlTriggerEventGroup(10001, "DDL_EVENTS", null, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SERVER_LEVEL_EVENTS = new SqlTriggerEventGroup(10002, "DDL_SERVER_LEVEL_EVENTS", DDL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_DATABASE_LEVEL_EVENTS = new SqlTriggerEventGroup(10016, "DDL_DATABASE_LEVEL_EVENTS", DDL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_ENDPOINT_EVENTS = new SqlTriggerEventGroup(10003, "DDL_ENDPOINT_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_DATABASE_EVENTS = new SqlTriggerEventGroup(10004, "DDL_DATABASE_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SERVER_SECURITY_EVENTS = new SqlTriggerEventGroup(10005, "DDL_SERVER_SECURITY_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_EXTENDED_PROCEDURE_EVENTS = new SqlTriggerEventGroup(10011, "DDL_EXTENDED_PROCEDURE_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_LINKED_SERVER_EVENTS = new SqlTriggerEventGroup(10012, "DDL_LINKED_SERVER_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_MESSAGE_EVENTS = new SqlTriggerEventGroup(10014, "DDL_MESSAGE_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_REMOTE_SERVER_EVENTS = new SqlTriggerEventGroup(10015, "DDL_REMOTE_SERVER_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_TABLE_VIEW_EVENTS = new SqlTriggerEventGroup(10017, "DDL_TABLE_VIEW_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SYNONYM_EVENTS = new SqlTriggerEventGroup(10022, "DDL_SYNONYM_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_FUNCTION_EVENTS = new SqlTriggerEventGroup(10023, "DDL_FUNCTION_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_PROCEDURE_EVENTS = new SqlTriggerEventGroup(10024, "DDL_PROCEDURE_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_TRIGGER_EVENTS = new SqlTriggerEventGroup(10025, "DDL_TRIGGER_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_EVENT_NOTIFICATION_EVENTS = new SqlTriggerEventGroup(10026, "DDL_EVENT_NOTIFICATION_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_ASSEMBLY_EVENTS = new SqlTriggerEventGroup(10027, "DDL_ASSEMBLY_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_TYPE_EVENTS = new SqlTriggerEventGroup(10028, "DDL_TYPE_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_DATABASE_SECURITY_EVENTS = new SqlTriggerEventGroup(10029, "DDL_DATABASE_SECURITY_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SSB_EVENTS = new SqlTriggerEventGroup(10041, "DDL_SSB_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_XML_SCHEMA_COLLECTION_EVENTS = new SqlTriggerEventGroup(10048, "DDL_XML_SCHEMA_COLLECTION_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_PARTITION_EVENTS = new SqlTriggerEventGroup(10049, "DDL_PARTITION_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_DEFAULT_EVENTS = new SqlTriggerEventGroup(10052, "DDL_DEFAULT_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_EXTENDED_PROPERTY_EVENTS = new SqlTriggerEventGroup(10053, "DDL_EXTENDED_PROPERTY_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_FULLTEXT_CATALOG_EVENTS = new SqlTriggerEventGroup(10054, "DDL_FULLTEXT_CATALOG_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_PLAN_GUIDE_EVENTS = new SqlTriggerEventGroup(10055, "DDL_PLAN_GUIDE_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_RULE_EVENTS = new SqlTriggerEventGroup(10056, "DDL_RULE_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_EVENT_SESSION_EVENTS = new SqlTriggerEventGroup(10057, "DDL_EVENT_SESSION_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_RESOURCE_GOVERNOR_EVENTS = new SqlTriggerEventGroup(10058, "DDL_RESOURCE_GOVERNOR_EVENTS", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_FULLTEXT_STOPLIST_EVENTS = new SqlTriggerEventGroup(10067, "DDL_FULLTEXT_STOPLIST_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SEARCH_PROPERTY_LIST_EVENTS = new SqlTriggerEventGroup(10069, "DDL_SEARCH_PROPERTY_LIST_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2011Min);
	/// <summary>
	/// DDL Trigger event.
	/// </summary>
		public static readonly SqlTriggerEventGroup DDL_SEQUENCE_EVENTS = new SqlTriggerEventGroup(10070, "DDL_SEQUENCE_EVENTS", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2011Min);

    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_INSTANCE = new SqlTriggerEventType(214, "ALTER_INSTANCE", DDL_SERVER_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType RENAME = new SqlTriggerEventType(241, "RENAME", DDL_DATABASE_LEVEL_EVENTS, SqlServerVersions.SQLServer2008Min);

    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_LOGIN_EVENTS = new SqlTriggerEventGroup(10006, "DDL_LOGIN_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_GDR_SERVER_EVENTS = new SqlTriggerEventGroup(10007, "DDL_GDR_SERVER_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_AUTHORIZATION_SERVER_EVENTS = new SqlTriggerEventGroup(10008, "DDL_AUTHORIZATION_SERVER_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_CREDENTIAL_EVENTS = new SqlTriggerEventGroup(10009, "DDL_CREDENTIAL_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SERVICE_MASTER_KEY_EVENTS = new SqlTriggerEventGroup(10010, "DDL_SERVICE_MASTER_KEY_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_LINKED_SERVER_LOGIN_EVENTS = new SqlTriggerEventGroup(10013, "DDL_LINKED_SERVER_LOGIN_EVENTS", DDL_LINKED_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_TABLE_EVENTS = new SqlTriggerEventGroup(10018, "DDL_TABLE_EVENTS", DDL_TABLE_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_VIEW_EVENTS = new SqlTriggerEventGroup(10019, "DDL_VIEW_EVENTS", DDL_TABLE_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_INDEX_EVENTS = new SqlTriggerEventGroup(10020, "DDL_INDEX_EVENTS", DDL_TABLE_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_STATISTICS_EVENTS = new SqlTriggerEventGroup(10021, "DDL_STATISTICS_EVENTS", DDL_TABLE_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_CERTIFICATE_EVENTS = new SqlTriggerEventGroup(10030, "DDL_CERTIFICATE_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_USER_EVENTS = new SqlTriggerEventGroup(10031, "DDL_USER_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_ROLE_EVENTS = new SqlTriggerEventGroup(10032, "DDL_ROLE_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_APPLICATION_ROLE_EVENTS = new SqlTriggerEventGroup(10033, "DDL_APPLICATION_ROLE_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SCHEMA_EVENTS = new SqlTriggerEventGroup(10034, "DDL_SCHEMA_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_GDR_DATABASE_EVENTS = new SqlTriggerEventGroup(10035, "DDL_GDR_DATABASE_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_AUTHORIZATION_DATABASE_EVENTS = new SqlTriggerEventGroup(10036, "DDL_AUTHORIZATION_DATABASE_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SYMMETRIC_KEY_EVENTS = new SqlTriggerEventGroup(10037, "DDL_SYMMETRIC_KEY_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_ASYMMETRIC_KEY_EVENTS = new SqlTriggerEventGroup(10038, "DDL_ASYMMETRIC_KEY_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_CRYPTO_SIGNATURE_EVENTS = new SqlTriggerEventGroup(10039, "DDL_CRYPTO_SIGNATURE_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_MASTER_KEY_EVENTS = new SqlTriggerEventGroup(10040, "DDL_MASTER_KEY_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_MESSAGE_TYPE_EVENTS = new SqlTriggerEventGroup(10042, "DDL_MESSAGE_TYPE_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_CONTRACT_EVENTS = new SqlTriggerEventGroup(10043, "DDL_CONTRACT_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_QUEUE_EVENTS = new SqlTriggerEventGroup(10044, "DDL_QUEUE_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SERVICE_EVENTS = new SqlTriggerEventGroup(10045, "DDL_SERVICE_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_ROUTE_EVENTS = new SqlTriggerEventGroup(10046, "DDL_ROUTE_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_REMOTE_SERVICE_BINDING_EVENTS = new SqlTriggerEventGroup(10047, "DDL_REMOTE_SERVICE_BINDING_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_PARTITION_FUNCTION_EVENTS = new SqlTriggerEventGroup(10050, "DDL_PARTITION_FUNCTION_EVENTS", DDL_PARTITION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_PARTITION_SCHEME_EVENTS = new SqlTriggerEventGroup(10051, "DDL_PARTITION_SCHEME_EVENTS", DDL_PARTITION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_RESOURCE_POOL = new SqlTriggerEventGroup(10059, "DDL_RESOURCE_POOL", DDL_RESOURCE_GOVERNOR_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_WORKLOAD_GROUP = new SqlTriggerEventGroup(10060, "DDL_WORKLOAD_GROUP", DDL_RESOURCE_GOVERNOR_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS = new SqlTriggerEventGroup(10061, "DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_DATABASE_ENCRYPTION_KEY_EVENTS = new SqlTriggerEventGroup(10062, "DDL_DATABASE_ENCRYPTION_KEY_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_BROKER_PRIORITY_EVENTS = new SqlTriggerEventGroup(10063, "DDL_BROKER_PRIORITY_EVENTS", DDL_SSB_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SERVER_AUDIT_EVENTS = new SqlTriggerEventGroup(10064, "DDL_SERVER_AUDIT_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_SERVER_AUDIT_SPECIFICATION_EVENTS = new SqlTriggerEventGroup(10065, "DDL_SERVER_AUDIT_SPECIFICATION_EVENTS", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventGroup DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS = new SqlTriggerEventGroup(10066, "DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS", DDL_DATABASE_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);

    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SYNONYM = new SqlTriggerEventType(34, "CREATE_SYNONYM", DDL_SYNONYM_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SYNONYM = new SqlTriggerEventType(36, "DROP_SYNONYM", DDL_SYNONYM_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_PROCEDURE = new SqlTriggerEventType(51, "CREATE_PROCEDURE", DDL_PROCEDURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_PROCEDURE = new SqlTriggerEventType(52, "ALTER_PROCEDURE", DDL_PROCEDURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_PROCEDURE = new SqlTriggerEventType(53, "DROP_PROCEDURE", DDL_PROCEDURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_FUNCTION = new SqlTriggerEventType(61, "CREATE_FUNCTION", DDL_FUNCTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_FUNCTION = new SqlTriggerEventType(62, "ALTER_FUNCTION", DDL_FUNCTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_FUNCTION = new SqlTriggerEventType(63, "DROP_FUNCTION", DDL_FUNCTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_TRIGGER = new SqlTriggerEventType(71, "CREATE_TRIGGER", DDL_TRIGGER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_TRIGGER = new SqlTriggerEventType(72, "ALTER_TRIGGER", DDL_TRIGGER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_TRIGGER = new SqlTriggerEventType(73, "DROP_TRIGGER", DDL_TRIGGER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_EVENT_NOTIFICATION = new SqlTriggerEventType(74, "CREATE_EVENT_NOTIFICATION", DDL_EVENT_NOTIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_EVENT_NOTIFICATION = new SqlTriggerEventType(76, "DROP_EVENT_NOTIFICATION", DDL_EVENT_NOTIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_TYPE = new SqlTriggerEventType(91, "CREATE_TYPE", DDL_TYPE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_TYPE = new SqlTriggerEventType(93, "DROP_TYPE", DDL_TYPE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_ASSEMBLY = new SqlTriggerEventType(101, "CREATE_ASSEMBLY", DDL_ASSEMBLY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_ASSEMBLY = new SqlTriggerEventType(102, "ALTER_ASSEMBLY", DDL_ASSEMBLY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_ASSEMBLY = new SqlTriggerEventType(103, "DROP_ASSEMBLY", DDL_ASSEMBLY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_XML_SCHEMA_COLLECTION = new SqlTriggerEventType(177, "CREATE_XML_SCHEMA_COLLECTION", DDL_XML_SCHEMA_COLLECTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_XML_SCHEMA_COLLECTION = new SqlTriggerEventType(178, "ALTER_XML_SCHEMA_COLLECTION", DDL_XML_SCHEMA_COLLECTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_XML_SCHEMA_COLLECTION = new SqlTriggerEventType(179, "DROP_XML_SCHEMA_COLLECTION", DDL_XML_SCHEMA_COLLECTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_ENDPOINT = new SqlTriggerEventType(181, "CREATE_ENDPOINT", DDL_ENDPOINT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_ENDPOINT = new SqlTriggerEventType(182, "ALTER_ENDPOINT", DDL_ENDPOINT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_ENDPOINT = new SqlTriggerEventType(183, "DROP_ENDPOINT", DDL_ENDPOINT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_DATABASE = new SqlTriggerEventType(201, "CREATE_DATABASE", DDL_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_DATABASE = new SqlTriggerEventType(202, "ALTER_DATABASE", DDL_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_DATABASE = new SqlTriggerEventType(203, "DROP_DATABASE", DDL_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ADD_SERVER_ROLE_MEMBER = new SqlTriggerEventType(209, "ADD_SERVER_ROLE_MEMBER", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SERVER_ROLE_MEMBER = new SqlTriggerEventType(210, "DROP_SERVER_ROLE_MEMBER", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_EXTENDED_PROPERTY = new SqlTriggerEventType(211, "ALTER_EXTENDED_PROPERTY", DDL_EXTENDED_PROPERTY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_FULLTEXT_CATALOG = new SqlTriggerEventType(212, "ALTER_FULLTEXT_CATALOG", DDL_FULLTEXT_CATALOG_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_MESSAGE = new SqlTriggerEventType(215, "ALTER_MESSAGE", DDL_MESSAGE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_PLAN_GUIDE = new SqlTriggerEventType(216, "ALTER_PLAN_GUIDE", DDL_PLAN_GUIDE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_REMOTE_SERVER = new SqlTriggerEventType(217, "ALTER_REMOTE_SERVER", DDL_REMOTE_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType BIND_DEFAULT = new SqlTriggerEventType(218, "BIND_DEFAULT", DDL_DEFAULT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType BIND_RULE = new SqlTriggerEventType(219, "BIND_RULE", DDL_RULE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_DEFAULT = new SqlTriggerEventType(220, "CREATE_DEFAULT", DDL_DEFAULT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_EXTENDED_PROCEDURE = new SqlTriggerEventType(221, "CREATE_EXTENDED_PROCEDURE", DDL_EXTENDED_PROCEDURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_EXTENDED_PROPERTY = new SqlTriggerEventType(222, "CREATE_EXTENDED_PROPERTY", DDL_EXTENDED_PROPERTY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_FULLTEXT_CATALOG = new SqlTriggerEventType(223, "CREATE_FULLTEXT_CATALOG", DDL_FULLTEXT_CATALOG_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_LINKED_SERVER = new SqlTriggerEventType(225, "CREATE_LINKED_SERVER", DDL_LINKED_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_MESSAGE = new SqlTriggerEventType(227, "CREATE_MESSAGE", DDL_MESSAGE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_PLAN_GUIDE = new SqlTriggerEventType(228, "CREATE_PLAN_GUIDE", DDL_PLAN_GUIDE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_RULE = new SqlTriggerEventType(229, "CREATE_RULE", DDL_RULE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_REMOTE_SERVER = new SqlTriggerEventType(230, "CREATE_REMOTE_SERVER", DDL_REMOTE_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_DEFAULT = new SqlTriggerEventType(231, "DROP_DEFAULT", DDL_DEFAULT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_EXTENDED_PROCEDURE = new SqlTriggerEventType(232, "DROP_EXTENDED_PROCEDURE", DDL_EXTENDED_PROCEDURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_EXTENDED_PROPERTY = new SqlTriggerEventType(233, "DROP_EXTENDED_PROPERTY", DDL_EXTENDED_PROPERTY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_FULLTEXT_CATALOG = new SqlTriggerEventType(234, "DROP_FULLTEXT_CATALOG", DDL_FULLTEXT_CATALOG_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_MESSAGE = new SqlTriggerEventType(237, "DROP_MESSAGE", DDL_MESSAGE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_PLAN_GUIDE = new SqlTriggerEventType(238, "DROP_PLAN_GUIDE", DDL_PLAN_GUIDE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_RULE = new SqlTriggerEventType(239, "DROP_RULE", DDL_RULE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_REMOTE_SERVER = new SqlTriggerEventType(240, "DROP_REMOTE_SERVER", DDL_REMOTE_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType UNBIND_DEFAULT = new SqlTriggerEventType(242, "UNBIND_DEFAULT", DDL_DEFAULT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType UNBIND_RULE = new SqlTriggerEventType(243, "UNBIND_RULE", DDL_RULE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_LINKED_SERVER = new SqlTriggerEventType(262, "DROP_LINKED_SERVER", DDL_LINKED_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_LINKED_SERVER = new SqlTriggerEventType(263, "ALTER_LINKED_SERVER", DDL_LINKED_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_EVENT_SESSION = new SqlTriggerEventType(264, "CREATE_EVENT_SESSION", DDL_EVENT_SESSION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_EVENT_SESSION = new SqlTriggerEventType(265, "ALTER_EVENT_SESSION", DDL_EVENT_SESSION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_EVENT_SESSION = new SqlTriggerEventType(266, "DROP_EVENT_SESSION", DDL_EVENT_SESSION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_RESOURCE_GOVERNOR_CONFIG = new SqlTriggerEventType(273, "ALTER_RESOURCE_GOVERNOR_CONFIG", DDL_RESOURCE_GOVERNOR_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_FULLTEXT_STOPLIST = new SqlTriggerEventType(293, "CREATE_FULLTEXT_STOPLIST", DDL_FULLTEXT_STOPLIST_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_FULLTEXT_STOPLIST = new SqlTriggerEventType(294, "ALTER_FULLTEXT_STOPLIST", DDL_FULLTEXT_STOPLIST_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_FULLTEXT_STOPLIST = new SqlTriggerEventType(295, "DROP_FULLTEXT_STOPLIST", DDL_FULLTEXT_STOPLIST_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SEARCH_PROPERTY_LIST = new SqlTriggerEventType(297, "CREATE_SEARCH_PROPERTY_LIST", DDL_SEARCH_PROPERTY_LIST_EVENTS, SqlServerVersions.SQLServer2011Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SEARCH_PROPERTY_LIST = new SqlTriggerEventType(298, "ALTER_SEARCH_PROPERTY_LIST", DDL_SEARCH_PROPERTY_LIST_EVENTS, SqlServerVersions.SQLServer2011Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SEARCH_PROPERTY_LIST = new SqlTriggerEventType(299, "DROP_SEARCH_PROPERTY_LIST", DDL_SEARCH_PROPERTY_LIST_EVENTS, SqlServerVersions.SQLServer2011Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SERVER_ROLE = new SqlTriggerEventType(300, "CREATE_SERVER_ROLE", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2011Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SERVER_ROLE = new SqlTriggerEventType(301, "ALTER_SERVER_ROLE", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2011Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SERVER_ROLE = new SqlTriggerEventType(302, "DROP_SERVER_ROLE", DDL_SERVER_SECURITY_EVENTS, SqlServerVersions.SQLServer2011Min);
	/// <summary>
	/// DDL Trigger event.
	/// </summary>
		public static readonly SqlTriggerEventType CREATE_SEQUENCE = new SqlTriggerEventType(303, "CREATE_SEQUENCE", DDL_SEQUENCE_EVENTS, SqlServerVersions.SQLServer2011Min);
	/// <summary>
	/// DDL Trigger event.
	/// </summary>
		public static readonly SqlTriggerEventType ALTER_SEQUENCE = new SqlTriggerEventType(304, "ALTER_SEQUENCE", DDL_SEQUENCE_EVENTS, SqlServerVersions.SQLServer2011Min);
	/// <summary>
	/// DDL Trigger event.
	/// </summary>
		public static readonly SqlTriggerEventType DROP_SEQUENCE = new SqlTriggerEventType(305, "DROP_SEQUENCE", DDL_SEQUENCE_EVENTS, SqlServerVersions.SQLServer2011Min);

	/// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_TABLE = new SqlTriggerEventType(21, "CREATE_TABLE", DDL_TABLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_TABLE = new SqlTriggerEventType(22, "ALTER_TABLE", DDL_TABLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_TABLE = new SqlTriggerEventType(23, "DROP_TABLE", DDL_TABLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_INDEX = new SqlTriggerEventType(24, "CREATE_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_INDEX = new SqlTriggerEventType(25, "ALTER_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_INDEX = new SqlTriggerEventType(26, "DROP_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_STATISTICS = new SqlTriggerEventType(27, "CREATE_STATISTICS", DDL_STATISTICS_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType UPDATE_STATISTICS = new SqlTriggerEventType(28, "UPDATE_STATISTICS", DDL_STATISTICS_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_STATISTICS = new SqlTriggerEventType(29, "DROP_STATISTICS", DDL_STATISTICS_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_VIEW = new SqlTriggerEventType(41, "CREATE_VIEW", DDL_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_VIEW = new SqlTriggerEventType(42, "ALTER_VIEW", DDL_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_VIEW = new SqlTriggerEventType(43, "DROP_VIEW", DDL_VIEW_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_USER = new SqlTriggerEventType(131, "CREATE_USER", DDL_USER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_USER = new SqlTriggerEventType(132, "ALTER_USER", DDL_USER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_USER = new SqlTriggerEventType(133, "DROP_USER", DDL_USER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_ROLE = new SqlTriggerEventType(134, "CREATE_ROLE", DDL_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_ROLE = new SqlTriggerEventType(135, "ALTER_ROLE", DDL_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_ROLE = new SqlTriggerEventType(136, "DROP_ROLE", DDL_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_APPLICATION_ROLE = new SqlTriggerEventType(137, "CREATE_APPLICATION_ROLE", DDL_APPLICATION_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_APPLICATION_ROLE = new SqlTriggerEventType(138, "ALTER_APPLICATION_ROLE", DDL_APPLICATION_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_APPLICATION_ROLE = new SqlTriggerEventType(139, "DROP_APPLICATION_ROLE", DDL_APPLICATION_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SCHEMA = new SqlTriggerEventType(141, "CREATE_SCHEMA", DDL_SCHEMA_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SCHEMA = new SqlTriggerEventType(142, "ALTER_SCHEMA", DDL_SCHEMA_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SCHEMA = new SqlTriggerEventType(143, "DROP_SCHEMA", DDL_SCHEMA_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_LOGIN = new SqlTriggerEventType(144, "CREATE_LOGIN", DDL_LOGIN_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_LOGIN = new SqlTriggerEventType(145, "ALTER_LOGIN", DDL_LOGIN_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_LOGIN = new SqlTriggerEventType(146, "DROP_LOGIN", DDL_LOGIN_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_MESSAGE_TYPE = new SqlTriggerEventType(151, "CREATE_MESSAGE_TYPE", DDL_MESSAGE_TYPE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_MESSAGE_TYPE = new SqlTriggerEventType(152, "ALTER_MESSAGE_TYPE", DDL_MESSAGE_TYPE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_MESSAGE_TYPE = new SqlTriggerEventType(153, "DROP_MESSAGE_TYPE", DDL_MESSAGE_TYPE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_CONTRACT = new SqlTriggerEventType(154, "CREATE_CONTRACT", DDL_CONTRACT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_CONTRACT = new SqlTriggerEventType(156, "DROP_CONTRACT", DDL_CONTRACT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_QUEUE = new SqlTriggerEventType(157, "CREATE_QUEUE", DDL_QUEUE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_QUEUE = new SqlTriggerEventType(158, "ALTER_QUEUE", DDL_QUEUE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_QUEUE = new SqlTriggerEventType(159, "DROP_QUEUE", DDL_QUEUE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SERVICE = new SqlTriggerEventType(161, "CREATE_SERVICE", DDL_SERVICE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SERVICE = new SqlTriggerEventType(162, "ALTER_SERVICE", DDL_SERVICE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SERVICE = new SqlTriggerEventType(163, "DROP_SERVICE", DDL_SERVICE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_ROUTE = new SqlTriggerEventType(164, "CREATE_ROUTE", DDL_ROUTE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_ROUTE = new SqlTriggerEventType(165, "ALTER_ROUTE", DDL_ROUTE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_ROUTE = new SqlTriggerEventType(166, "DROP_ROUTE", DDL_ROUTE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType GRANT_SERVER = new SqlTriggerEventType(167, "GRANT_SERVER", DDL_GDR_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DENY_SERVER = new SqlTriggerEventType(168, "DENY_SERVER", DDL_GDR_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType REVOKE_SERVER = new SqlTriggerEventType(169, "REVOKE_SERVER", DDL_GDR_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType GRANT_DATABASE = new SqlTriggerEventType(170, "GRANT_DATABASE", DDL_GDR_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DENY_DATABASE = new SqlTriggerEventType(171, "DENY_DATABASE", DDL_GDR_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType REVOKE_DATABASE = new SqlTriggerEventType(172, "REVOKE_DATABASE", DDL_GDR_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_REMOTE_SERVICE_BINDING = new SqlTriggerEventType(174, "CREATE_REMOTE_SERVICE_BINDING", DDL_REMOTE_SERVICE_BINDING_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_REMOTE_SERVICE_BINDING = new SqlTriggerEventType(175, "ALTER_REMOTE_SERVICE_BINDING", DDL_REMOTE_SERVICE_BINDING_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_REMOTE_SERVICE_BINDING = new SqlTriggerEventType(176, "DROP_REMOTE_SERVICE_BINDING", DDL_REMOTE_SERVICE_BINDING_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_PARTITION_FUNCTION = new SqlTriggerEventType(191, "CREATE_PARTITION_FUNCTION", DDL_PARTITION_FUNCTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_PARTITION_FUNCTION = new SqlTriggerEventType(192, "ALTER_PARTITION_FUNCTION", DDL_PARTITION_FUNCTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_PARTITION_FUNCTION = new SqlTriggerEventType(193, "DROP_PARTITION_FUNCTION", DDL_PARTITION_FUNCTION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_PARTITION_SCHEME = new SqlTriggerEventType(194, "CREATE_PARTITION_SCHEME", DDL_PARTITION_SCHEME_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_PARTITION_SCHEME = new SqlTriggerEventType(195, "ALTER_PARTITION_SCHEME", DDL_PARTITION_SCHEME_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_PARTITION_SCHEME = new SqlTriggerEventType(196, "DROP_PARTITION_SCHEME", DDL_PARTITION_SCHEME_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_CERTIFICATE = new SqlTriggerEventType(197, "CREATE_CERTIFICATE", DDL_CERTIFICATE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_CERTIFICATE = new SqlTriggerEventType(198, "ALTER_CERTIFICATE", DDL_CERTIFICATE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_CERTIFICATE = new SqlTriggerEventType(199, "DROP_CERTIFICATE", DDL_CERTIFICATE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_AUTHORIZATION_SERVER = new SqlTriggerEventType(204, "ALTER_AUTHORIZATION_SERVER", DDL_AUTHORIZATION_SERVER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_AUTHORIZATION_DATABASE = new SqlTriggerEventType(205, "ALTER_AUTHORIZATION_DATABASE", DDL_AUTHORIZATION_DATABASE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_XML_INDEX = new SqlTriggerEventType(206, "CREATE_XML_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ADD_ROLE_MEMBER = new SqlTriggerEventType(207, "ADD_ROLE_MEMBER", DDL_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_ROLE_MEMBER = new SqlTriggerEventType(208, "DROP_ROLE_MEMBER", DDL_ROLE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_FULLTEXT_INDEX = new SqlTriggerEventType(213, "ALTER_FULLTEXT_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_FULLTEXT_INDEX = new SqlTriggerEventType(224, "CREATE_FULLTEXT_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_LINKED_SERVER_LOGIN = new SqlTriggerEventType(226, "CREATE_LINKED_SERVER_LOGIN", DDL_LINKED_SERVER_LOGIN_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_FULLTEXT_INDEX = new SqlTriggerEventType(235, "DROP_FULLTEXT_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_LINKED_SERVER_LOGIN = new SqlTriggerEventType(236, "DROP_LINKED_SERVER_LOGIN", DDL_LINKED_SERVER_LOGIN_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SYMMETRIC_KEY = new SqlTriggerEventType(244, "CREATE_SYMMETRIC_KEY", DDL_SYMMETRIC_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SYMMETRIC_KEY = new SqlTriggerEventType(245, "ALTER_SYMMETRIC_KEY", DDL_SYMMETRIC_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SYMMETRIC_KEY = new SqlTriggerEventType(246, "DROP_SYMMETRIC_KEY", DDL_SYMMETRIC_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_ASYMMETRIC_KEY = new SqlTriggerEventType(247, "CREATE_ASYMMETRIC_KEY", DDL_ASYMMETRIC_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_ASYMMETRIC_KEY = new SqlTriggerEventType(248, "ALTER_ASYMMETRIC_KEY", DDL_ASYMMETRIC_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_ASYMMETRIC_KEY = new SqlTriggerEventType(249, "DROP_ASYMMETRIC_KEY", DDL_ASYMMETRIC_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SERVICE_MASTER_KEY = new SqlTriggerEventType(251, "ALTER_SERVICE_MASTER_KEY", DDL_SERVICE_MASTER_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_MASTER_KEY = new SqlTriggerEventType(252, "CREATE_MASTER_KEY", DDL_MASTER_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_MASTER_KEY = new SqlTriggerEventType(253, "ALTER_MASTER_KEY", DDL_MASTER_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_MASTER_KEY = new SqlTriggerEventType(254, "DROP_MASTER_KEY", DDL_MASTER_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ADD_SIGNATURE_SCHEMA_OBJECT = new SqlTriggerEventType(255, "ADD_SIGNATURE_SCHEMA_OBJECT", DDL_CRYPTO_SIGNATURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SIGNATURE_SCHEMA_OBJECT = new SqlTriggerEventType(256, "DROP_SIGNATURE_SCHEMA_OBJECT", DDL_CRYPTO_SIGNATURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ADD_SIGNATURE = new SqlTriggerEventType(257, "ADD_SIGNATURE", DDL_CRYPTO_SIGNATURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SIGNATURE = new SqlTriggerEventType(258, "DROP_SIGNATURE", DDL_CRYPTO_SIGNATURE_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_CREDENTIAL = new SqlTriggerEventType(259, "CREATE_CREDENTIAL", DDL_CREDENTIAL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_CREDENTIAL = new SqlTriggerEventType(260, "ALTER_CREDENTIAL", DDL_CREDENTIAL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_CREDENTIAL = new SqlTriggerEventType(261, "DROP_CREDENTIAL", DDL_CREDENTIAL_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_RESOURCE_POOL = new SqlTriggerEventType(267, "CREATE_RESOURCE_POOL", DDL_RESOURCE_POOL, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_RESOURCE_POOL = new SqlTriggerEventType(268, "ALTER_RESOURCE_POOL", DDL_RESOURCE_POOL, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_RESOURCE_POOL = new SqlTriggerEventType(269, "DROP_RESOURCE_POOL", DDL_RESOURCE_POOL, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_WORKLOAD_GROUP = new SqlTriggerEventType(270, "CREATE_WORKLOAD_GROUP", DDL_WORKLOAD_GROUP, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_WORKLOAD_GROUP = new SqlTriggerEventType(271, "ALTER_WORKLOAD_GROUP", DDL_WORKLOAD_GROUP, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_WORKLOAD_GROUP = new SqlTriggerEventType(272, "DROP_WORKLOAD_GROUP", DDL_WORKLOAD_GROUP, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SPATIAL_INDEX = new SqlTriggerEventType(274, "CREATE_SPATIAL_INDEX", DDL_INDEX_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_CRYPTOGRAPHIC_PROVIDER = new SqlTriggerEventType(275, "CREATE_CRYPTOGRAPHIC_PROVIDER", DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_CRYPTOGRAPHIC_PROVIDER = new SqlTriggerEventType(276, "ALTER_CRYPTOGRAPHIC_PROVIDER", DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_CRYPTOGRAPHIC_PROVIDER = new SqlTriggerEventType(277, "DROP_CRYPTOGRAPHIC_PROVIDER", DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_DATABASE_ENCRYPTION_KEY = new SqlTriggerEventType(278, "CREATE_DATABASE_ENCRYPTION_KEY", DDL_DATABASE_ENCRYPTION_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_DATABASE_ENCRYPTION_KEY = new SqlTriggerEventType(279, "ALTER_DATABASE_ENCRYPTION_KEY", DDL_DATABASE_ENCRYPTION_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_DATABASE_ENCRYPTION_KEY = new SqlTriggerEventType(280, "DROP_DATABASE_ENCRYPTION_KEY", DDL_DATABASE_ENCRYPTION_KEY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_BROKER_PRIORITY = new SqlTriggerEventType(281, "CREATE_BROKER_PRIORITY", DDL_BROKER_PRIORITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_BROKER_PRIORITY = new SqlTriggerEventType(282, "ALTER_BROKER_PRIORITY", DDL_BROKER_PRIORITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_BROKER_PRIORITY = new SqlTriggerEventType(283, "DROP_BROKER_PRIORITY", DDL_BROKER_PRIORITY_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SERVER_AUDIT = new SqlTriggerEventType(284, "CREATE_SERVER_AUDIT", DDL_SERVER_AUDIT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SERVER_AUDIT = new SqlTriggerEventType(285, "ALTER_SERVER_AUDIT", DDL_SERVER_AUDIT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SERVER_AUDIT = new SqlTriggerEventType(286, "DROP_SERVER_AUDIT", DDL_SERVER_AUDIT_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_SERVER_AUDIT_SPECIFICATION = new SqlTriggerEventType(287, "CREATE_SERVER_AUDIT_SPECIFICATION", DDL_SERVER_AUDIT_SPECIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_SERVER_AUDIT_SPECIFICATION = new SqlTriggerEventType(288, "ALTER_SERVER_AUDIT_SPECIFICATION", DDL_SERVER_AUDIT_SPECIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_SERVER_AUDIT_SPECIFICATION = new SqlTriggerEventType(289, "DROP_SERVER_AUDIT_SPECIFICATION", DDL_SERVER_AUDIT_SPECIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType CREATE_DATABASE_AUDIT_SPECIFICATION = new SqlTriggerEventType(290, "CREATE_DATABASE_AUDIT_SPECIFICATION", DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType ALTER_DATABASE_AUDIT_SPECIFICATION = new SqlTriggerEventType(291, "ALTER_DATABASE_AUDIT_SPECIFICATION", DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);
    /// <summary>
    /// DDL Trigger event.
    /// </summary>
    		public static readonly SqlTriggerEventType DROP_DATABASE_AUDIT_SPECIFICATION = new SqlTriggerEventType(292, "DROP_DATABASE_AUDIT_SPECIFICATION", DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS, SqlServerVersions.SQLServer2008Min);

    /// <summary>
    /// Runs once, before the class is first used and after every static field initializer above has
    /// finished, so each object it names already exists. Children cannot be attached in the
    /// initializers themselves: many children are declared after their parent, and in C# a static
    /// initializer that reads a later field gets null. Parent arguments only ever point backwards
    /// for that reason. INSERT, UPDATE, DELETE and ALTER_SERVER_CONFIGURATION get no events array
    /// here and keep whatever their own constructor left.
    /// </summary>
    static SqlTriggerEvents()
    {
      // Root of the DDL tree: DDL_EVENTS was built with a null parent and holds only the two level
      // groups. A walk that starts here and recurses into each SqlTriggerEventGroup entry reaches
      // every DDL event type field in the class. CREATE_TABLE, for example, is found along
      // DDL_EVENTS, DDL_DATABASE_LEVEL_EVENTS, DDL_TABLE_VIEW_EVENTS and DDL_TABLE_EVENTS. The DML
      // roots and ALTER_SERVER_CONFIGURATION are not reachable from here.
      DDL_EVENTS.events = new SqlTriggerEventType[] { DDL_SERVER_LEVEL_EVENTS, DDL_DATABASE_LEVEL_EVENTS };
      // Ten children, each of which was constructed with DDL_SERVER_LEVEL_EVENTS as its parent.
      // ALTER_INSTANCE is a leaf placed directly among the groups, so a walker must test each
      // entry's runtime type rather than assume that a level holds only groups.
      // DDL_EVENT_SESSION_EVENTS and DDL_RESOURCE_GOVERNOR_EVENTS are declared in the source among
      // database-level groups, yet their parent argument and this list both put them on the server
      // side.
      DDL_SERVER_LEVEL_EVENTS.events = new SqlTriggerEventType[] {
				ALTER_INSTANCE,
				                          DDL_ENDPOINT_EVENTS,
				                          DDL_DATABASE_EVENTS,
				                          DDL_SERVER_SECURITY_EVENTS,
				                          DDL_EXTENDED_PROCEDURE_EVENTS,
				                          DDL_LINKED_SERVER_EVENTS,
				                          DDL_MESSAGE_EVENTS,
				                          DDL_REMOTE_SERVER_EVENTS,
				                          DDL_EVENT_SESSION_EVENTS,
				                          DDL_RESOURCE_GOVERNOR_EVENTS};
      // RENAME followed by twenty groups, all constructed with DDL_DATABASE_LEVEL_EVENTS as
      // parent. This group carries SQLServer2008Min, while DDL_SEARCH_PROPERTY_LIST_EVENTS and
      // DDL_SEQUENCE_EVENTS were built with SQLServer2011Min. Entries in one array therefore do
      // not share a single version value, and checking only the parent group's version would not
      // tell them apart.
      DDL_DATABASE_LEVEL_EVENTS.events = new SqlTriggerEventType[] {
				RENAME,
                                              DDL_TABLE_VIEW_EVENTS,
                                              DDL_SYNONYM_EVENTS,
                                              DDL_FUNCTION_EVENTS,
                                              DDL_PROCEDURE_EVENTS,
                                              DDL_TRIGGER_EVENTS,
                                              DDL_EVENT_NOTIFICATION_EVENTS,
                                              DDL_ASSEMBLY_EVENTS,
                                              DDL_TYPE_EVENTS,
                                              DDL_DATABASE_SECURITY_EVENTS,
                                              DDL_SSB_EVENTS,
                                              DDL_XML_SCHEMA_COLLECTION_EVENTS,
                                              DDL_PARTITION_EVENTS,
                                              DDL_DEFAULT_EVENTS,
                                              DDL_EXTENDED_PROPERTY_EVENTS,
                                              DDL_FULLTEXT_CATALOG_EVENTS,
                                              DDL_PLAN_GUIDE_EVENTS,
                                              DDL_RULE_EVENTS,
                                              DDL_FULLTEXT_STOPLIST_EVENTS,
                                              DDL_SEARCH_PROPERTY_LIST_EVENTS,
											DDL_SEQUENCE_EVENTS};
      // Three leaves with consecutive codes 181, 182 and 183, each built with DDL_ENDPOINT_EVENTS
      // as parent. This group itself hangs under DDL_SERVER_LEVEL_EVENTS, so each endpoint event
      // sits three objects below DDL_EVENTS: the root, the server level, and this group.
      DDL_ENDPOINT_EVENTS.events = new SqlTriggerEventType[] { CREATE_ENDPOINT,
                                                         ALTER_ENDPOINT,
                                                         DROP_ENDPOINT };
      // Database create, alter and drop (codes 201 to 203) belong to DDL_DATABASE_EVENTS (code
      // 10004), which is a server-level group. It is not DDL_DATABASE_LEVEL_EVENTS (code 10016),
      // which holds objects inside a database. A trigger scoped to database-level events would
      // therefore not include CREATE_DATABASE through this tree.
      DDL_DATABASE_EVENTS.events = new SqlTriggerEventType[] { CREATE_DATABASE,
                                                             ALTER_DATABASE,
                                                               DROP_DATABASE };
      // Thirteen entries in three runs. First come two leaves, ADD_SERVER_ROLE_MEMBER and
      // DROP_SERVER_ROLE_MEMBER. Then come eight nested groups, each filled further down. The
      // array closes with the server role leaves, which were built with SQLServer2011Min instead
      // of SQLServer2008Min. These role-member leaves are separate objects from ADD_ROLE_MEMBER
      // and DROP_ROLE_MEMBER, which hang under DDL_ROLE_EVENTS on the database side.
      DDL_SERVER_SECURITY_EVENTS.events = new SqlTriggerEventType[] { ADD_SERVER_ROLE_MEMBER,
                                                                    DROP_SERVER_ROLE_MEMBER,
                                                                    DDL_LOGIN_EVENTS,
                                                                    DDL_GDR_SERVER_EVENTS,
                                                                    DDL_AUTHORIZATION_SERVER_EVENTS,
                                                                    DDL_CREDENTIAL_EVENTS,
                                                                    DDL_SERVICE_MASTER_KEY_EVENTS,
                                                                    DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS,
                                                                    DDL_SERVER_AUDIT_EVENTS,
                                                                    DDL_SERVER_AUDIT_SPECIFICATION_EVENTS,
                                                                      CREATE_SERVER_ROLE,
                                                                      ALTER_SERVER_ROLE,
                                                                      DROP_SERVER_ROLE
                                                                    };
      // Two leaves only, codes 221 and 232, with no alter event. The codes are not adjacent
      // because each field's code is given explicitly rather than derived from its position, so
      // array order and code order are independent.
      DDL_EXTENDED_PROCEDURE_EVENTS.events = new SqlTriggerEventType[] { CREATE_EXTENDED_PROCEDURE,
                                                                       DROP_EXTENDED_PROCEDURE };
      // Three leaves plus the nested DDL_LINKED_SERVER_LOGIN_EVENTS group. That group's own events
      // array is assigned later in this constructor, but the array here already holds the same
      // object reference. The later assignment is therefore visible through this entry once the
      // constructor finishes, and the order of the assignments within the constructor does not
      // matter.
      DDL_LINKED_SERVER_EVENTS.events = new SqlTriggerEventType[] { CREATE_LINKED_SERVER,
                                                                  DROP_LINKED_SERVER,
                                                                  ALTER_LINKED_SERVER,
                                                                  DDL_LINKED_SERVER_LOGIN_EVENTS};
      // Leaves in ascending code order: 215, 227, 237. That gives ALTER, CREATE, DROP, unlike the
      // create, alter, drop order of most groups here. This group sits under
      // DDL_SERVER_LEVEL_EVENTS and is a different object from DDL_MESSAGE_TYPE_EVENTS on the
      // database side.
      DDL_MESSAGE_EVENTS.events = new SqlTriggerEventType[] { ALTER_MESSAGE,
                                                               CREATE_MESSAGE,
                                                             DROP_MESSAGE
                                                           };
      // Three leaves with codes 217, 230 and 240, again listed in ascending code order, so
      // ALTER_REMOTE_SERVER comes first. Each was constructed with DDL_REMOTE_SERVER_EVENTS as
      // parent, and the group itself with DDL_SERVER_LEVEL_EVENTS.
      DDL_REMOTE_SERVER_EVENTS.events = new SqlTriggerEventType[] { ALTER_REMOTE_SERVER,
                                                                  CREATE_REMOTE_SERVER,
                                                                  DROP_REMOTE_SERVER };
      // Holds no leaves, only the four table, view, index and statistics groups. Their arrays are
      // filled further down. This is one of the two-step paths: CREATE_TABLE reaches
      // DDL_DATABASE_LEVEL_EVENTS through DDL_TABLE_EVENTS and then this group.
      DDL_TABLE_VIEW_EVENTS.events = new SqlTriggerEventType[] { DDL_TABLE_EVENTS,
                                                                 DDL_VIEW_EVENTS,
                                                                 DDL_INDEX_EVENTS,
                                                                 DDL_STATISTICS_EVENTS };
      // Two leaves, codes 34 and 36, each constructed with DDL_SYNONYM_EVENTS as parent. There is
      // no alter entry, so a walk over this group yields exactly CREATE_SYNONYM and DROP_SYNONYM.
      DDL_SYNONYM_EVENTS.events = new SqlTriggerEventType[] { CREATE_SYNONYM,
                                                            DROP_SYNONYM
                                                          };
      // Function create, alter and drop, codes 61 to 63, under a group whose parent is
      // DDL_DATABASE_LEVEL_EVENTS. That places them three objects below DDL_EVENTS, directly one
      // level under the database-level group.
      DDL_FUNCTION_EVENTS.events = new SqlTriggerEventType[] { CREATE_FUNCTION,
                                                                 ALTER_FUNCTION,
                                                                 DROP_FUNCTION
                                                             };
      // Procedure create, alter and drop, codes 51 to 53, listed in code order. Like the function
      // group, this group has no nested groups, so a recursive walk ends after visiting these
      // three leaves.
      DDL_PROCEDURE_EVENTS.events = new SqlTriggerEventType[] { CREATE_PROCEDURE,
                                                                 ALTER_PROCEDURE,
                                                                 DROP_PROCEDURE
                                                               };
      // Leaves for creating, altering and dropping triggers, codes 71 to 73. These are DDL leaves
      // inside the database-level tree. They are unrelated to the INSERT, UPDATE and DELETE roots,
      // which have null parents and receive no events array.
      DDL_TRIGGER_EVENTS.events = new SqlTriggerEventType[] { CREATE_TRIGGER,
                                                                     ALTER_TRIGGER,
                                                                     DROP_TRIGGER
                                                                   };
      // Two leaves, codes 74 and 76, with no alter entry. Both were built with
      // DDL_EVENT_NOTIFICATION_EVENTS as parent, and this group hangs under
      // DDL_DATABASE_LEVEL_EVENTS.
      DDL_EVENT_NOTIFICATION_EVENTS.events = new SqlTriggerEventType[] { CREATE_EVENT_NOTIFICATION,
                                                                        DROP_EVENT_NOTIFICATION };
      // Assembly create, alter and drop, codes 101 to 103. Each leaf's third constructor argument
      // is DDL_ASSEMBLY_EVENTS, matching this array, so the link reads the same from both sides.
      DDL_ASSEMBLY_EVENTS.events = new SqlTriggerEventType[] { CREATE_ASSEMBLY,
                                                               ALTER_ASSEMBLY,
                                                             DROP_ASSEMBLY
                                                               };
      // Two leaves, codes 91 and 93, with no alter event. A recursive walk over DDL_TYPE_EVENTS
      // yields only CREATE_TYPE and DROP_TYPE.
      DDL_TYPE_EVENTS.events = new SqlTriggerEventType[] { CREATE_TYPE,
                                                         DROP_TYPE
                                                       };
      // Thirteen nested groups and no leaves, each constructed with DDL_DATABASE_SECURITY_EVENTS
      // as parent. The last two, DDL_DATABASE_ENCRYPTION_KEY_EVENTS (10062) and
      // DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS (10066), are declared apart from the others in the
      // source but are still listed here. Every event type under this group therefore sits five
      // objects below DDL_EVENTS.
      DDL_DATABASE_SECURITY_EVENTS.events = new SqlTriggerEventType[] { DDL_CERTIFICATE_EVENTS,
                                                                      DDL_USER_EVENTS,
                                                                      DDL_ROLE_EVENTS,
                                                                      DDL_APPLICATION_ROLE_EVENTS,
                                                                      DDL_SCHEMA_EVENTS,
                                                                      DDL_GDR_DATABASE_EVENTS,
                                                                      DDL_AUTHORIZATION_DATABASE_EVENTS,
                                                                      DDL_SYMMETRIC_KEY_EVENTS,
                                                                      DDL_ASYMMETRIC_KEY_EVENTS,
                                                                      DDL_CRYPTO_SIGNATURE_EVENTS,
                                                                      DDL_MASTER_KEY_EVENTS,
                                                                      DDL_DATABASE_ENCRYPTION_KEY_EVENTS,
                                                                      DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS };
      // Seven groups and no leaves. DDL_BROKER_PRIORITY_EVENTS (code 10063) is appended last
      // although the other six have codes 10042 to 10047. The placement follows its parent
      // argument, DDL_SSB_EVENTS, not its code.
      DDL_SSB_EVENTS.events = new SqlTriggerEventType[] { DDL_MESSAGE_TYPE_EVENTS,
                                                        DDL_CONTRACT_EVENTS,
                                                        DDL_QUEUE_EVENTS,
                                                        DDL_SERVICE_EVENTS,
                                                        DDL_ROUTE_EVENTS,
                                                        DDL_REMOTE_SERVICE_BINDING_EVENTS,
                                                      DDL_BROKER_PRIORITY_EVENTS };
      // XML schema collection create, alter and drop, codes 177 to 179. This group is a direct
      // child of DDL_DATABASE_LEVEL_EVENTS, so these leaves sit three objects below DDL_EVENTS.
      DDL_XML_SCHEMA_COLLECTION_EVENTS.events = new SqlTriggerEventType[] { CREATE_XML_SCHEMA_COLLECTION,
                                                                            ALTER_XML_SCHEMA_COLLECTION,
                                                                            DROP_XML_SCHEMA_COLLECTION };
      // Two nested groups, each filled further down with three leaves. A walk over
      // DDL_PARTITION_EVENTS therefore yields six event types: codes 191 to 196.
      DDL_PARTITION_EVENTS.events = new SqlTriggerEventType[] { DDL_PARTITION_FUNCTION_EVENTS,
                                                                DDL_PARTITION_SCHEME_EVENTS };
      // Four leaves rather than three: BIND, CREATE, DROP and UNBIND, with codes 218, 220, 231 and
      // 242 in ascending order. Each was built with DDL_DEFAULT_EVENTS as parent.
      DDL_DEFAULT_EVENTS.events = new SqlTriggerEventType[] { BIND_DEFAULT,
                                                              CREATE_DEFAULT,
                                                              DROP_DEFAULT,
                                                            UNBIND_DEFAULT };
      // Leaves in ascending code order: 211, 222, 233, which puts ALTER first. All three were
      // built with DDL_EXTENDED_PROPERTY_EVENTS as parent, and this group hangs under
      // DDL_DATABASE_LEVEL_EVENTS.
      DDL_EXTENDED_PROPERTY_EVENTS.events = new SqlTriggerEventType[] { ALTER_EXTENDED_PROPERTY,
                                                                        CREATE_EXTENDED_PROPERTY,
                                                                        DROP_EXTENDED_PROPERTY };
      // Full-text catalog leaves, codes 212, 223 and 234, listed ALTER, CREATE, DROP by code.
      // These are catalog events. The full-text index events are separate leaves placed under
      // DDL_INDEX_EVENTS.
      DDL_FULLTEXT_CATALOG_EVENTS.events = new SqlTriggerEventType[] { ALTER_FULLTEXT_CATALOG,
                                                                       CREATE_FULLTEXT_CATALOG,
                                                                       DROP_FULLTEXT_CATALOG };
      // Plan guide leaves, codes 216, 228 and 238, in ascending code order. Each was constructed
      // with DDL_PLAN_GUIDE_EVENTS as parent, so the link is stated identically from both ends.
      DDL_PLAN_GUIDE_EVENTS.events = new SqlTriggerEventType[] { ALTER_PLAN_GUIDE,
                                                               CREATE_PLAN_GUIDE,
                                                               DROP_PLAN_GUIDE };
      // Four leaves, codes 219, 229, 239 and 243, mirroring the default group's bind, create, drop
      // and unbind pattern. The rule and default groups are siblings under
      // DDL_DATABASE_LEVEL_EVENTS and share no leaf objects.
      DDL_RULE_EVENTS.events = new SqlTriggerEventType[] { BIND_RULE,
                                                         CREATE_RULE,
                                                         DROP_RULE,
                                                       UNBIND_RULE };
      // Event session create, alter and drop, codes 264 to 266. The group was built with
      // DDL_SERVER_LEVEL_EVENTS as parent, so it is reached from the server side of the tree, not
      // the database side.
      DDL_EVENT_SESSION_EVENTS.events = new SqlTriggerEventType[] { CREATE_EVENT_SESSION,
                                                                    ALTER_EVENT_SESSION,
                                                                  DROP_EVENT_SESSION };
      // One leaf, ALTER_RESOURCE_GOVERNOR_CONFIG (273), then the DDL_RESOURCE_POOL and
      // DDL_WORKLOAD_GROUP groups. Those two group fields are named without the _EVENTS suffix,
      // but they are ordinary SqlTriggerEventGroup objects whose arrays are filled further down. A
      // walk here yields seven event types.
      DDL_RESOURCE_GOVERNOR_EVENTS.events = new SqlTriggerEventType[] { ALTER_RESOURCE_GOVERNOR_CONFIG,
                                                                     DDL_RESOURCE_POOL,
                                                                    DDL_WORKLOAD_GROUP };
      // Full-text stoplist leaves, codes 293 to 295. All three, and the group itself, were built
      // with SQLServer2008Min, like most of the tree.
      DDL_FULLTEXT_STOPLIST_EVENTS.events = new SqlTriggerEventType[] { CREATE_FULLTEXT_STOPLIST,
                                                                      ALTER_FULLTEXT_STOPLIST,
                                                                    DROP_FULLTEXT_STOPLIST };
      // Search property list leaves, codes 297 to 299. These leaves and their group were all
      // constructed with SQLServer2011Min, so on this branch the parent and children agree on
      // version even though the database-level parent above carries SQLServer2008Min.
      DDL_SEARCH_PROPERTY_LIST_EVENTS.events = new SqlTriggerEventType[] { CREATE_SEARCH_PROPERTY_LIST,
                                                                          ALTER_SEARCH_PROPERTY_LIST,
                                                                        DROP_SEARCH_PROPERTY_LIST };
      // Sequence create, alter and drop, codes 303 to 305, each built with SQLServer2011Min. The
      // group is the last entry in DDL_DATABASE_LEVEL_EVENTS's array, declared just before the
      // leaf fields began.
      DDL_SEQUENCE_EVENTS.events = new SqlTriggerEventType[] { CREATE_SEQUENCE,
																		ALTER_SEQUENCE,
																	DROP_SEQUENCE };
      // Login create, alter and drop, codes 144 to 146. This group hangs under
      // DDL_SERVER_SECURITY_EVENTS, which hangs under DDL_SERVER_LEVEL_EVENTS, so CREATE_LOGIN
      // sits five objects deep counting DDL_EVENTS as the first.
      DDL_LOGIN_EVENTS.events = new SqlTriggerEventType[] { CREATE_LOGIN,
                                                          ALTER_LOGIN,
                                                        DROP_LOGIN
                                                        };
      // Server-scope GRANT, DENY and REVOKE leaves, codes 167 to 169. They are separate objects
      // from the database-scope trio under DDL_GDR_DATABASE_EVENTS, although the names differ only
      // by suffix.
      DDL_GDR_SERVER_EVENTS.events = new SqlTriggerEventType[] { GRANT_SERVER,
                                                               DENY_SERVER,
                                                               REVOKE_SERVER };
      // A one-element array. DDL_AUTHORIZATION_SERVER_EVENTS is still a group, so a recursive walk
      // passes through it as an extra level before reaching ALTER_AUTHORIZATION_SERVER (204).
      DDL_AUTHORIZATION_SERVER_EVENTS.events = new SqlTriggerEventType[] { ALTER_AUTHORIZATION_SERVER };
      // Credential create, alter and drop, codes 259 to 261. Each was constructed with
      // DDL_CREDENTIAL_EVENTS as parent, and the group is one of the eight nested groups in
      // DDL_SERVER_SECURITY_EVENTS.
      DDL_CREDENTIAL_EVENTS.events = new SqlTriggerEventType[] { CREATE_CREDENTIAL,
                                                               ALTER_CREDENTIAL,
                                                             DROP_CREDENTIAL };
      // A single leaf, ALTER_SERVICE_MASTER_KEY (251). It is distinct from the CREATE, ALTER and
      // DROP master key leaves, which belong to DDL_MASTER_KEY_EVENTS on the database security
      // side.
      DDL_SERVICE_MASTER_KEY_EVENTS.events = new SqlTriggerEventType[] { ALTER_SERVICE_MASTER_KEY };
      // Two leaves, codes 226 and 236. This group's parent is DDL_LINKED_SERVER_EVENTS, not a
      // level group, so CREATE_LINKED_SERVER_LOGIN is five objects below the root. No group in the
      // class sits deeper than four, so five is the greatest leaf depth in this tree.
      DDL_LINKED_SERVER_LOGIN_EVENTS.events = new SqlTriggerEventType[] { CREATE_LINKED_SERVER_LOGIN,
                                                                   DROP_LINKED_SERVER_LOGIN };
      // Table create, alter and drop, codes 21 to 23, the lowest DDL codes in the class. Tracing
      // upward through the parent arguments gives DDL_TABLE_EVENTS, DDL_TABLE_VIEW_EVENTS,
      // DDL_DATABASE_LEVEL_EVENTS and DDL_EVENTS.
      DDL_TABLE_EVENTS.events = new SqlTriggerEventType[] { CREATE_TABLE,
                                                            ALTER_TABLE,
                                                          DROP_TABLE };
      // View create, alter and drop, codes 41 to 43. This group is a sibling of the table, index
      // and statistics groups under DDL_TABLE_VIEW_EVENTS, and none of them share leaf objects.
      DDL_VIEW_EVENTS.events = new SqlTriggerEventType[] { CREATE_VIEW,
                                                         ALTER_VIEW,
                                                       DROP_VIEW
                                                         };
      // Eight leaves with non-contiguous codes: 24 to 26, then 206, 213, 224, 235 and 274. The
      // plain index events come first, followed by the XML, full-text and spatial index leaves,
      // each of which was constructed with DDL_INDEX_EVENTS as parent.
      DDL_INDEX_EVENTS.events = new SqlTriggerEventType[] { CREATE_INDEX,
                                                          ALTER_INDEX,
                                                            DROP_INDEX,
                                                            CREATE_XML_INDEX,
                                                            ALTER_FULLTEXT_INDEX,
                                                            CREATE_FULLTEXT_INDEX,
                                                            DROP_FULLTEXT_INDEX,
                                                            CREATE_SPATIAL_INDEX};
      // Statistics leaves, codes 27 to 29. UPDATE_STATISTICS is a DDL leaf with code 28. It is a
      // different object from the DML root UPDATE (code 2), which has no parent and sits in no
      // array.
      DDL_STATISTICS_EVENTS.events = new SqlTriggerEventType[] { CREATE_STATISTICS,
                                                               UPDATE_STATISTICS,
                                                             DROP_STATISTICS
                                                               };
      // Certificate create, alter and drop, codes 197 to 199. These are the first nested entries
      // in DDL_DATABASE_SECURITY_EVENTS's array, so they sit five objects below DDL_EVENTS.
      DDL_CERTIFICATE_EVENTS.events = new SqlTriggerEventType[] { CREATE_CERTIFICATE,
                                                                ALTER_CERTIFICATE,
                                                              DROP_CERTIFICATE
                                                            };
      // User create, alter and drop, codes 131 to 133. Each leaf's parent argument is
      // DDL_USER_EVENTS, consistent with this array.
      DDL_USER_EVENTS.events = new SqlTriggerEventType[] { CREATE_USER,
                                                         ALTER_USER,
                                                       DROP_USER
                                                         };
      // Five leaves: role create, alter and drop (134 to 136), then ADD_ROLE_MEMBER and
      // DROP_ROLE_MEMBER (207, 208). The membership leaves share this group with the role leaves.
      // The server-side membership leaves instead sit directly in DDL_SERVER_SECURITY_EVENTS.
      DDL_ROLE_EVENTS.events = new SqlTriggerEventType[] { CREATE_ROLE,
                                                         ALTER_ROLE,
                                                         DROP_ROLE,
                                                         ADD_ROLE_MEMBER,
                                                       DROP_ROLE_MEMBER };
      // Application role create, alter and drop, codes 137 to 139. This group is kept separate
      // from DDL_ROLE_EVENTS, though both hang under DDL_DATABASE_SECURITY_EVENTS.
      DDL_APPLICATION_ROLE_EVENTS.events = new SqlTriggerEventType[] { CREATE_APPLICATION_ROLE,
                                                                     ALTER_APPLICATION_ROLE,
                                                                   DROP_APPLICATION_ROLE
                                                                 };
      // Schema create, alter and drop, codes 141 to 143. The group sits under
      // DDL_DATABASE_SECURITY_EVENTS rather than directly under the database-level group, so
      // schema events are reached through the security branch.
      DDL_SCHEMA_EVENTS.events = new SqlTriggerEventType[] { CREATE_SCHEMA,
                                                           ALTER_SCHEMA,
                                                         DROP_SCHEMA
                                                           };
      // Database-scope GRANT, DENY and REVOKE, codes 170 to 172. These directly follow the
      // server-scope trio's codes 167 to 169, but they hang under a different parent.
      DDL_GDR_DATABASE_EVENTS.events = new SqlTriggerEventType[] { GRANT_DATABASE,
                                                                 DENY_DATABASE,
                                                                 REVOKE_DATABASE};
      // A one-element array holding ALTER_AUTHORIZATION_DATABASE (205). Like its server-side
      // counterpart, it adds one group level between the leaf and DDL_DATABASE_SECURITY_EVENTS.
      DDL_AUTHORIZATION_DATABASE_EVENTS.events = new SqlTriggerEventType[] { ALTER_AUTHORIZATION_DATABASE };
      // Symmetric key create, alter and drop, codes 244 to 246. Each was built with
      // DDL_SYMMETRIC_KEY_EVENTS as parent, and this array repeats that link from the parent's
      // side.
      DDL_SYMMETRIC_KEY_EVENTS.events = new SqlTriggerEventType[] { CREATE_SYMMETRIC_KEY,
                                                                  ALTER_SYMMETRIC_KEY,
                                                                DROP_SYMMETRIC_KEY };
      // Asymmetric key create, alter and drop, codes 247 to 249, directly after the symmetric key
      // codes but in a separate sibling group.
      DDL_ASYMMETRIC_KEY_EVENTS.events = new SqlTriggerEventType[] { CREATE_ASYMMETRIC_KEY,
                                                                   ALTER_ASYMMETRIC_KEY,
                                                                 DROP_ASYMMETRIC_KEY };
      // Four leaves, codes 255 to 258. The two schema-object signature events come first, followed
      // by the plain signature pair, all constructed with DDL_CRYPTO_SIGNATURE_EVENTS as parent.
      DDL_CRYPTO_SIGNATURE_EVENTS.events = new SqlTriggerEventType[] { ADD_SIGNATURE_SCHEMA_OBJECT,
                                                                     DROP_SIGNATURE_SCHEMA_OBJECT,
                                                                     ADD_SIGNATURE,
                                                                   DROP_SIGNATURE };
      // Master key create, alter and drop, codes 252 to 254, on the database security side.
      // ALTER_SERVICE_MASTER_KEY (251) is adjacent in code but lives under server security.
      DDL_MASTER_KEY_EVENTS.events = new SqlTriggerEventType[] { CREATE_MASTER_KEY,
                                                               ALTER_MASTER_KEY,
                                                             DROP_MASTER_KEY };
      // Message type create, alter and drop, codes 151 to 153, under DDL_SSB_EVENTS. They are not
      // part of DDL_MESSAGE_EVENTS, which holds the server-level message leaves.
      DDL_MESSAGE_TYPE_EVENTS.events = new SqlTriggerEventType[] { CREATE_MESSAGE_TYPE,
                                                                 ALTER_MESSAGE_TYPE,
                                                               DROP_MESSAGE_TYPE };
      // Two leaves, codes 154 and 156, with no alter entry. A walk over this group yields only
      // CREATE_CONTRACT and DROP_CONTRACT.
      DDL_CONTRACT_EVENTS.events = new SqlTriggerEventType[] { CREATE_CONTRACT,
                                                             DROP_CONTRACT };
      // Queue create, alter and drop, codes 157 to 159. Each was constructed with DDL_QUEUE_EVENTS
      // as parent, and the group was built with DDL_SSB_EVENTS as parent.
      DDL_QUEUE_EVENTS.events = new SqlTriggerEventType[] { CREATE_QUEUE,
                                                          ALTER_QUEUE,
                                                        DROP_QUEUE };
      // Service create, alter and drop, codes 161 to 163, one of the seven groups in
      // DDL_SSB_EVENTS's array.
      DDL_SERVICE_EVENTS.events = new SqlTriggerEventType[] { CREATE_SERVICE,
                                                            ALTER_SERVICE,
                                                          DROP_SERVICE };
      // Route create, alter and drop, codes 164 to 166. Like the other groups under
      // DDL_SSB_EVENTS, these leaves sit five objects below DDL_EVENTS.
      DDL_ROUTE_EVENTS.events = new SqlTriggerEventType[] { CREATE_ROUTE,
                                                          ALTER_ROUTE,
                                                        DROP_ROUTE };
      // Remote service binding create, alter and drop, codes 174 to 176. Each leaf's parent
      // argument is DDL_REMOTE_SERVICE_BINDING_EVENTS, matching this array.
      DDL_REMOTE_SERVICE_BINDING_EVENTS.events = new SqlTriggerEventType[] { CREATE_REMOTE_SERVICE_BINDING,
                                                                           ALTER_REMOTE_SERVICE_BINDING,
                                                                         DROP_REMOTE_SERVICE_BINDING };
      // Partition function create, alter and drop, codes 191 to 193. Together with the scheme
      // group below, this is half of what DDL_PARTITION_EVENTS yields on a recursive walk.
      DDL_PARTITION_FUNCTION_EVENTS.events = new SqlTriggerEventType[] { CREATE_PARTITION_FUNCTION,
                                                                       ALTER_PARTITION_FUNCTION,
                                                                     DROP_PARTITION_FUNCTION };
      // Partition scheme create, alter and drop, codes 194 to 196, completing the six leaves
      // reachable from DDL_PARTITION_EVENTS.
      DDL_PARTITION_SCHEME_EVENTS.events = new SqlTriggerEventType[] { CREATE_PARTITION_SCHEME,
                                                                     ALTER_PARTITION_SCHEME,
                                                                   DROP_PARTITION_SCHEME };
      // Resource pool create, alter and drop, codes 267 to 269. They are reached through
      // DDL_RESOURCE_POOL, DDL_RESOURCE_GOVERNOR_EVENTS and DDL_SERVER_LEVEL_EVENTS, so they are
      // five objects below the root.
      DDL_RESOURCE_POOL.events = new SqlTriggerEventType[] { CREATE_RESOURCE_POOL,
                                                           ALTER_RESOURCE_POOL,
                                                         DROP_RESOURCE_POOL };
      // Workload group create, alter and drop, codes 270 to 272. These three plus the resource
      // pool trio and ALTER_RESOURCE_GOVERNOR_CONFIG make up the seven leaves under the resource
      // governor group.
      DDL_WORKLOAD_GROUP.events = new SqlTriggerEventType[] { CREATE_WORKLOAD_GROUP,
                                                              ALTER_WORKLOAD_GROUP,
                                                            DROP_WORKLOAD_GROUP };
      // Cryptographic provider create, alter and drop, codes 275 to 277. The group was built with
      // DDL_SERVER_SECURITY_EVENTS as parent and appears in that group's array, so these leaves
      // are on the server side.
      DDL_CRYPTOGRAPHIC_PROVIDER_EVENTS.events = new SqlTriggerEventType[] { CREATE_CRYPTOGRAPHIC_PROVIDER,
                                                                             ALTER_CRYPTOGRAPHIC_PROVIDER,
                                                                           DROP_CRYPTOGRAPHIC_PROVIDER };
      // Database encryption key create, alter and drop, codes 278 to 280, reached through
      // DDL_DATABASE_SECURITY_EVENTS on the database side of the tree.
      DDL_DATABASE_ENCRYPTION_KEY_EVENTS.events = new SqlTriggerEventType[] { CREATE_DATABASE_ENCRYPTION_KEY,
                                                                             ALTER_DATABASE_ENCRYPTION_KEY,
                                                                            DROP_DATABASE_ENCRYPTION_KEY };
      // Broker priority create, alter and drop, codes 281 to 283. They are reached through
      // DDL_SSB_EVENTS, where this group is the last of seven entries.
      DDL_BROKER_PRIORITY_EVENTS.events = new SqlTriggerEventType[] { CREATE_BROKER_PRIORITY,
                                                                    ALTER_BROKER_PRIORITY,
                                                                  DROP_BROKER_PRIORITY };
      // Server audit create, alter and drop, codes 284 to 286. The group is one of the nested
      // groups in DDL_SERVER_SECURITY_EVENTS's array.
      DDL_SERVER_AUDIT_EVENTS.events = new SqlTriggerEventType[] { CREATE_SERVER_AUDIT,
                                                                 ALTER_SERVER_AUDIT,
                                                               DROP_SERVER_AUDIT };
      // Server audit specification create, alter and drop, codes 287 to 289. This group is
      // separate from the server audit group above, though both share DDL_SERVER_SECURITY_EVENTS
      // as parent.
      DDL_SERVER_AUDIT_SPECIFICATION_EVENTS.events = new SqlTriggerEventType[] { CREATE_SERVER_AUDIT_SPECIFICATION,
                                                                               ALTER_SERVER_AUDIT_SPECIFICATION,
                                                                             DROP_SERVER_AUDIT_SPECIFICATION };
      // Database audit specification create, alter and drop, codes 290 to 292, under
      // DDL_DATABASE_SECURITY_EVENTS. This is the last assignment. Once it returns, every DDL
      // group's child array is set and the tree can be walked from DDL_EVENTS.
      DDL_DATABASE_AUDIT_SPECIFICATION_EVENTS.events = new SqlTriggerEventType[] { CREATE_DATABASE_AUDIT_SPECIFICATION,
                                                                                 ALTER_DATABASE_AUDIT_SPECIFICATION,
                                                                               DROP_DATABASE_AUDIT_SPECIFICATION };
    }
  }
}
