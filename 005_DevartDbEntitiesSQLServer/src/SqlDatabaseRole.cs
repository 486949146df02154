/*
 * Models a database role with two parts, a fixed-role flag and a collection of member entities,
 * under the same part contract as the other SqlGenericEntity types. Getters pass through
 * GetPartValue, and the overrides report support, availability and raw values by part name. A
 * static helper separately classifies role names as built-in without touching any instance state.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents a role in an instance of SQL Server.   
  /// </summary>
  public sealed class SqlDatabaseRole : SqlGenericEntity, IPrincipal
  {
    #region Part Variables
    private bool? isFixed;

    private IDbEntityCollection members;
    #endregion
    #region Overriden Members

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "DatabaseRole"; }
    }
    #endregion
    #region Public Parts

    public bool IsFixed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref isFixed, "IsFixed"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isFixed = value; }
    }

    public IDbEntityCollection Members
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(members, "Members"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { members = value; }
    }
    #endregion
    #region Public Static Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsSystemCreated(string roleName)
    {
      // Matches by exact, case-sensitive string equality against ten names, so "DB_OWNER" or "
      // public" returns false, and a null roleName also returns false without throwing.
      return roleName == "public" || roleName == "db_owner" || roleName == "db_accessadmin" || roleName == "db_securityadmin" || roleName == "db_ddladmin" || roleName == "db_backupoperator" || roleName == "db_datareader" || roleName == "db_datawriter" || roleName == "db_denydatareader" || roleName == "db_denydatawriter";
    }
    #endregion
    #region Object Part Accessors
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "IsFixed":
        case "Members":
          // Neither part is tied to a server version check.
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "IsFixed":
          return isFixed != null;
        case "Members":
          return members != null;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "IsFixed":
          // isFixed.Value throws if the flag was never set, so callers must check
          // OverrideIsPartAvailable first; Members is a reference and is returned as is, even when
          // null.
          return isFixed.Value;
        case "Members":
          return members;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

  }
}
