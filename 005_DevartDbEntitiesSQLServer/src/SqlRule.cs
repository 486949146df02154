/*
 * Models a SQL Server rule as a schema entity with one loadable part, Expression, and defers all
 * other part names to the base class.
 */
using System.Data;
using Devart.DbEntities.Utils;

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlRule: SqlSchemaEntity
  {
    #region Constructors
    public SqlRule() {}
    #endregion

    #region Overrides

    public override string EntityType
    {
      get { return "Rule"; }
    }

    #endregion

    #region Parts access routines

    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return true;
        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "Expression":
          // A null fExpression means not loaded, while an empty string still counts as available.
          return fExpression != null;
        default:
          return base.OverrideIsPartAvailable(partName);
      }
    }

    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "Expression":
          return fExpression;
        default:
          return base.OverrideGetPart(partName);
      }
    }

    private string fExpression;

    public string Expression
    {
      // Reads the stored string through GetPartValue, like the other part-backed properties, and
      // the internal setter fills it.
      get { return GetPartValue(fExpression, "Expression"); }
      internal set { fExpression = value; }
    }
    #endregion
  }
}
