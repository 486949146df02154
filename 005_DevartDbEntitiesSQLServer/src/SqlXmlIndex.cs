namespace Devart.DbEntities.SQLServer
{
	using System;
	using System.Runtime.CompilerServices;
	using Devart.DbEntities;
	using Devart.Common;

	/// <summary>
	/// Represents a XML index in the database.
	/// </summary>
	public sealed class SqlXmlIndex : SqlIndexBase
	{
		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SqlXmlIndex()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the type of the entity.
		/// </summary>
		public override string EntityType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return "XmlIndex"; }
		}

		/// <summary>
		/// XML indexes are tied to SQL Server 2005, so the minimum server version is 9.0.0.0.
		/// </summary>
		protected override Version MinimumServerVersion
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return SqlServerVersions.SQLServer2005Min; }
		}

		/// <summary>
		/// Gets a value that specifies the type of the XML index.
		/// </summary>
		public SqlXmlIndexType Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<SqlXmlIndexType>(ref type, "Type"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.type = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether this index is primary.
		/// </summary>
		public bool IsPrimary
		{
			// Both IsPrimary and IsSecondary read Type, so either one triggers loading of the Type
			// part. Any type other than Primary counts as secondary.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Type == SqlXmlIndexType.Primary; }
		}

		/// <summary>
		/// Gets a value indicating whether this index is secondary.
		/// </summary>
		public bool IsSecondary
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.Type != SqlXmlIndexType.Primary; }
		}

		/// <summary>
		/// Gets a value indicating whether the index is created with padding (index is created with the same spacing as specified by fill factor).
		/// </summary>
		public bool IsPadded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref isPadded, "IsPadded"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isPadded = value;  }
		}

		/// <summary>
		/// Gets a value that specifies how to fill the data pages of the index, that is the percentage of space on each leaf-level page to be filled with data.
		/// </summary>
		public int FillFactor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<int>(ref fillFactor, "FillFactor"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.fillFactor = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether row locks are allowed in the index.
		/// </summary>
		public bool AllowRowLocks
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref allowRowLocks, "AllowRowLocks"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.allowRowLocks = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether page locks are allowed in the index.
		/// </summary>
		public bool AllowPageLocks
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref allowPageLocks, "AllowPageLocks"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.allowPageLocks = value;  }
		}

		/// <summary>
		/// Gets the primary XML index this index is based on; for a primary index, the index itself.
		/// </summary>
		public SqlXmlIndex PrimaryIndexRef
		{
			// Resolves the primary index lazily. A primary index returns itself; otherwise the
			// cached reference is used, or the index is looked up by primaryIndexID in the
			// parent's Indexes collection and then cached.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this.IsPrimary)
					return this;
				if (this.primaryIndexRef != null)
					return this.primaryIndexRef;
				// The value -1 means no primary index ID is known, so the part is reported as not
				// available instead of attempting a lookup.
				if (this.primaryIndexID < 0)
					throw new PartNotAvailableException("PrimaryIndexRef", this);
				var parent = this.Parent;
				var indexes = (IDbEntityCollection)parent.GetPart("Indexes");
				var index = indexes.GetEntityByID(this.primaryIndexID);
				// The ID is known but the parent's collection has no entity with that ID.
				if (index == null)
					throw new DbEntityNotFoundException(this.primaryIndexID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Index", this.primaryIndexID));
				// The cast throws if the entity found under that ID is not an SqlXmlIndex.
				this.primaryIndexRef = (SqlXmlIndex)index;
				return this.primaryIndexRef;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set
			{
				// Assigning a non-null index also records its ID, so the reference can be resolved
				// again later. Assigning null clears only the cached reference and keeps the
				// previous ID.
				if (value != null)
				{
					// The ID is required because lookups depend on it; an index without one is
					// rejected.
					if (!value.IsPartAvailable("ID"))
						throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
					this.primaryIndexID = (int)value.ID;
				}
				this.primaryIndexRef = value;
			}
		}

		/// <summary>
		/// Setting the ID drops the cached reference so the next read resolves against the new ID
		/// and never returns a stale object.
		/// </summary>
		internal int PrimaryIndexID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.primaryIndexID; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.primaryIndexID = value;
				this.primaryIndexRef = null;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// PrimaryIndexRef is resolved through its own getter rather than through the part
		/// mechanism, so it is not listed here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartSupported(string partName)
		{
			switch (partName)
			{
				case "Type":
				case "IsPadded":
				case "FillFactor":
				case "AllowRowLocks":
				case "AllowPageLocks":
					return true;
				default:
					return base.OverrideIsPartSupported(partName);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartAvailable(string partName)
		{
			switch (partName)
			{
				case "Type":
					return type.HasValue;
				case "IsPadded":
					return isPadded.HasValue;
				case "FillFactor":
					return fillFactor.HasValue;
				case "AllowRowLocks":
					return allowRowLocks.HasValue;
				case "AllowPageLocks":
					return allowPageLocks.HasValue;
				default:
					return base.OverrideIsPartAvailable(partName);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override object OverrideGetPart(string partName)
		{
			switch (partName)
			{
				// Each .Value call throws if the matching field is empty, so callers rely on
				// OverrideIsPartAvailable first.
				case "Type":
					return this.type.Value;
				case "IsPadded":
					return this.isPadded.Value;
				case "FillFactor":
					return this.fillFactor.Value;
				case "AllowRowLocks":
					return this.allowRowLocks.Value;
				case "AllowPageLocks":
					return this.allowPageLocks.Value;
				default:
					return base.OverrideGetPart(partName);
			}
		}

		#endregion

		#region Fields

		private Nullable<SqlXmlIndexType> type;
		private Nullable<bool> isPadded;
		private Nullable<int> fillFactor;
		private Nullable<bool> allowRowLocks;
		private Nullable<bool> allowPageLocks;
		/// <summary>
		/// The value -1 marks an ID that is not known yet; the PrimaryIndexRef getter checks for
		/// values below zero.
		/// </summary>
		private int primaryIndexID = -1;
		private SqlXmlIndex primaryIndexRef;

		#endregion
	}
}
