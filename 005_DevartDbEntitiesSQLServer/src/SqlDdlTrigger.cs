/*
 * Specializes the shared trigger model for DDL triggers: the entity type string is "DdlTrigger"
 * and the minimum server version is SqlServerVersions.SQLServer2005Min, while all part handling
 * stays in SqlTrigger.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Describes DDL trigger.
  /// </summary>
  public sealed class SqlDdlTrigger : SqlTrigger
  {        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlDdlTrigger()
      : base()
    {
    }

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "DdlTrigger"; }
    }

    protected override Version MinimumServerVersion {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2005Min; }
    }
  }
}
