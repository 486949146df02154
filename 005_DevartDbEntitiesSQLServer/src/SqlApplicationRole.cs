/*
 * Models a SQL Server application role as a set of named, lazily filled parts: a default schema
 * name, a resolved default schema object and a password. Each public getter hands its backing
 * field and part name to the inherited GetPartValue. For those same part names, the three
 * overrides below report whether the server supports the part, whether the field has been filled,
 * and what its raw value is. Part names not handled here fall through to SqlGenericEntity. Only
 * code in this assembly can fill the fields, through the internal setters.
 */
#region Using Directives

using System;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents an object of a database.   
  /// </summary>
  public sealed class SqlApplicationRole : SqlGenericEntity, IPrincipal
  {
    #region Part Variables
    /// <summary>
    /// Null means the part has not been filled, which is what OverrideIsPartAvailable checks, so
    /// giving this field a default value would make the part look loaded.
    /// </summary>
    private string defaultSchema;
    
    private string password;
    
    /// <summary>
    /// Kept apart from the defaultSchema name and reported available on its own, so either the name
    /// or the resolved schema can be loaded without the other.
    /// </summary>
    private SqlSchema defaultSchemaRef;
    #endregion
    #region Overriden Members
    
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "ApplicationRole"; }
    }

    public override bool IsOwnerSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }
    #endregion
    #region Public Parts

    public string DefaultSchema
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(defaultSchema, "DefaultSchema"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { defaultSchema = value; }
    }

    public string Password
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(password, "Password"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { password = value; }
    }

    public SqlSchema DefaultSchemaRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlSchema>(defaultSchemaRef, "DefaultSchemaRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { defaultSchemaRef = value; }
    }
    #endregion

    #region Object Part Accessors
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      // The two schema parts depend on the connected server: IsSQLServer2005OrHigher is checked
      // against ServerInfo.Version on each call, whereas Password is reported supported with no
      // version check.
      switch (partName)
      {
        case "DefaultSchema":
        case "DefaultSchemaRef":
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        case "Password":
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "DefaultSchema":
          return defaultSchema != null;
        case "Password":
          return password != null;
        case "DefaultSchemaRef":
          return defaultSchemaRef != null;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "DefaultSchema":
          return defaultSchema;
        case "Password":
          return password;
        case "DefaultSchemaRef":
          return defaultSchemaRef;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

  }
}
