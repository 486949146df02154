using System;
using System.Runtime.CompilerServices;
using Devart.DbEntities;

namespace Devart.DbEntities.SQLServer
{
	/// <summary>
	/// Represents the server-side definition of an assembly.
	/// </summary>
	public sealed class SqlAssembly : SqlGenericEntity
	{

		#region Properties

		/// <summary>
		/// Returns server's DbEntities modeling language's entity type name ("Assembly").
		/// </summary>
		/// <value>Returns "Assembly".</value>
		public override string EntityType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return "Assembly"; }
		}

		/// <summary>
		/// Gets server's minimum version that is required to support this entity.
		/// </summary>
		/// <value>
		/// Server's <see cref="SqlServerVersions.SQLServer2005Min">SQL Server 2005</see> version.
		/// </value>
		protected override Version MinimumServerVersion
		{
			// Assemblies are reported as unsupported on servers older than SQL Server 2005.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return SqlServerVersions.SQLServer2005Min; }
		}

		/// <summary>
		/// Gets the CLR name of the entity.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> containing the CLR name of the entity.
		/// </value>
		public string ClrName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<string>(this.clrName, "ClrName"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.clrName = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the metadata of the entity is visible to non-administrative users.
		/// </summary>
		/// <value>
		/// True if the metadata of the item is visible to non-administrative users.
		/// </value>
		public bool IsVisible
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<bool>(ref this.isVisible, "IsVisible"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.isVisible = value; }
		}

		/// <summary>
		/// Gets the execution permissions of the assembly.
		/// </summary>
		/// <value>
		/// One of the <see cref="SqlAssemblyPermissionSet"/> values.
		/// </value>
		public SqlAssemblyPermissionSet PermissionSet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.GetPartValue<SqlAssemblyPermissionSet>(ref this.permissionSet, "PermissionSet"); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.permissionSet = value; }
		}
		#endregion

		#region Part manipulation routines

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartSupported(string partName)
		{
			// These three names are the parts added by this class; any other name is left to the
			// base entity.
			switch (partName)
			{
				case "ClrName":
				case "IsVisible":
				case "PermissionSet":
					return true;
			}
			return base.OverrideIsPartSupported(partName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool OverrideIsPartAvailable(string partName)
		{
			// Availability depends on whether the backing field has been set, not on its value, so
			// false still counts as available.
			switch (partName)
			{
				case "ClrName":
					return (this.clrName != null);
				case "IsVisible":
					return (this.isVisible != null);
				case "PermissionSet":
					return (this.permissionSet != null);
			}
			return base.OverrideIsPartAvailable(partName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override object OverrideGetPart(string partName)
		{
			switch (partName)
			{
				// ClrName is returned as stored, while the nullable fields are unwrapped with
				// .Value.
				case "ClrName":
					return this.clrName;
				case "IsVisible":
					// Reading .Value throws InvalidOperationException if the flag is unset, so
					// callers must check availability first.
					return this.isVisible.Value;
				case "PermissionSet":
					return this.permissionSet.Value;
			}
			return base.OverrideGetPart(partName);
		}

		private bool?							isVisible;
		private string							clrName;
		private SqlAssemblyPermissionSet?		permissionSet;
		#endregion
	}
}
