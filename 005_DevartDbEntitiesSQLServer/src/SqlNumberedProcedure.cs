/*
 * Models a SQL Server numbered procedure with three parts of its own: ProcNumber, Definition and
 * IsEncrypted. ExecuteAsPrincipalRef is added when the server version allows it. It follows the
 * same supported, available and get overrides as the other schema entities, and defers unknown
 * part names to the base class. ProcNumber has no field of its own and is stored in the inherited
 * ID.
 */
using System;
using Devart.DbEntities.Utils;
namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlNumberedProcedure: SqlSchemaEntity, INumberedProcedure
  {
#pragma warning disable 626
    /// <summary>
    /// Object-typed and tested with IsPartValueAvailable; the Definition getter casts it back to
    /// string.
    /// </summary>
    internal object DefinitionObject = null;
#pragma warning restore 626

    #region Constructors
    public SqlNumberedProcedure() {}
    #endregion

    #region Overrides

    public override string EntityType
    {
      get { return "NumberedProcedure"; }
    }

    #endregion

    #region Parts access routines

    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "ProcNumber":
        case "Definition":
        case "IsEncrypted":
          return true;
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
        case "ProcNumber":
          // ProcNumber is derived from ID, so it is available exactly when the ID part is.
          return IsPartAvailable("ID");
        case "Definition":
          return IsPartValueAvailable(DefinitionObject, partName);
        case "IsEncrypted":
          return fIsEncrypted.HasValue;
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
        case "ProcNumber":
          return ProcNumber;
        case "Definition":
          return Definition;
        case "IsEncrypted":
          // Value throws when fIsEncrypted is unset, so this part should be fetched only after its
          // availability is confirmed.
          return fIsEncrypted.Value;
        default:
          return base.OverrideGetPart(partName);
      }
    }

    private bool? fIsEncrypted;
    private IPrincipal fExecuteAsPrincipalRef;

    public IPrincipal ExecuteAsPrincipalRef
    {
      get { return GetPartValue(fExecuteAsPrincipalRef, "ExecuteAsPrincipalRef"); }
      internal set { fExecuteAsPrincipalRef = value; }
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

    public int ProcNumber
    {
      // The getter casts ID to int and the setter writes ID, so changing ProcNumber changes the
      // entity's ID too.
      get { return (int)ID; }
      internal set { ID = value; }
    }
    #endregion
  }
}
