namespace Devart.DbEntities.SQLServer
{
	using System;
	using System.Runtime.CompilerServices;

	// ReSharper disable InconsistentNaming

	/// <summary>
	/// Provides information about SQL Server versions (for example, SQLServer2005SP1).
	/// </summary>
	public static class SqlServerVersions
	{
		#region Constants

		/// <summary>
		/// Microsoft SQL Server 2000. Minimum version.
		/// </summary>
		public static readonly Version SQLServer2000Min = new Version(8, 0, 0, 0);

		/// <summary>
		/// Microsoft SQL Server 2000. Maximum version.
		/// </summary>
		public static readonly Version SQLServer2000Max = new Version(8, 0, 65535, 65535);

		/// <summary>
		/// Microsoft SQL Server 2000 RTM.
		/// </summary>
		public static readonly Version SQLServer2000RTM = new Version(8, 0, 194, 0);

		/// <summary>
		/// Microsoft SQL Server 2000 Service Pack 1.
		/// </summary>
		public static readonly Version SQLServer2000SP1 = new Version(8, 0, 384, 0);

		/// <summary>
		/// Microsoft SQL Server 2000 Service Pack 2.
		/// </summary>
		public static readonly Version SQLServer2000SP2 = new Version(8, 0, 534, 0);

		/// <summary>
		/// Microsoft SQL Server 2000 Service Pack 3.
		/// </summary>
		public static readonly Version SQLServer2000SP3 = new Version(8, 0, 760, 0);

		/// <summary>
		/// Microsoft SQL Server 2000 Service Pack 4.
		/// </summary>
		public static readonly Version SQLServer2000SP4 = new Version(8, 0, 2039, 0);

		/// <summary>
		/// Microsoft SQL Server 2005. Minimum version.
		/// </summary>
		public static readonly Version SQLServer2005Min = new Version(9, 0, 0, 0);

		/// <summary>
		/// Microsoft SQL Server 2005. Maximum version.
		/// </summary>
		public static readonly Version SQLServer2005Max = new Version(9, 0, 65535, 65535);

		/// <summary>
		/// Microsoft SQL Server 2005 RTM.
		/// </summary>
		public static readonly Version SQLServer2005RTM = new Version(9, 0, 1399, 0);

		/// <summary>
		/// Microsoft SQL Server 2005 Service Pack 1.
		/// </summary>
		public static readonly Version SQLServer2005SP1 = new Version(9, 0, 2047, 0);

		/// <summary>
		/// Microsoft SQL Server 2005 Service Pack 2.
		/// </summary>
		public static readonly Version SQLServer2005SP2 = new Version(9, 0, 3042, 0);

		/// <summary>
		/// Microsoft SQL Server 2005 Service Pack 3.
		/// </summary>
		public static readonly Version SQLServer2005SP3 = new Version(9, 0, 4035, 0);

		/// <summary>
		/// Microsoft SQL Server 2008. Minimum version.
		/// </summary>
		public static readonly Version SQLServer2008Min = new Version(10, 0, 0, 0);

		/// <summary>
		/// Microsoft SQL Server 2008. Maximum version.
		/// </summary>
		public static readonly Version SQLServer2008Max = new Version(10, 0, 65535, 65535);

		/// <summary>
		/// Microsoft SQL Server 2008 RTM.
		/// </summary>
		public static readonly Version SQLServer2008RTM = new Version(10, 0, 1600, 0);

		/// <summary>
		/// Microsoft SQL Server 2008 Service Pack 1.
		/// </summary>
		public static readonly Version SQLServer2008SP1 = new Version(10, 0, 2531, 0);

		/// <summary>
		/// Microsoft SQL Server 2008 R2. Minimum version.
		/// </summary>
		public static readonly Version SQLServer2008R2Min = new Version(10, 50, 0, 0);

		/// <summary>
		/// Microsoft SQL Server 2008 R2. Maximum version.
		/// </summary>
		public static readonly Version SQLServer2008R2Max = new Version(10, 50, 65535, 65535);

		/// <summary>
		/// Microsoft SQL Server 2008 R2 RTM.
		/// </summary>
		public static readonly Version SQLServer2008R2RTM = new Version(10, 50, 1600, 1);
		/// <summary>
		/// Microsoft SQL Server 2011. Minimum version.
		/// </summary>
		public static readonly Version SQLServer2011Min = new Version(11, 0, 0, 0);

		/// <summary>
		/// Microsoft SQL Server 2011 CTP1.
		/// </summary>
		public static readonly Version SQLServer2011CTP1 = new Version(11, 0, 1103, 9);

		/// <summary>
		/// Microsoft SQL Server 2011 CTP3.
		/// </summary>
		public static readonly Version SQLServer2011CTP3 = new Version(11, 0, 1440, 19);

		/// <summary>
		/// Microsoft SQL Server 2011. Maximum version.
		/// </summary>
		public static readonly Version SQLServer2011Max = new Version(11, 0, 65535, 65535);
		#endregion

		#region Static Methods

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2000.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2000; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2000(Version version)
		{
			// A null version throws an exception rather than returning false, so callers must
			// supply the server version.
			if (version == null)
				throw new ArgumentNullException("version");
			// The comparison uses System.Version ordering, which compares major, minor, build and
			// revision in that order. Both range bounds are inclusive.
			return version >= SQLServer2000Min && version <= SQLServer2000Max;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2000 or higher.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2000 or higher; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2000OrHigher(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			// The OrHigher checks have no upper bound, so every later release also passes,
			// including versions newer than any defined here.
			return version >= SQLServer2000Min;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2005.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2005; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2005(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2005Min && version <= SQLServer2005Max;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2005 or higher.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2005 or higher; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2005OrHigher(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2005Min;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2008.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2008; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2008(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2008Min && version <= SQLServer2008Max;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2008 or higher.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2008 or higher; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2008OrHigher(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2008Min;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2008 R2.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2008 R2; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2008R2(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			// The range covers minor version 50 only; plain 2008 versions such as 10.0.x fall
			// below SQLServer2008R2Min.
			return version >= SQLServer2008R2Min && version <= SQLServer2008R2Max;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2008 R2 or higher.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2008 R2 or higher; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2008R2OrHigher(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2008R2Min;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2011.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2011; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2011(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2011Min && version <= SQLServer2011Max;
		}

		/// <summary>
		/// Determines whether the version is Microsoft SQL Server 2011 or higher.
		/// </summary>
		/// <param name="version">Version object that should be checked.</param>
		/// <returns>true if the version is Microsoft SQL Server 2011 or higher; otherwise false.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSQLServer2011OrHigher(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("version");
			return version >= SQLServer2011Min;
		}
		#endregion
	}

	// ReSharper restore InconsistentNaming
}
