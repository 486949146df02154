namespace Devart.DbEntities.SQLServer
{
	using System;
	using System.Runtime.CompilerServices;
	using Devart.DbEntities;
	using Devart.Common;

	/// <summary>
	/// Represents a view in the database.
	/// </summary>
	public sealed class SqlView : SqlSchemaEntity, IDbTableEntity
	{
		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SqlView()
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
			get { return "View"; }
		}

		/// <summary>
		/// Gets a value that specifies the Transact-SQL statement that defines the view.
		/// </summary>
		public string Definition
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)this.GetPartValue(this.DefinitionObject, "Definition"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.DefinitionObject = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view has opaque metadata.
		/// </summary>
		public bool HasOpaqueMetadata
		{
			// Each flag getter reads through GetPartValue with the backing field passed by ref, so
			// an empty field can be filled on demand. Internal setters let loaders assign the
			// value directly.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.hasOpaqueMetadata, "HasOpaqueMetadata"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.hasOpaqueMetadata = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the WITH CHECK OPTION is specified for the view.
		/// </summary>
		public bool WithCheckOption
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.withCheckOption, "WithCheckOption"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.withCheckOption = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view is encrypted and its metadata is protected.
		/// </summary>
		public bool IsEncrypted
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isEncrypted, "IsEncrypted"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isEncrypted = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view is created with the SCHEMABINDING attribute.
		/// </summary>
		public bool IsSchemaBound
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isSchemaBound, "IsSchemaBound"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isSchemaBound = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view was created with the ANSI_NULLS option set to ON.
		/// </summary>
		public bool UsesAnsiNulls
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.usesAnsiNulls, "UsesAnsiNulls"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.usesAnsiNulls = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view was created with the QUOTED_IDENTIFIER option set to ON.
		/// </summary>
		public bool UsesQuotedIdentifier
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.usesQuotedIdentifier, "UsesQuotedIdentifier"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.usesQuotedIdentifier = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether this view has any errors or irregularities that cannot be verified because the assembly or dependent entity is unavailable.
		/// </summary>
		public bool HasUncheckedAssemblyData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.hasUncheckedAssemblyData, "HasUncheckedAssemblyData"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.hasUncheckedAssemblyData = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view definition uses the same collation order as the database that owns it.
		/// </summary>
		public bool UsesDatabaseCollation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.usesDatabaseCollation, "UsesDatabaseCollation"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.usesDatabaseCollation = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view is published to a subscriber.
		/// </summary>
		public bool IsPublished
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isPublished, "IsPublished"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isPublished = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view is published with a schema that is also published to the subscriber.
		/// </summary>
		public bool IsSchemaPublished
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isSchemaPublished, "IsSchemaPublished"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isSchemaPublished = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view is replicated to a subscriber.
		/// </summary>
		public bool IsReplicated
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isReplicated, "IsReplicated"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isReplicated = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view has a replication filter that is applied when the content is replicated to a subscriber.
		/// </summary>
		public bool HasReplicationFilter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.hasReplicationFilter, "HasReplicationFilter"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.hasReplicationFilter = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether change data capture is considered for the view.
		/// </summary>
		public bool IsTrackedByCDC
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isTrackedByCDC, "IsTrackedByCDC"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isTrackedByCDC = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the view is a date correlation view.
		/// </summary>
		public bool IsDateCorrelationView
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isDateCorrelationView, "IsDateCorrelationView"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.isDateCorrelationView = value;  }
		}

		/// <summary>
		/// Gets the columns of the view.
		/// </summary>
		public IDbEntityCollection Columns
		{
			// Collections are passed by value, not by ref, unlike the boolean parts above.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<IDbEntityCollection>(this.columns, "Columns"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.columns = value;  }
		}

		/// <summary>
		/// Gets the indexes defined for the view.
		/// </summary>
		public IDbEntityCollection Indexes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<IDbEntityCollection>(this.indexes, "Indexes"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.indexes = value;  }
		}

		/// <summary>
		/// Gets the triggers defined for the view.
		/// </summary>
		public IDbEntityCollection Triggers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<IDbEntityCollection>(this.triggers, "Triggers"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.triggers = value;  }
		}

		/// <summary>
		/// Gets the statistics defined for the view.
		/// </summary>
		public IDbEntityCollection Statistics
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<IDbEntityCollection>(this.statistics, "Statistics"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { this.statistics = value;  }
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Parts listed here are supported on every server release; the remaining parts depend on
		/// the version reported by ServerInfo. HasUncheckedAssemblyData and IsDateCorrelationView
		/// need release 9.0 or higher, and IsTrackedByCDC needs 10.0 or higher. Names not matched
		/// fall through to the base class.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartSupported(string partName)
		{
			switch (partName)
			{
				case "Definition":
				case "HasOpaqueMetadata":
				case "WithCheckOption":
				case "IsEncrypted":
				case "IsSchemaBound":
				case "UsesAnsiNulls":
				case "UsesDatabaseCollation":
				case "UsesQuotedIdentifier":
				case "IsPublished":
				case "IsSchemaPublished":
				case "IsReplicated":
				case "HasReplicationFilter":
				case "Columns":
				case "Indexes":
				case "Triggers":
				case "Statistics":
					return true;
				// These two parts report as unsupported on servers below 9.0, so callers should
				// check support before reading them.
				case "HasUncheckedAssemblyData":
				case "IsDateCorrelationView":
					return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
				// Change data capture tracking is reported only for release 10.0 or higher; a 9.0
				// server returns false here.
				case "IsTrackedByCDC":
					return SqlServerVersions.IsSQLServer2008OrHigher(ServerInfo.Version);
				default:
					return base.OverrideIsPartSupported(partName);
			}
		}

		/// <summary>
		/// A part counts as available once its backing field holds a value. Nullable flags become
		/// available when an internal setter assigns them, and collections are judged by
		/// IsEntityCollectionAvailable.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartAvailable(string partName)
		{
			switch (partName)
			{
				// Definition is stored as an untyped object, so its availability is checked
				// through the generic helper rather than HasValue.
				case "Definition":
					return this.IsPartValueAvailable(this.DefinitionObject, partName);
				case "HasOpaqueMetadata":
					return this.hasOpaqueMetadata.HasValue;
				case "WithCheckOption":
					return this.withCheckOption.HasValue;
				case "IsEncrypted":
					return this.isEncrypted.HasValue;
				case "IsSchemaBound":
					return this.isSchemaBound.HasValue;
				case "UsesAnsiNulls":
					return this.usesAnsiNulls.HasValue;
				case "UsesDatabaseCollation":
					return this.usesDatabaseCollation.HasValue;
				case "UsesQuotedIdentifier":
					return this.usesQuotedIdentifier.HasValue;
				case "IsPublished":
					return this.isPublished.HasValue;
				case "IsSchemaPublished":
					return this.isSchemaPublished.HasValue;
				case "IsReplicated":
					return this.isReplicated.HasValue;
				case "HasReplicationFilter":
					return this.hasReplicationFilter.HasValue;
				case "HasUncheckedAssemblyData":
					return this.hasUncheckedAssemblyData.HasValue;
				case "IsTrackedByCDC":
					return this.isTrackedByCDC.HasValue;
				case "IsDateCorrelationView":
					return this.isDateCorrelationView.HasValue;
				case "Columns":
					return this.IsEntityCollectionAvailable(this.columns);
				case "Indexes":
					return this.IsEntityCollectionAvailable(this.indexes);
				case "Statistics":
					return this.IsEntityCollectionAvailable(this.statistics);
				case "Triggers":
					return this.IsEntityCollectionAvailable(this.triggers);
				default:
					return base.OverrideIsPartAvailable(partName);
			}
		}

		/// <summary>
		/// Returns the stored value of a part. The nullable cases call .Value directly, which
		/// throws InvalidOperationException when the field is empty, so this is expected to run
		/// only after the part has been reported available.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override object OverrideGetPart(string partName)
		{
			switch (partName)
			{
				// Definition goes through the public getter so the untyped DefinitionObject is
				// read as a string by GetPartValue.
				case "Definition":
					return this.Definition;
				case "HasOpaqueMetadata":
					return this.hasOpaqueMetadata.Value;
				case "WithCheckOption":
					return this.withCheckOption.Value;
				case "IsEncrypted":
					return this.isEncrypted.Value;
				case "IsSchemaBound":
					return this.isSchemaBound.Value;
				case "UsesAnsiNulls":
					return this.usesAnsiNulls.Value;
				case "UsesDatabaseCollation":
					return this.usesDatabaseCollation.Value;
				case "UsesQuotedIdentifier":
					return this.usesQuotedIdentifier.Value;
				case "IsPublished":
					return this.isPublished.Value;
				case "IsSchemaPublished":
					return this.isSchemaPublished.Value;
				case "IsReplicated":
					return this.isReplicated.Value;
				case "HasReplicationFilter":
					return this.hasReplicationFilter.Value;
				case "HasUncheckedAssemblyData":
					return this.hasUncheckedAssemblyData.Value;
				case "IsTrackedByCDC":
					return this.isTrackedByCDC.Value;
				case "IsDateCorrelationView":
					return this.isDateCorrelationView.Value;
				// Columns and Indexes return the raw fields, while Statistics and Triggers below
				// go through GetPartValue. The two paths can behave differently when the field has
				// not been loaded.
				case "Columns":
					return this.columns;
				case "Indexes":
					return this.indexes;
				case "Statistics":
					return this.GetPartValue<IDbEntityCollection>(this.statistics, "Statistics");
				case "Triggers":
					return this.GetPartValue<IDbEntityCollection>(this.triggers, "Triggers");
				default:
					return base.OverrideGetPart(partName);
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Internal and untyped so that loaders can store the definition in whatever form
		/// GetPartValue accepts; the Definition getter casts the result to string.
		/// </summary>
		internal object DefinitionObject;
		private Nullable<bool> hasOpaqueMetadata;
		private Nullable<bool> withCheckOption;
		private Nullable<bool> isEncrypted;
		private Nullable<bool> isSchemaBound;
		private Nullable<bool> usesAnsiNulls;
		private Nullable<bool> usesQuotedIdentifier;
		private Nullable<bool> usesDatabaseCollation;
		private Nullable<bool> hasUncheckedAssemblyData;
		private Nullable<bool> isDateCorrelationView;
		private Nullable<bool> isTrackedByCDC;
		private Nullable<bool> isPublished;
		private Nullable<bool> isSchemaPublished;
		private Nullable<bool> isReplicated;
		private Nullable<bool> hasReplicationFilter;
		private IDbEntityCollection columns;
		private IDbEntityCollection indexes;
		private IDbEntityCollection triggers;
		private IDbEntityCollection statistics;

		#endregion
	}
}
