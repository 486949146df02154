using System;
#if !SILVERLIGHT
#endif

using Devart.DbEntities;

namespace Devart.DbEntities.SQLServer {
	public abstract class SqlServerEntity : DbEntity {
		#region Properties

		private SqlServerInfo fServerInfo;
		public SqlServerInfo ServerInfo {
			get { return GetPartValue(fServerInfo, "ServerInfo"); }
			internal set {
				if (value != null && value.Version < SqlServerVersions.SQLServer2000Min)
					throw new ArgumentException(string.Format(SqlEntitiesSR.MinServerVersionSupport, value.Version, SqlServerVersions.SQLServer2000Min));
				fServerInfo = value;
			}
		}

		#endregion

		#region Protected Methods

		protected virtual Version MinimumServerVersion { get { return SqlServerVersions.SQLServer2000Min; } }
		protected virtual Version MaximumServerVersion { get { return SqlServerVersions.SQLServer2011Max; } }

		protected virtual bool HasServerSupport(SqlServerInfo info) {
			return info.Version >= MinimumServerVersion && info.Version <= MaximumServerVersion;
		}

		#region Part Access

		protected internal override bool OverrideIsPartSupported(string partName) {
			switch (partName) {
				case "ServerInfo":
					return true;
			}
			return base.OverrideIsPartSupported(partName);
		}

		protected internal override bool OverrideIsPartAvailable(string partName) {
			switch (partName) {
				case "ServerInfo":
					return this.fServerInfo != null;
			}
			return base.OverrideIsPartAvailable(partName);
		}

