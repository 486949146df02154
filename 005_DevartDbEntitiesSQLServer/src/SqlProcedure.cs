/*
 * Models a SQL Server stored procedure as a schema entity with loadable parts: its definition
 * text, option flags, parameters, numbered procedures and execute-as principal.
 * OverrideIsPartSupported gates IsSchemaBound and ExecuteAsPrincipalRef on the server version.
 * OverrideIsPartAvailable treats a set field as loaded, and OverrideGetPart returns the stored
 * value, with unknown names passed to the base class. Public properties read through GetPartValue
 * and are filled by internal setters, while ProcNumber is a plain field outside the part
 * mechanism.
 */
using System;
using Devart.DbEntities.Utils;

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlProcedure : SqlSchemaEntity, INumberedProcedure
  {
#pragma warning disable 626
    /// <summary>
    /// Object-typed and tested with IsPartValueAvailable; the Definition getter casts it back to
    /// string.
    /// </summary>
    internal object DefinitionObject = null;

    /// <summary>
    /// Starts at -1 and is NonSerialized, so it is not carried through serialization.
    /// </summary>
    [NonSerialized]
    internal int ExecuteAsPrincipalID = -1;

    /// <summary>
    /// Not a part: none of the overrides below mention it, and it stays 0 until set.
    /// </summary>
    private int fProcNumber;
#pragma warning restore 626

    #region Constructors
    public SqlProcedure() {}

    #endregion

    #region Overrides

    public override string EntityType
    {
      get { return "Procedure"; }
    }

    #endregion

    #region Parts access routines

    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Definition":
        case "IsEncrypted":
        case "UsesAnsiNulls":
        case "UsesQuotedIdentifier":
        case "NumberedProcedures":
        case "Parameters":
          return true;
        // In SqlFunction IsSchemaBound is always supported, but a procedure supports it only when
        // IsSQLServer2005OrHigher accepts ServerInfo.Version.
        case "IsSchemaBound":
        case "ExecuteAsPrincipalRef":
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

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
        // A null collection means not loaded, while an empty collection still counts as available.
        case "NumberedProcedures":
          return fNumberedProcedures != null;
        case "IsSchemaBound":
          return fIsSchemaBound.HasValue;
        case "Parameters":
          return fParameters != null;
        default:
          return base.OverrideIsPartAvailable(partName);
      }
    }

    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "ExecuteAsPrincipalRef":
          return fExecuteAsPrincipalRef;
        case "Definition":
          return Definition;
        case "IsEncrypted":
          // Value throws on an unset nullable, so these parts must be confirmed with
          // OverrideIsPartAvailable before they are fetched.
          return fIsEncrypted.Value;
        case "UsesAnsiNulls":
          return fUsesAnsiNulls.Value;
        case "UsesQuotedIdentifier":
          return fUsesQuotedIdentifier.Value;
        case "NumberedProcedures":
          return fNumberedProcedures;
        case "IsSchemaBound":
          return fIsSchemaBound.Value;
        case "Parameters":
          return fParameters;
        default:
          return base.OverrideGetPart(partName);
      }
    }

    private bool? fIsEncrypted;
    private bool? fUsesAnsiNulls;
    private bool? fUsesQuotedIdentifier;
    private bool? fIsSchemaBound;
    private IDbEntityCollection fNumberedProcedures;
    private IPrincipal fExecuteAsPrincipalRef;
    private IDbEntityCollection fParameters;

    public IPrincipal ExecuteAsPrincipalRef
    {
      get { return GetPartValue(fExecuteAsPrincipalRef, "ExecuteAsPrincipalRef"); }
      internal set { fExecuteAsPrincipalRef = value; }
    }

    public IDbEntityCollection Parameters
    {
      get { return GetPartValue(fParameters, "Parameters"); }
      internal set { fParameters = value; }
    }

    public string Definition 
    {
      // The part is stored as object, so the result of GetPartValue is cast back to string here.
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

    public IDbEntityCollection NumberedProcedures
    {
      get { return GetPartValue(fNumberedProcedures, "NumberedProcedures"); }
      internal set { fNumberedProcedures = value; }
    }

    public bool IsSchemaBound
    {
      get { return GetPartValue(ref fIsSchemaBound, "IsSchemaBound"); }
      internal set { fIsSchemaBound = value; }
    }

    public int ProcNumber
    {
      // Returns the field directly, without GetPartValue, so reading it never depends on part
      // loading.
      get { return fProcNumber; }
      internal set { fProcNumber = value; }
    }
    #endregion
  }
}
