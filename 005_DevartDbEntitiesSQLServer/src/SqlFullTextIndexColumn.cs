/*
 * Holds three integer identifiers for a column that takes part in a full-text index, with a
 * minimum server version of SQLServer2000Min.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlFullTextIndexColumn : SqlGenericEntity
  {
    #region Part Variables
    /// <summary>
    /// These are plain fields rather than parts: they default to 0 and have no availability
    /// tracking. Because no part accessors are overridden here, they cannot be reached by part
    /// name, and a stored 0 cannot be told apart from an unset value.
    /// </summary>
    private int columnId;
    
    private int typeColumnId;
    
    private int lcid;
    #endregion
    #region Overriden Members

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "FullTextIndexColumn"; }
    }

    protected override System.Version MinimumServerVersion
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2000Min; }
    }
    #endregion
    #region Internal Parts
    internal int ColumnID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return columnId; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { columnId = value; }
    }

    internal int TypeColumnID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return typeColumnId; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { typeColumnId = value; }
    }

    internal int LCID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return lcid; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { lcid = value; }
    }
    #endregion
  }
}
