using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// An object that describes a SQL Server server trigger.
  /// </summary>
  public sealed class SqlServerTrigger : SqlTrigger
  {
    #region EntityType

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "ServerTrigger"; }
    }
    #endregion

    #region MinimumServerVersion

    /// <summary>
    /// Gets the minimum version of SQL Server required to use SqlServerTrigger.
    /// </summary>
    protected override Version MinimumServerVersion
    {
      // Server triggers add no parts of their own; only the entity name and the version
      // requirement differ from SqlTrigger.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2005Min; }
    }
    #endregion
  }
}
