/*
 * Represents a SQL Server table type by handing its columns, check constraints, indexes and unique
 * keys to an inner SqlTable held in m_resultTable. The four collection properties and the three
 * part overrides send these part names to that inner table, and every other part name goes to
 * SqlTypeBase. Assembly code can fill or swap the inner table through the internal setters and
 * InternalTableRef.
 */
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  #pragma warning disable 1591

	public sealed class SqlTableType : SqlTypeBase
	{
		/// <summary>
		/// The inner table gets its own server info, fixed at SQLServer2011Min with an unknown
		/// edition, apart from the 2008 minimum this type reports through MinimumServerVersion.
		/// </summary>
		SqlTable m_resultTable = new SqlTable { ServerInfo = new SqlServerInfo(SqlServerVersions.SQLServer2011Min, SqlServerEditions.Unknown) };
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SqlTableType()
		{
		}

		public override string EntityType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return "TableType"; }
		}

		public sealed override SqlTypeCategory Category { [MethodImpl(MethodImplOptions.NoInlining)] get { return SqlTypeCategory.Table; } }

		protected override System.Version MinimumServerVersion { [MethodImpl(MethodImplOptions.NoInlining)] get { return SqlServerVersions.SQLServer2008Min; } }

		/// <summary>
		/// The getter passes the inner table's current value and the part name to GetPartValue, and
		/// the internal setter writes straight to the inner table.
		/// </summary>
		public IDbEntityCollection Columns
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetPartValue<IDbEntityCollection>(m_resultTable.Columns, "Columns"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { m_resultTable.Columns = value; }
		}
		public IDbEntityCollection CheckConstraints
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetPartValue<IDbEntityCollection>(m_resultTable.CheckConstraints, "CheckConstraints"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { m_resultTable.CheckConstraints = value; }
		}
		public IDbEntityCollection Indexes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetPartValue<IDbEntityCollection>(m_resultTable.Indexes, "Indexes"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { m_resultTable.Indexes = value; }
		}
		public IDbEntityCollection UniqueKeys
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetPartValue<IDbEntityCollection>(m_resultTable.UniqueKeys, "UniqueKeys"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set { m_resultTable.UniqueKeys = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartSupported(string partName)
		{
			// Only these four part names are claimed here. Any other name, including null, falls
			// through to the base answer.
			switch (partName)
			{
				case "Columns":
				case "Indexes":
				case "UniqueKeys":
				case "CheckConstraints":
					return true;
			}
			return base.OverrideIsPartSupported(partName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartAvailable(string partName)
		{
			// Availability of the four table parts is whatever the inner table reports.
			switch (partName)
			{
				case "Columns":
				case "Indexes":
				case "UniqueKeys":
				case "CheckConstraints":
					return m_resultTable.OverrideIsPartAvailable(partName);
			}
			return base.OverrideIsPartAvailable(partName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override object OverrideGetPart(string partName)
		{
			switch (partName)
			{
				case "Columns":
				case "Indexes":
				case "UniqueKeys":
				case "CheckConstraints":
					return m_resultTable.OverrideGetPart(partName);
			}
			return base.OverrideGetPart(partName);
		}

		internal int InternalTableId { [MethodImpl(MethodImplOptions.NoInlining)] get { return (int)m_resultTable.ID; } [MethodImpl(MethodImplOptions.NoInlining)] set { m_resultTable.ID = value; } }

		/// <summary>
		/// Replacing this reference redirects all four collection properties and part lookups at
		/// once, because each one reads m_resultTable on every call.
		/// </summary>
		internal SqlTable InternalTableRef { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_resultTable; } [MethodImpl(MethodImplOptions.NoInlining)] set { m_resultTable = value; } }
	}

  #pragma warning restore 1591

}