		protected internal override object OverrideGetPart(string partName) {
			switch (partName) {
				case "ServerInfo":
					return fServerInfo;
			}
			return base.OverrideGetPart(partName);
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Represents an entity in a SQL Server database.
	/// </summary>
	public abstract class SqlGenericEntity : SqlServerEntity, ISupportExtendedProperties, IHasPermissions {
		#region Part Fields

		private bool? fIsMsShipped;
		/// <summary>
		/// Gets whether the entity is created by an internal SQL Server component.
		/// </summary>
		public bool IsMsShipped {
			get { return GetPartValue(ref fIsMsShipped, "IsMsShipped"); }
			internal set { fIsMsShipped = value; }
		}

		private DateTime? fCreateDate;
		/// <summary>
		/// Gets the creation date of the entity.
		/// </summary>
		public DateTime CreateDate {
			get { return GetPartValue(ref fCreateDate, "CreateDate"); }
			internal set { fCreateDate = value; }
		}

		private DateTime? fModifyDate;
		/// <summary>
		/// Gets the date of the last modification of the entity.
		/// </summary>
		public DateTime ModifyDate {
			get { return GetPartValue(ref fModifyDate, "ModifyDate"); }
			internal set { fModifyDate = value; }
		}

		private int fOwnerID = -1;
		internal int OwnerID {
			get { return fOwnerID; }
			set { fOwnerID = value; }
		}

		private IPrincipal fOwner;
		/// <summary>
		/// Gets the owner of the entity.
		/// </summary>
		public IPrincipal Owner {
			get { return GetPartValue(fOwner, "Owner"); }
			internal set { fOwner = value; }
		}

		private IDbEntityCollection fExtendedProperties;
		/// <summary>
		/// Gets the extended properties of the entity.
		/// </summary>
		public IDbEntityCollection ExtendedProperties {
			get { return GetPartValue(fExtendedProperties, "ExtendedProperties"); }
			internal set { fExtendedProperties = value; }
		}

		private IDbEntityCollection fPermissions;
		/// <summary>
		/// Gets the object permissions.
		/// </summary>
		public IDbEntityCollection Permissions {
			get { return GetPartValue(fPermissions, "Permissions"); }
			set { fPermissions = value; }
		}

		#endregion

		#region Protected Methods

		public virtual bool IsOwnerSupported { get { return true; } }

		#region Part Access

		protected internal override bool OverrideIsPartSupported(string partName) {
			switch (partName) {
				case "IsMsShipped":
				case "CreateDate":
				case "ModifyDate":
				case "ExtendedProperties":
				case "Permissions":
					return true;

				case "Owner":
					return IsOwnerSupported;
			}

			return base.OverrideIsPartSupported(partName);
		}

		protected internal override bool OverrideIsPartAvailable(string partName) {
			switch (partName) {
				case "IsMsShipped":
					return fIsMsShipped != null;
				case "CreateDate":
					return fCreateDate != null;
				case "ModifyDate":
					return fModifyDate != null;
				case "ExtendedProperties":
					return fExtendedProperties != null;
				case "Permissions":
					return fPermissions != null;

				case "Owner":
					return fOwner != null;
			}

			return base.OverrideIsPartAvailable(partName);
		}

		protected internal override object OverrideGetPart(string partName) {
			switch (partName) {
				case "IsMsShipped":
					return fIsMsShipped.Value;
				case "CreateDate":
					return fCreateDate.Value;
				case "ModifyDate":
					return fModifyDate.Value;
				case "ExtendedProperties":
					return fExtendedProperties;
				case "Owner":
					return fOwner;
				case "Permissions":
					return fPermissions;
			}

			return base.OverrideGetPart(partName);
		}

		#endregion

		#endregion
	}

	public abstract class SqlDataSpace : SqlGenericEntity {
	}

	public sealed class SqlPartition: SqlGenericEntity {
		#region Entities Public Methods

		public override string EntityType { get { return "Partition"; } }
		protected override Version MinimumServerVersion { get { return SqlServerVersions.SQLServer2005Min; } }

		#endregion

		#region Part Fields

		private int? fOrdinal;
		/// <summary>
		/// Gets the Partition Number of a Partition within a partition function.
		/// </summary>
		public int Ordinal {
			get { return GetPartValue(ref fOrdinal, "Ordinal"); }
			internal set { fOrdinal = value; }
		}

		private SqlDataCompression? fDataCompression;
		/// <summary>
		/// Gets the Current data compression state in partitioned objects.
		/// </summary>
		public SqlDataCompression DataCompression {
			get { return GetPartValue(ref fDataCompression, "DataCompression"); }
			internal set { fDataCompression = value; }
		}

		private IDbTableEntity fObjectRef;
		private int fObjectID = -1;
		public IDbTableEntity ObjectRef {
			get {
				if(fObjectRef != null)
					return fObjectRef;
				if(fObjectID < 0)
					throw new PartNotAvailableException("ObjectRef", this);
				throw new NotImplementedException("Table/View search is not implemented.");
			}
			internal set {
				if(value != null) {
					if(!value.IsPartAvailable("ID"))
						throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
					fObjectID = (int)value.ID;
				}
				fObjectRef = value;
			}
		}

		internal int ObjectID {
			get { return fObjectID; }
			set {
				fObjectID = value;
				fObjectRef = null;
			}
		}

		private SqlIndexBase fIndexRef;
		private int fIndexID = -1;
		public SqlIndexBase IndexRef {
			get {
				if(fIndexRef != null)
					return fIndexRef;
				if(fIndexID < 0)
					throw new PartNotAvailableException("IndexRef", this);
				throw new NotImplementedException("Index search is not implemented.");
			}
			internal set {
				if(value != null) {
					if(!value.IsPartAvailable("ID"))
						throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
					fIndexID = (int)value.ID;
				}
				fIndexRef = value;
			}
		}

		internal int IndexID {
			get { return fIndexID; }
			set {
				fIndexID = value;
				fIndexRef = null;
			}
		}

		private long? fRowCount;
		private long fRows = -1;
		private int fPartitionFunctionID = -1;

		#endregion

		#region Protected Methods

		#region Path Access

		protected internal override bool OverrideIsPartSupported(string partName) {
			switch (partName) {
				case "Ordinal":
					return true;
				case "DataCompression":
					return SqlServerVersions.IsSQLServer2008OrHigher(this.ServerInfo.Version);
			}
			return base.OverrideIsPartSupported(partName);
		}

		protected internal override bool OverrideIsPartAvailable(string partName) {
			switch (partName) {
				case "Ordinal":
					return fOrdinal != null;
				case "DataCompression":
					return fDataCompression != null;
			}
			return base.OverrideIsPartAvailable(partName);
		}

		protected internal override object OverrideGetPart(string partName) {
			switch (partName) {
				case "Ordinal":
					return fOrdinal.Value;
				case "DataCompression":
					return fDataCompression.Value;
			}
			return base.OverrideGetPart(partName);
		}

		#endregion

		#endregion
	}

	public sealed class SqlPartitionFunction: SqlGenericEntity {
		#region Entities Public Methods

		public override string EntityType { get { return "PartitionFunction"; } }
		protected override Version MinimumServerVersion { get { return SqlServerVersions.SQLServer2005Min; } }

		#endregion
	}

	public sealed class SqlPartitionScheme: SqlDataSpace {
		#region Entities Public Methods

		public override string EntityType { get { return "PartitionScheme"; } }
		protected override Version MinimumServerVersion { get { return SqlServerVersions.SQLServer2005Min; } }

		#endregion

		#region Part Fields

		private SqlPartitionFunction fPartitionFunctionRef;
		private int fPartitionFunctionID = -1;
		internal int PartitionFunctionID {
			get { return fPartitionFunctionID; }
			set {
				fPartitionFunctionID = value;
				fPartitionFunctionRef = null;
			}
		}

		#endregion
	}

	public sealed class SqlFileGroup : SqlDataSpace {
		#region Entities Public Methods

		public override string EntityType { get { return "FileGroup"; } }

		#endregion

		#region Part Fields

		private bool? fIsDefault;
		/// <summary>
		/// Gets whether the file group is the default file group for the database.
		/// </summary>
		public bool IsDefault {
			get { return GetPartValue(ref fIsDefault, "IsDefault"); }
			internal set { fIsDefault = value; }
		}

		private bool? fIsReadOnly;
		/// <summary>
		/// Gets whether the file group is read-only.
		/// </summary>
		public bool IsReadOnly {
			get { return GetPartValue(ref fIsReadOnly, "IsReadOnly"); }
			internal set { fIsReadOnly = value; }
		}

		private bool? fIsFilestreamGroup;
		/// <summary>
		/// Gets whether the file group is defined as a FILESTREAM file group.
		/// </summary>
		public bool IsFilestreamGroup {
			get { return GetPartValue(ref fIsFilestreamGroup, "IsFilestreamGroup"); }
			internal set { fIsFilestreamGroup = value; }
		}

		private Guid? fGuid;
		/// <summary>
		/// Gets the unique ID number of the object.
		/// </summary>
		public Guid Guid {
			get { return GetPartValue(ref fGuid, "Guid"); }
			internal set { fGuid = value; }
		}

		#endregion

		#region Protected Methods

		#region Path Access

		protected internal override bool OverrideIsPartSupported(string partName) {
			switch (partName) {
				case "IsDefault":
				case "IsReadOnly":
					return true;
				case "IsFilestreamGroup":
				case "Guid":
					return SqlServerVersions.IsSQLServer2005OrHigher(this.ServerInfo.Version);
			}
			return base.OverrideIsPartSupported(partName);
		}

		protected internal override bool OverrideIsPartAvailable(string partName) {
			switch (partName) {
				case "IsDefault":
					return fIsDefault != null;
				case "IsReadOnly":
					return fIsReadOnly != null;
				case "IsFilestreamGroup":
					return fIsFilestreamGroup != null;
				case "Guid":
					return fGuid != null;
			}
			return base.OverrideIsPartAvailable(partName);
		}

		protected internal override object OverrideGetPart(string partName) {
			switch (partName) {
				case "IsDefault":
					return fIsDefault.Value;
				case "IsReadOnly":
					return fIsReadOnly.Value;
				case "IsFilestreamGroup":
					return fIsFilestreamGroup.Value;
				case "Guid":
					return fGuid.Value;
			}
			return base.OverrideGetPart(partName);
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Represents an entity contained in a SQL Server database schema.
	/// </summary>
	public abstract class SqlSchemaEntity : SqlGenericEntity {
		#region Private Fields

		private int FSchemaID = -1;
		internal int SchemaID {
			get { return FSchemaID; }
			set {
				FSchemaID = value;
				FSchemaRef = null;
			}
		}
		private string FSchemaName;
		/// <summary>
		/// Gets the name of the schema.
		/// </summary>
		public string SchemaName {
			get { return FSchemaName ?? SchemaRef.Name; }
			internal set {
				FSchemaName = value;
				FSchemaRef = null;
			}
		}
		private SqlSchema FSchemaRef;
		public SqlSchema SchemaRef {
			get {
				if(!SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version))
					throw new PartNotSupportedException("SchemaRef", this);
				if(FSchemaRef != null)
					return FSchemaRef;
				if(FSchemaID < 0 && FSchemaName == null)
					throw new PartNotAvailableException("SchemaRef", this);
				FSchemaRef = Parent as SqlSchema;
				if(FSchemaRef == null) {
					SqlDatabase ownerDatabase = Parent as SqlDatabase;
					if(ownerDatabase == null)
						throw new PartNotAvailableException("Parent", this);
					if(FSchemaName != null) {
						foreach(SqlSchema schema in ownerDatabase.Schemas)
							if(schema.IsPartAvailable("Name") && schema.Name == FSchemaName) {
								FSchemaRef = schema;
								break;
							}
					}
					else
						FSchemaRef = ownerDatabase.Schemas.GetEntityByID(FSchemaID) as SqlSchema;
				}
				if(FSchemaRef == null)
					throw new DbEntityNotFoundException(FSchemaID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Schema", FSchemaID));
				return FSchemaRef;
			}
			internal set {
				if(value != null) {
					if(!value.IsPartAvailable("ID"))
						throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
					if(!value.IsPartAvailable("Name"))
						throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveName, value.EntityType));
					FSchemaID = (int)value.ID;
					FSchemaName = value.Name;
				}
				FSchemaRef = value;
			}
		}

		#endregion

		#region Protected Methods

		#region Path Access

		protected internal override bool OverrideIsPartSupported(string partName) {
			switch(partName) {
				case "SchemaName":
					return true;
				case "SchemaRef":
					return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
			}
			return base.OverrideIsPartSupported(partName);
		}

		protected internal override bool OverrideIsPartAvailable(string partName) {
			switch(partName) {
				case "SchemaName":
					return FSchemaName != null;
				case "SchemaRef":
					return FSchemaRef != null;
			}
			return base.OverrideIsPartAvailable(partName);
		}

		protected internal override object OverrideGetPart(string partName) {
			switch(partName) {
				case "SchemaName":
					return FSchemaName;
				case "SchemaRef":
					return FSchemaRef;
			}
			return base.OverrideGetPart(partName);
		}

		#endregion

		#endregion
	}
}
