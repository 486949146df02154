using System;
using System.Reflection;

namespace Devart.DbEntities.SQLServer
{

  #pragma warning disable 1591
  
	#region SqlServerInfo

	/// <summary>
	/// Provides information that is specific to SQL Server database.
	/// </summary>
	public sealed class SqlServerInfo
	{
		/// <summary>
		/// Gets the version of the SQL Server database.
		/// </summary>
		public Version Version { get; private set; }

		/// <summary>
		/// Gets the edition of the SQL Server database.
		/// </summary>
		public SqlServerEditions Edition { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlServerInfo"/> class.
		/// </summary>
		/// <param name="version">The version of SQL Server.</param>
		/// <param name="edition">The edition of SQL Server.</param>
		public SqlServerInfo(Version version, SqlServerEditions edition)
		{
			this.Version = version;
			this.Edition = edition;
		}

		/// <summary>
		/// Mutates the version and edition in place, so every holder of this instance sees the
		/// change; the public constructor is the only other way to set them.
		/// </summary>
		internal void Change(Version version, SqlServerEditions edition)
		{
			this.Version = version;
			this.Edition = edition;
		}

		/// <summary>
		/// Gets the edition of the SQL Server database.
		/// </summary>
		/// <param name="editionName">Name of the database edition.</param>
		public static SqlServerEditions ServerEditionFromString(string editionName)
		{
			ProcessorArchitecture architecture;
			return ServerEditionFromString(editionName, out architecture, false);
		}

		/// <summary>
		/// Gets the edition and processor architecture of the SQL Server database.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="editionName"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">The edition is unknown.</exception>
		public static SqlServerEditions ServerEditionFromString(string editionName, out ProcessorArchitecture architecture, bool throwException)
		{
			// Set before any return so the out parameter is always assigned, and it stays None for
			// a null or empty name.
			architecture = ProcessorArchitecture.None;
			if (String.IsNullOrEmpty(editionName))
			{
				if (throwException)
					throw new ArgumentNullException("editionName");

				return SqlServerEditions.Unknown;
			}
			// (64-bit)
			if (editionName.EndsWith("(64-bit)", StringComparison.Ordinal))
				architecture = ProcessorArchitecture.Amd64;
			else
				architecture = ProcessorArchitecture.X86;
			// Prefixes are compared in order and the first match wins, so a new name that starts
			// with an existing prefix must be placed before it.
			if (editionName.StartsWith("Desktop Engine", StringComparison.Ordinal))
				return SqlServerEditions.Desktop;
			if (editionName.StartsWith("Developer Edition", StringComparison.Ordinal))
				return SqlServerEditions.Developer;
			if (editionName.StartsWith("Enterprise Edition", StringComparison.Ordinal))
				return SqlServerEditions.Enterprise;
			if (editionName.StartsWith("Evaluation Edition", StringComparison.Ordinal))
				return SqlServerEditions.EnterpriseEvaluation;
			if (editionName.StartsWith("Personal Edition", StringComparison.Ordinal))
				return SqlServerEditions.Personal;
			if (editionName.StartsWith("Standard Edition", StringComparison.Ordinal))
				return SqlServerEditions.Standard;
			// Must stay before the plain "Express Edition" check, since that prefix also matches
			// this name and would return Express instead of ExpressAdvanced.
			if (editionName.StartsWith("Express Edition with Advanced Services", StringComparison.Ordinal))
				return SqlServerEditions.ExpressAdvanced;
			if (editionName.StartsWith("Express Edition", StringComparison.Ordinal))
				return SqlServerEditions.Express;
			if (editionName.StartsWith("Workgroup Edition", StringComparison.Ordinal))
				return SqlServerEditions.Workgroup;
			if (editionName.StartsWith("Windows Embedded SQL", StringComparison.Ordinal))
				return SqlServerEditions.WindowsEmbeddedSQL;
			if (editionName.StartsWith("Web Edition", StringComparison.Ordinal))
				return SqlServerEditions.Web;
			if (editionName.StartsWith("Datacenter Edition", StringComparison.Ordinal))
				return SqlServerEditions.DataCenter;
			if (editionName.StartsWith("Small Bussiness Edition", StringComparison.Ordinal))
				return SqlServerEditions.SmallBussiness;
			if (editionName.StartsWith("SQL Azure", StringComparison.Ordinal))
				return SqlServerEditions.Azure;
			// An unknown non-empty name either throws or returns Unknown, depending on
			// throwException; the architecture out value is still set.
			if (throwException)
				throw new ArgumentException(String.Format("The edition '{0}' of SQL Server is unknown.", editionName), "editionName");

			return SqlServerEditions.Unknown;
		}

	}

	#endregion

  #pragma warning restore 1591

}
