/*
 * Describes one permission entry as six parts: its state, the action, the class of the object it
 * applies to, the principal that receives it, the principal that granted it, and the target
 * entity. Grantee and grantor are typed as IPrincipal, so any principal entity such as SqlLogin,
 * SqlDatabaseRole or SqlApplicationRole can fill either slot, while the target can be any
 * SqlServerEntity. Getters go through GetPartValue, and the overrides answer support, availability
 * and raw value by part name, passing other names to SqlServerEntity.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents an object of a database.   
  /// </summary>
  public sealed class SqlPermission : SqlServerEntity
  {
    #region Part Variables
    /// <summary>
    /// The three enum parts are nullable so that an unloaded part differs from every enum member,
    /// including a member whose value is 0.
    /// </summary>
    private PermissionState? state;
    
    private PermissionAction? action;
    
    private PermissionClass? classOfObject;
    
    /// <summary>
    /// The fields grantee, grantor and entity back the parts GranteeRef, GrantorRef and EntityRef;
    /// the switches match the part strings, not the field names.
    /// </summary>
    private IPrincipal grantee;
    
    private IPrincipal grantor;
    
    private SqlServerEntity entity;
    #endregion
    #region Overriden Members

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Permission"; }
    }

    // Permissions have no ID part.
    protected internal override bool IsIDSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }
    #endregion
    #region Public Parts

    public PermissionState State
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<PermissionState>(ref state, "State"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { state = value; }
    }

    public PermissionAction Action
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<PermissionAction>(ref action, "Action"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { action = value; }
    }

    public PermissionClass ClassOfObject
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<PermissionClass>(ref classOfObject, "ClassOfObject"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { classOfObject = value; }
    }

    public IPrincipal GranteeRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IPrincipal>(grantee, "GranteeRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { grantee = value; }
    }

    public IPrincipal GrantorRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IPrincipal>(grantor, "GrantorRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { grantor = value; }
    }

    public SqlServerEntity EntityRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlServerEntity>(entity, "EntityRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { entity = value; }
    }
    #endregion
    #region Object Part Accessors
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "State":
        case "Action":
        case "ClassOfObject":
        case "GranteeRef":
        case "GrantorRef":
        case "EntityRef":
          // All six parts are reported supported, with no server version check.
          return true;
      }
      return base.OverrideIsPartSupported(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "State":
          return state.HasValue;
        case "Action":
          return action.HasValue;
        case "ClassOfObject":
          return classOfObject.HasValue;
        case "GranteeRef":
          // References count as available when non-null, so a permission whose grantor was never
          // resolved reports GrantorRef as unavailable rather than failing.
          return grantee != null;
        case "GrantorRef":
          return grantor != null;
        case "EntityRef":
          return entity != null;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "State":
          // Value on an unset enum part throws InvalidOperationException, so
          // OverrideIsPartAvailable must report true before this is called; the reference parts
          // return null instead.
          return state.Value;
        case "Action":
          return action.Value;
        case "ClassOfObject":
          return classOfObject.Value;
        case "GranteeRef":
          return grantee;
        case "GrantorRef":
          return grantor;
        case "EntityRef":
          return entity;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion
  }
}
