using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using Devart.DbEntities.Utils; 

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Represents "trigger".
  /// </summary>
  public abstract class SqlTrigger : SqlGenericEntity
  {        
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected SqlTrigger() 
    {
    }

    public override bool IsOwnerSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }

    #region SupportPart

    /// <summary>
    /// Parts gated here report false on servers older than SQL Server 2005, so callers never try to
    /// read CLR or execution-context details there; unknown names fall through to the base class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName) {
        case "ClrAssembly":
        case "AssemblyClass":
        case "AssemblyMethod":
        case "ExecuteAsPrincipalRef":
        case "IsSchemaBound":
    
          // A single version check covers all five CLR and context parts, so adding a part that
          // needs a later version means giving it its own case.
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);

        case "Kind":
        case "Events":
        case "FirstEvents":
        case "LastEvents":
        case "UsesAnsiNulls":
        case "UsesQuotedIdentifier":
        case "IsEnabled":
        case  "IsEncrypted":
        case "Definition":
         
          return true;  

        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

    /// <summary>
    /// A part counts as available only once its backing field was filled: a non-null reference, a
    /// nullable with a value, or an assembly id other than -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName) {
        case "ExecuteAsPrincipalRef":
          return (this.executeAsPrincipal != null);
        case "ClrAssembly":
          // ClrAssembly is judged by the id rather than by the cached assemblyRef, because the
          // assembly object is looked up lazily on first read.
          return (this.assemblyId != -1);
        case "AssemblyClass":
          return (this.assemblyClass != null);
        case "AssemblyMethod":
          return (this.assemblyMethod != null);
        case "Kind":
          return (this.kind.HasValue);
        case "Events":
          return (this.events != null);
        case "FirstEvents":
          return (this.firstEvents != null);
        case "LastEvents":
          return (this.lastEvents != null);
        case "UsesAnsiNulls":
          return (this.usesAnsiNulls.HasValue);
        case "UsesQuotedIdentifier":
          return (this.usesQuotedIdentifier.HasValue);
        case "IsEnabled":
          return (this.isEnabled.HasValue);
        case  "IsEncrypted":
          return (this.isEncrypted.HasValue);
        case "Definition":
          return base.IsPartValueAvailable(this.DefinitionObject, partName);
        case "IsSchemaBound":
          return (this.isSchemaBound.HasValue);
        default:
          return base.OverrideIsPartAvailable(partName);
      }
    }

    /// <summary>
    /// Callers must check availability first, since the nullable cases read .Value and throw when
    /// the part was never loaded.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName) {
        case "ExecuteAsPrincipalRef":
          return this.executeAsPrincipal;
        case "ClrAssembly":
          // Goes through the AssemblyRef property, which may run the database lookup and throw if
          // the id is unset or not found.
          return AssemblyRef;
        case "AssemblyClass":
          return this.assemblyClass;
        case "AssemblyMethod":
          return this.assemblyMethod;
        case "Kind":
          return this.kind.Value;
        case "Events":
          return this.events;
        case "FirstEvents":
          return this.firstEvents;
        case "LastEvents":
          return this.lastEvents;
        case "UsesAnsiNulls":
          return this.usesAnsiNulls.Value;
        case "UsesQuotedIdentifier":
          return this.usesQuotedIdentifier.Value;
        case "IsEnabled":
          return this.isEnabled.Value;
        case  "IsEncrypted":
          return this.isEncrypted.Value;
        case "Definition":
          return this.Definition;
        case "IsSchemaBound":
          return this.isSchemaBound.Value;
        default:
          return base.OverrideGetPart(partName);
      }
    }
    #endregion

    /// <summary>
    /// Returns false instead of throwing when events were never loaded, so a trigger without loaded
    /// events looks like one that listens to nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ListenEvent(string eventName)
    {
      if ( (this.events != null)&& (this.events.Contains( eventName)))
        return true;
      else
        return false;
    }
     


    #region Simple Properties     
    /// <summary>
    /// Specifies the principal context of the trigger.
    /// </summary>
    /// <remarks>
    /// This property value can be null.
    /// </remarks>
    public IPrincipal ExecuteAsPrincipalRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        // Null here means the principal was not loaded, and GetPartValue decides how that is
        // reported.
        return GetPartValue<IPrincipal>(this.executeAsPrincipal, "ExecuteAsPrincipalRef");
      }     
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.executeAsPrincipal = value;        
      }
    }

    internal int ExecuteAsPrincipalID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.executeAsPrincipalId; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.executeAsPrincipalId = value; }
    }

    /// This field stores the principal context of the trigger.
    private IPrincipal executeAsPrincipal = null;

    /// <summary>
    /// The value -1 marks the principal id as unset.
    /// </summary>
    int executeAsPrincipalId = -1;

    /// <summary>
    /// Returns or sets the definition of the trigger as a block of Transact-SQL code.
    /// </summary>
    public string Definition
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return (string)GetPartValue(this.DefinitionObject, "Definition"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { this.DefinitionObject = value; }
    }
    internal object DefinitionObject;
    
    /// <summary>
    /// Kind property
    /// </summary>
    public SqlTriggerKind Kind
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.kind, "Kind");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.kind = value;
      }
    }

    /// <summary>
    /// The list of events that will fire the trigger.
    /// </summary>
    /// <remarks/>
    public IList<string> Events
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(this.events, "Events");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        // The cast requires a List<string>; any other IList implementation throws
        // InvalidCastException.
        this.events = (List<string>)value;
      }
    }

    /// <summary>
    /// Events to have this trigger moved to the first place among triggers on the object.
    /// </summary>
    /// <remarks/>
    public IList<string> FirstEvents
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(this.firstEvents, "FirstEvents");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.firstEvents = (List<string>)value;
      }
    }

    /// <summary>
    /// Events to have this trigger moved to the last place among triggers on the object.
    /// </summary>
    /// <remarks/>
    public IList<string> LastEvents
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(this.lastEvents, "LastEvents");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.lastEvents = (List<string>)value;
      }
    }

    /// <summary>
    /// Returns or sets a value indicating if the database object was created with the ansi_nulls Microsoft Transact-SQL SET statement set to ON (true) or OFF (false).
    /// </summary>
    /// <remarks/>
    public bool UsesAnsiNulls
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.usesAnsiNulls, "UsesAnsiNulls");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.usesAnsiNulls = value;
      }
    }

    /// <summary>
    /// Returns or sets a value indicating if the database object was created with the QUOTED IDENTIFIER Microsoft Transact-SQL SET statement set to ON (true) or OFF (false).
    /// </summary>
    /// <remarks/>
    public bool UsesQuotedIdentifier
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.usesQuotedIdentifier, "UsesQuotedIdentifier");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.usesQuotedIdentifier = value;
      }
    }

    /// <summary>
    /// Returns or sets a value indicating if the trigger is enabled.
    /// </summary>
    /// <remarks/>
    public bool IsEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.isEnabled, "IsEnabled");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.isEnabled = value;
      }
    }

    /// <summary>
    /// Returns or sets a value indicating if the object was encrypted to critically hide its source code text.
    /// </summary>
    /// <remarks/>
    public bool IsEncrypted
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.isEncrypted, "IsEncrypted");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.isEncrypted = value;
      }
    }
    /// <summary>
    /// Returns or sets a value indicating if it is schema bound.
    /// </summary>
    /// <remarks/>
    public bool IsSchemaBound
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(ref this.isSchemaBound, "IsSchemaBound");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.isSchemaBound = value;
      }
    }
    #endregion

    #region CLR Trigger Properties
    /// <summary>
    /// Returns or sets a related SqlAssembly object.
    /// </summary>
    /// <remarks>
    /// Returning value can be null.
    /// For setting this property AssemblyClass and AssemblyMethod properties must have the proper type of an assembly.
    /// </remarks>
    public SqlAssembly AssemblyRef
    {
      // Resolves the assembly on first read and caches it; later reads return the cached object
      // without a lookup.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (this.assemblyRef != null)
          return this.assemblyRef;

        // Any negative id counts as "no assembly", although -1 is the only unset marker the code
        // assigns.
        if (this.assemblyId < 0)
          throw new PartNotAvailableException("AssemblyRef", this);
        IDbEntityCollection assemblies;

        // Walks up the parent chain to the nearest Database entity; with no such ancestor, entity
        // ends as null and the GetPart call below fails.
        IDbEntity entity = Parent;
        while (entity != null && entity.EntityType != "Database")
          entity = entity.Parent;
        assemblies = (IDbEntityCollection)entity.GetPart("Assemblies");
        IDbEntity item = assemblies.GetEntityByID(this.assemblyId);
        if (item == null)
          throw new DbEntityNotFoundException(this.assemblyId, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Assembly", this.assemblyId));
        assemblyRef = (SqlAssembly)item;
        return this.assemblyRef;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        // Setting null clears the cached object but keeps the old assemblyId, so IsClrObject and
        // ClrAssembly availability still report an assembly.
        if (value != null) {
          // The id must be loaded first, because the id, not the object, drives availability and
          // the lazy lookup.
          if (!value.IsPartAvailable("ID"))
            throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID,
                                      value.EntityType));
          assemblyId = (int)value.ID;
        }
        this.assemblyRef = value;
      }
    }
    private SqlAssembly assemblyRef;
    int assemblyId = -1;

    internal int AssmeblyId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return assemblyId; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set {
        assemblyId = value;
        // Dropping the cached object makes the next read look up the assembly for the new id.
        assemblyRef = null;
      }
    }


    /// <summary>
    /// Returns or sets a assembly class name of a CLR trigger.
    /// </summary>
    /// <remarks>
    /// This property value can be <c>null</c>
    /// </remarks>
    public string AssemblyClass
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(this.assemblyClass, "AssemblyClass");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.assemblyClass = value;
      } 
    }
    string assemblyClass;

    /// <summary>
    /// Returns or sets a assembly method of a CLR trigger.
    /// </summary>
    /// <remarks>
    /// This property value can be <c>null</c>
    /// </remarks>
    public string AssemblyMethod
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        return GetPartValue(this.assemblyMethod, "AssemblyMethod");
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        this.assemblyMethod = value;        
      }
    }
    string assemblyMethod;
    #endregion

    /// <summary>
    /// Specifies if the trigger is CLR trigger and not Transact-SQL trigger.
    /// </summary>    
    public bool IsClrObject
    {
      // Any id other than -1 marks a CLR trigger, including ids set before the assembly itself is
      // resolved.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return (assemblyId != -1); }
    }

    SqlTriggerKind? kind;
    List<string> events;
    List<string> firstEvents;
    List<string> lastEvents;
    bool? usesAnsiNulls;
    bool? usesQuotedIdentifier;
    bool? isEnabled;
    bool? isEncrypted;
    bool? isSchemaBound;
  }
}
