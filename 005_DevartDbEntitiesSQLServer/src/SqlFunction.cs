/*
 * Models a SQL Server function as a schema entity whose properties are named parts that may or may
 * not have been loaded yet. Each part lives in a private field, usually nullable, and a null field
 * or one with no value means the part is not loaded. OverrideIsPartSupported says which part names
 * exist for the server version. OverrideIsPartAvailable says whether the backing field is filled,
 * and OverrideGetPart returns the stored value boxed as object. Public properties read through
 * GetPartValue and are filled by internal setters, and any part name not matched here is passed on
 * to the base class.
 */
using System;
using Devart.DbEntities.Utils;

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlFunction: SqlSchemaEntity
  {
#pragma warning disable 626
    /// <summary>
    /// Held as object rather than string and tested through IsPartValueAvailable, so the Definition
    /// getter casts the result of GetPartValue back to string.
    /// </summary>
    internal object DefinitionObject = null;

    /// <summary>
    /// Starts at -1 and is marked NonSerialized, so it is left out when the entity is serialized.
    /// </summary>
    [NonSerialized]
    internal int ExecuteAsPrincipalID = -1;
#pragma warning restore 626

    #region Constructors
    public SqlFunction() {}
    #endregion

    #region Overrides

    public override string EntityType
    {
      get { return "Function"; }
    }

    #endregion

    #region Parts access routines

    /// <summary>
    /// Part names are matched case-sensitively by the switch. ExecuteAsPrincipalRef depends on
    /// ServerInfo.Version, so the same kind of object can report it supported against one server
    /// and unsupported against another.
    /// </summary>
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Definition":
        case "IsEncrypted":
        case "UsesAnsiNulls":
        case "UsesQuotedIdentifier":
        case "IsSchemaBound":
        case "Parameters":
        case "OutputTableRef":
        case "Type":
          return true;
        case "ExecuteAsPrincipalRef":
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

    /// <summary>
    /// A part counts as available once its field is set: non-null for references and collections,
    /// HasValue for the nullable flags and Type. An empty Parameters collection still counts as
    /// available.
    /// </summary>
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "ExecuteAsPrincipalRef":
          return fExecuteAsPrincipalRef != null;
        case "Definition":
          return IsPartValueAvailable(DefinitionObject, partName);
        case "IsEncrypted":
          return fIsEncrypted.HasValue;
        case "UsesAnsiNulls":
          return fUsesAnsiNulls.HasValue;
        case "UsesQuotedIdentifier":
          return fUsesQuotedIdentifier.HasValue;
        case "IsSchemaBound":
          return fIsSchemaBound.HasValue;
        case "Parameters":
          return fParameters != null;
        case "OutputTableRef":
          return fOutputTableRef != null;
        case "Type":
          return fType.HasValue;
        default:
          return base.OverrideIsPartAvailable(partName);
      }

    }

    /// <summary>
    /// The nullable fields are read through Value, which throws InvalidOperationException when
    /// unset, so a part should be fetched only after OverrideIsPartAvailable returns true for it.
    /// Definition alone goes through its public property, and so through GetPartValue, instead of
    /// the raw field.
    /// </summary>
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "ExecuteAsPrincipalRef":
          return fExecuteAsPrincipalRef;
        case "Definition":
          return Definition;
        case "IsEncrypted":
          return fIsEncrypted.Value;
        case "UsesAnsiNulls":
          return fUsesAnsiNulls.Value;
        case "UsesQuotedIdentifier":
          return fUsesQuotedIdentifier.Value;
        case "IsSchemaBound":
          return fIsSchemaBound.Value;
        case "Parameters":
          return fParameters;
        case "OutputTableRef":
          return fOutputTableRef;
        case "Type":
          return fType.Value;
        default:
          return base.OverrideGetPart(partName);
      }
    }

    private bool? fIsEncrypted;
    private bool? fUsesAnsiNulls;
    private bool? fUsesQuotedIdentifier;
    private bool? fIsSchemaBound;
    private SqlFunctionType? fType;
    private IPrincipal fExecuteAsPrincipalRef;
    private IDbEntityCollection fParameters;
    private SqlTable fOutputTableRef;

    public SqlFunctionType Type
    {
      // The nullable field is passed by ref, so GetPartValue may assign it; the reference-typed
      // parts below are passed by value.
      get { return GetPartValue(ref fType, "Type"); }
      internal set { fType = value; }
    }

    public IPrincipal ExecuteAsPrincipalRef
    {
      get { return GetPartValue(fExecuteAsPrincipalRef, "ExecuteAsPrincipalRef"); }
      internal set { fExecuteAsPrincipalRef = value; }
    }
    
    public SqlTable OutputTableRef
    {
      get { return GetPartValue(fOutputTableRef, "OutputTableRef"); }
      internal set { fOutputTableRef = value; }
    }

    public IDbEntityCollection Parameters
    {
      get { return GetPartValue(fParameters, "Parameters"); }
      internal set { fParameters = value; }
    }

    public string Definition 
    {
      get { return (string)GetPartValue(DefinitionObject, "Definition"); }
      internal set { DefinitionObject = value; }
    }

    public bool IsEncrypted
    {
      get { return GetPartValue(ref fIsEncrypted, "IsEncrypted"); }
      internal set { fIsEncrypted = value; }
    }

    public bool UsesAnsiNulls
    {
      get { return GetPartValue(ref fUsesAnsiNulls, "UsesAnsiNulls"); }
      internal set { fUsesAnsiNulls = value; }
    }

    public bool UsesQuotedIdentifier
    {
      get { return GetPartValue(ref fUsesQuotedIdentifier, "UsesQuotedIdentifier"); }
      internal set { fUsesQuotedIdentifier = value; }
    }

    public bool IsSchemaBound
    {
      get { return GetPartValue(ref fIsSchemaBound, "IsSchemaBound"); }
      internal set { fIsSchemaBound = value; }
    }
    #endregion

  }
}
