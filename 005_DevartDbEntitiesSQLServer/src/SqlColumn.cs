/*
 * Represents one SQL Server column as an entity whose attributes are filled in lazily. Each scalar
 * attribute lives in a nullable field (or a string that is null) and stays unset until an internal
 * setter assigns it. The public getters pass that field and its part name to GetPartValue. The
 * type, XML schema collection, default and rule are held as integer IDs: -1 means not loaded, 0
 * means none, and a positive value names a referenced entity. Assigning an ID clears the cached
 * reference, and assigning a reference copies its ID. The three overrides at the end expose the
 * same attributes by string part name, answering whether each part is supported, whether it is
 * available, and what its value is.
 */
using System;
using System.Data.SqlTypes;
using Devart.DbEntities;

namespace Devart.DbEntities.SQLServer{public sealed class SqlColumn:SqlGenericEntity{private bool?isNullable;private long?maxLength;private int?precision;private int?scale;private string collationName;private bool?isRowGuid;private bool?isIdentity;private SqlDecimal?identitySeed;private SqlDecimal?identityIncrement;private SqlDecimal?identityValue;private bool?isComputed;private bool?isPersisted;private string expression;private bool?isFileStream;private bool?isSparse;private bool?isXmlDocument;private bool?isColumnSet;private bool?usesDatabaseCollation;private bool?isAnsiPadded;private bool?isReplicated;private bool?isNonSqlSubscribed;private bool?isMergePublished;private bool?isDtsReplicated;private bool?isNotForReplication;private SqlTypeBase typeRef;private SqlXmlSchemaCollection xmlSchemaCollectionRef;private SqlDefault defaultRef;private SqlRule ruleRef;public override string EntityType{
        // Constant entity kind string for every column instance, independent of any loaded state.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return"Column";}}public override bool IsOwnerSupported{
        // Columns report that they have no owner, unlike entities that override this to true.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return false;}}public bool IsNullable{
        // The field is passed by ref together with the part name that OverrideIsPartAvailable and
        // OverrideGetPart also switch on, so the name strings must stay identical across all three
        // places.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isNullable,"IsNullable");}
        // Assigning any value here, even false, gives the field a value, so
        // OverrideIsPartAvailable starts reporting "IsNullable" as available.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isNullable=value;}}public long MaxLength{
        // Kept as long rather than int, and read through the same ref-plus-name pattern as the
        // other scalar parts.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref maxLength,"MaxLength");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {maxLength=value;}}public int Precision{
        // Precision and the following Scale are separate parts, so either one can be available
        // without the other.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref precision,"Precision");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {precision=value;}}public int Scale{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref scale,"Scale");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {scale=value;}}public string CollationName{
        // Strings are passed by value rather than by ref; a null collationName is what
        // OverrideIsPartAvailable treats as "not loaded".
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(collationName,"CollationName");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {collationName=value;}}public bool IsRowGUID{
        // The getter and part name are spelled IsRowGUID while the field is isRowGuid; the
        // part-name string is the one that must match the switch cases below.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isRowGuid,"IsRowGUID");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isRowGuid=value;}}public bool IsIdentity{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isIdentity,"IsIdentity");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isIdentity=value;}}public SqlDecimal IdentitySeed{
        // The identity seed, increment and current value use SqlDecimal, so values outside the
        // range of int or long can be held.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref identitySeed,"IdentitySeed");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {identitySeed=value;}}public SqlDecimal IdentityIncrement{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref identityIncrement,"IdentityIncrement");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {identityIncrement=value;}}public SqlDecimal IdentityValue{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref identityValue,"IdentityValue");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {identityValue=value;}}public bool IsComputed{
        // Whether the column is computed; Expression further down holds the text and IsPersisted
        // the storage flag, each loaded independently.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isComputed,"IsComputed");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isComputed=value;}}public bool IsPersisted{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isPersisted,"IsPersisted");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isPersisted=value;}}public string Expression{
        // Like CollationName, this part counts as available only when the string is non-null, so
        // an empty string still counts as loaded.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(expression,"Expression");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {expression=value;}}public bool IsFileStream{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isFileStream,"IsFileStream");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isFileStream=value;}}public bool IsSparse{
        // IsSparse and IsColumnSet are only reported as supported on SQL Server 2008 or later (see
        // OverrideIsPartSupported); on older servers the fields simply stay unset.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isSparse,"IsSparse");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isSparse=value;}}public bool IsXmlDocument{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isXmlDocument,"IsXmlDocument");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isXmlDocument=value;}}public bool IsColumnSet{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isColumnSet,"IsColumnSet");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isColumnSet=value;}}public bool UsesDatabaseCollation{
        // Whether the column follows the database collation; CollationName can still be loaded
        // separately.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref usesDatabaseCollation,"UsesDatabaseCollation");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {usesDatabaseCollation=value;}}public bool IsAnsiPadded{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isAnsiPadded,"IsAnsiPadded");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isAnsiPadded=value;}}public bool IsReplicated{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isReplicated,"IsReplicated");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isReplicated=value;}}public bool IsNonSqlSubscribed{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isNonSqlSubscribed,"IsNonSqlSubscribed");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isNonSqlSubscribed=value;}}public bool IsMergePublished{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isMergePublished,"IsMergePublished");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isMergePublished=value;}}public bool IsDtsReplicated{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isDtsReplicated,"IsDtsReplicated");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isDtsReplicated=value;}}public bool IsNotForReplication{
        // Last of the plain nullable flags; the type, XML schema, default and rule parts that
        // follow are driven by integer IDs that start at -1.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return GetPartValue(ref isNotForReplication,"IsNotForReplication");}
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {isNotForReplication=value;}}private int systemTypeId=-1;private int userTypeId=-1;public SqlDataType DataType{
        // A negative userTypeId means the type was never loaded. Otherwise the ID is cast to
        // SqlDataType, and if that value is not a built-in type for this server's version the
        // getter reports Unknown instead of failing. A user-defined type therefore reads as
        // Unknown here, and its underlying type is read through BaseDataType.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(userTypeId<0){throw new PartNotAvailableException("DataType",this);}SqlDataType result=(SqlDataType)userTypeId;if(!SqlTypeBase.IsBuiltinDataType(result,ServerInfo)){result=SqlDataType.Unknown;}return result;}
        // Stores the enum as the raw user type ID and drops the cached TypeRef, so the next
        // TypeRef read looks the type up again.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {userTypeId=(int)value;typeRef=null;}}public SqlDataType BaseDataType{
        // Unlike DataType, an ID that is not a built-in type for this server version raises
        // InvalidOperationException, and the message carries the ID and the server version.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(systemTypeId<0){throw new PartNotAvailableException("BaseDataType",this);}SqlDataType result=(SqlDataType)systemTypeId;if(!SqlTypeBase.IsBuiltinDataType(result,ServerInfo)){throw new InvalidOperationException(string.Format(SqlEntitiesSR.NotSupportedBuiltinType,systemTypeId,ServerInfo.Version.ToString()));}return result;}
        // Also clears the cached TypeRef, because the cached entity may no longer match the new
        // system type ID.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {systemTypeId=(int)value;typeRef=null;}}public SqlTypeBase TypeRef{
        // Returns the cached entity if present; otherwise both IDs must be non-negative. Equal IDs
        // mean a system type, so the database's Types collection is skipped and only the server's
        // is searched. Example: with 7 and 7 only the server is searched; with a base ID of 7 and
        // a user ID of 300 the database's Types is tried first, then the server's. Either lookup
        // uses userTypeId and caches its hit. A collection that is not yet loaded is skipped
        // rather than fetched, and no hit at all throws DbEntityNotFoundException.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(typeRef!=null){return typeRef;}if(systemTypeId<0||userTypeId<0){throw new PartNotAvailableException("TypeRef",this);}bool isSystemType=systemTypeId==userTypeId;SqlDatabase database=this.FindParent<SqlDatabase>("Database");if(!isSystemType){if(database.IsPartAvailable("Types")){IDbEntityCollection databaseTypes=(IDbEntityCollection)database.GetPart("Types");IDbEntity entity=databaseTypes.GetEntityByID(userTypeId);if(entity!=null){typeRef=(SqlTypeBase)entity;return typeRef;}}}IDbEntity server=database.Parent;if(server.IsPartAvailable("Types")){IDbEntityCollection serverTypes=(IDbEntityCollection)server.GetPart("Types");IDbEntity serverEntity=serverTypes.GetEntityByID(userTypeId);if(serverEntity!=null){typeRef=(SqlTypeBase)serverEntity;return typeRef;}}throw new DbEntityNotFoundException(userTypeId,string.Format(SqlEntitiesSR.EntityNotFoundByID,"DataType",userTypeId));}
        // A non-null value must carry an ID part, and both its ID and its SystemTypeID must be
        // non-negative; both are then copied into the local IDs. A null value only clears the
        // cache and leaves the IDs unchanged, so the getter will resolve the entity again from
        // those IDs.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {if(value!=null){if(!value.IsPartAvailable("ID")){throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID,value.EntityType));}if(value.ID<0){throw new InvalidOperationException(string.Format(SqlEntitiesSR.TypeIDMustBeGreaterZero,value.ID));}if(value.SystemTypeID<0){throw new InvalidOperationException(string.Format(SqlEntitiesSR.TypeIDMustBeGreaterZero,value.SystemTypeID));}userTypeId=(int)value.ID;systemTypeId=value.SystemTypeID;}typeRef=value;}}internal int SystemTypeID{
        // Raw system type ID, -1 until loaded, exposed internally without the built-in check that
        // BaseDataType performs.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return systemTypeId;}
        // Any change to the raw ID invalidates the cached type entity.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {systemTypeId=value;typeRef=null;}}internal int UserTypeID{
        // Raw user type ID, readable internally even when DataType would map it to Unknown.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return userTypeId;}
        // Invalidates the cached type entity for the same reason as SystemTypeID.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {userTypeId=value;typeRef=null;}}private int xmlSchemaCollectionId=-1;public bool HasXmlSchema{
        // Three-way reading of the ID: -1 throws as not loaded, 0 gives false, and any positive
        // value gives true.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(xmlSchemaCollectionId<0){throw new PartNotAvailableException("HasXmlSchema",this);}return xmlSchemaCollectionId>0;}}internal int XmlSchemaCollectionID{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return xmlSchemaCollectionId;}
        // Clears the cached collection so the getter resolves the new ID.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {xmlSchemaCollectionId=value;xmlSchemaCollectionRef=null;}}public SqlXmlSchemaCollection XmlSchemaCollectionRef{
        // Returns the cache first. A negative ID throws and 0 returns null. Otherwise the lookup
        // goes to the grandparent of this column and fetches its "XmlSchemaCollections" part
        // without first checking availability. The "as" cast turns an entity of the wrong type
        // into null, which is then reported as DbEntityNotFoundException. Only a successful lookup
        // stays cached.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(xmlSchemaCollectionRef!=null){return xmlSchemaCollectionRef;}if(xmlSchemaCollectionId<0){throw new PartNotAvailableException("XmlSchemaCollectionRef",this);}if(xmlSchemaCollectionId==0){return null;}IDbEntity database=base.Parent.Parent;IDbEntityCollection schemaCollections=(IDbEntityCollection)database.GetPart("XmlSchemaCollections");xmlSchemaCollectionRef=(schemaCollections.GetEntityByID(xmlSchemaCollectionId)as SqlXmlSchemaCollection);if(xmlSchemaCollectionRef==null){throw new DbEntityNotFoundException(xmlSchemaCollectionId,string.Format(SqlEntitiesSR.EntityNotFoundByID,"XmlSchemaCollection",xmlSchemaCollectionId));}return xmlSchemaCollectionRef;}
        // Requires the ID part on a non-null value before copying it. Assigning null clears the
        // cached reference but keeps the old ID.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {if(value!=null){if(!value.IsPartAvailable("ID")){throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID,value.EntityType));}xmlSchemaCollectionId=(int)value.ID;}xmlSchemaCollectionRef=value;}}private int defaultId=-1;public bool HasDefault{
        // Same encoding as HasXmlSchema: -1 means not loaded, 0 means no default, and a positive
        // value means one is bound.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(defaultId<0){throw new PartNotAvailableException("HasDefault",this);}return defaultId>0;}}public SqlDefault DefaultRef{
        // Only a reference assigned through the setter can be returned. With a positive ID and no
        // cached reference the getter throws NotSupportedException, since there is no lookup by ID
        // here.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(defaultRef!=null){return defaultRef;}if(defaultId<0){throw new PartNotAvailableException("DefaultRef",this);}if(defaultId==0){return null;}throw new NotSupportedException("Resolving a default by its ID is not supported.");}
        // Copies the ID from a non-null default that has its ID part loaded; null leaves defaultId
        // as it was.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {if(value!=null){if(!value.IsPartAvailable("ID")){throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID,value.EntityType));}defaultId=(int)value.ID;}defaultRef=value;}}internal int DefaultID{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return defaultId;}
        // Clears defaultRef, so after setting a positive ID DefaultRef throws until a reference is
        // assigned again.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {defaultId=value;defaultRef=null;}}private int ruleId=-1;public bool HasRule{
        // Same -1 / 0 / positive reading as HasDefault, applied to the bound rule.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(ruleId<0){throw new PartNotAvailableException("HasRule",this);}return ruleId>0;}}public SqlRule RuleRef{
        // Mirrors DefaultRef: a cached reference is returned, 0 gives null, and a positive ID
        // without a cached reference raises NotSupportedException.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {if(ruleRef!=null){return ruleRef;}if(ruleId<0){throw new PartNotAvailableException("RuleRef",this);}if(ruleId==0){return null;}throw new NotSupportedException("Resolving a rule by its ID is not supported.");}
        // Requires the ID part on a non-null rule before copying it; null keeps ruleId.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal
        set {if(value!=null){if(!value.IsPartAvailable("ID")){throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID,value.EntityType));}ruleId=(int)value.ID;}ruleRef=value;}}internal int RuleID{
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {return ruleId;}
        // Clears ruleRef, so RuleRef cannot return a reference that is stale against the new ID.
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {ruleId=value;ruleRef=null;}}
        /// <summary>
        /// Every attribute part listed first is supported unconditionally. IsSparse and IsColumnSet
        /// depend on SqlServerVersions.IsSQLServer2008OrHigher for the connected server's version.
        /// Null and unknown names, such as TypeRef or HasDefault, fall through to the base class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartSupported(string partName){string name=partName;if(name!=null){switch(name){case"DataType":case"BaseDataType":case"IsNullable":case"MaxLength":case"Precision":case"Scale":case"CollationName":case"IsRowGUID":case"IsIdentity":case"IdentitySeed":case"IdentityIncrement":case"IdentityValue":case"IsComputed":case"IsPersisted":case"Expression":case"IsFileStream":case"IsXmlDocument":case"UsesDatabaseCollation":case"IsAnsiPadded":case"IsReplicated":case"IsNonSqlSubscribed":case"IsMergePublished":case"IsDtsReplicated":case"IsNotForReplication":return true;case"IsSparse":case"IsColumnSet":return SqlServerVersions.IsSQLServer2008OrHigher(ServerInfo.Version);}}return base.OverrideIsPartSupported(partName);}
        /// <summary>
        /// DataType and BaseDataType count as available only for IDs strictly above 0, while the
        /// DataType getter accepts 0. The other parts are available once their nullable field has a
        /// value, or their string is non-null. Unlisted names go to the base class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartAvailable(string partName){string name=partName;if(name!=null){switch(name){case"DataType":return userTypeId>0;case"BaseDataType":return systemTypeId>0;case"IsNullable":return isNullable.HasValue;case"MaxLength":return maxLength.HasValue;case"Precision":return precision.HasValue;case"Scale":return scale.HasValue;case"CollationName":return collationName!=null;case"IsRowGUID":return isRowGuid.HasValue;case"IsIdentity":return isIdentity.HasValue;case"IdentitySeed":return identitySeed.HasValue;case"IdentityIncrement":return identityIncrement.HasValue;case"IdentityValue":return identityValue.HasValue;case"IsComputed":return isComputed.HasValue;case"IsPersisted":return isPersisted.HasValue;case"Expression":return expression!=null;case"IsFileStream":return isFileStream.HasValue;case"IsSparse":return isSparse.HasValue;case"IsXmlDocument":return isXmlDocument.HasValue;case"IsColumnSet":return isColumnSet.HasValue;case"UsesDatabaseCollation":return usesDatabaseCollation.HasValue;case"IsAnsiPadded":return isAnsiPadded.HasValue;case"IsReplicated":return isReplicated.HasValue;case"IsNonSqlSubscribed":return isNonSqlSubscribed.HasValue;case"IsMergePublished":return isMergePublished.HasValue;case"IsDtsReplicated":return isDtsReplicated.HasValue;case"IsNotForReplication":return isNotForReplication.HasValue;}}return base.OverrideIsPartAvailable(partName);}
        /// <summary>
        /// DataType and BaseDataType go through their properties, so they keep the Unknown mapping
        /// and the exceptions described above. Every other part reads .Value directly and boxes it,
        /// so a part that is unset throws InvalidOperationException from Nullable. Callers should
        /// therefore check OverrideIsPartAvailable before reading.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected internal override object OverrideGetPart(string partName){string name=partName;if(name!=null){switch(name){case"DataType":return DataType;case"BaseDataType":return BaseDataType;case"IsNullable":return isNullable.Value;case"MaxLength":return maxLength.Value;case"Precision":return precision.Value;case"Scale":return scale.Value;case"CollationName":return collationName;case"IsRowGUID":return isRowGuid.Value;case"IsIdentity":return isIdentity.Value;case"IdentitySeed":return identitySeed.Value;case"IdentityIncrement":return identityIncrement.Value;case"IdentityValue":return identityValue.Value;case"IsComputed":return isComputed.Value;case"IsPersisted":return isPersisted.Value;case"Expression":return expression;case"IsFileStream":return isFileStream.Value;case"IsSparse":return isSparse.Value;case"IsXmlDocument":return isXmlDocument.Value;case"IsColumnSet":return isColumnSet.Value;case"UsesDatabaseCollation":return usesDatabaseCollation.Value;case"IsAnsiPadded":return isAnsiPadded.Value;case"IsReplicated":return isReplicated.Value;case"IsNonSqlSubscribed":return isNonSqlSubscribed.Value;case"IsMergePublished":return isMergePublished.Value;case"IsDtsReplicated":return isDtsReplicated.Value;case"IsNotForReplication":return isNotForReplication.Value;}}return base.OverrideGetPart(partName);}}}
