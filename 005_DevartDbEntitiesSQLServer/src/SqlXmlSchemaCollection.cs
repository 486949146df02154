/*
 * Models an XML schema collection, which its MinimumServerVersion limits to the SQL Server 2005
 * minimum version and up. It adds one part, Definition, to the schema-entity parts of its base
 * class. The definition text is held in an untyped field and cast to string when read. Each part
 * override checks for Definition inside its default branch before deferring to the base class.
 */
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  public class SqlXmlSchemaCollection : SqlSchemaEntity
  {
    #region Generated

    #region Fields
    /// <summary>
    /// Typed as object, so the cast in the Definition getter requires anything stored here to be a
    /// string or null.
    /// </summary>
    internal object DefinitionObject;
    private int fDefinitionHashCode;
    #endregion
    #region Properties
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "XmlSchemaCollection"; }
    }
    protected override System.Version MinimumServerVersion
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2005Min; }
    }
    public string Definition
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return (string)GetPartValue<object>(DefinitionObject, "Definition"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { DefinitionObject = value; }
    }
    #endregion
    #region Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        default :
          if (partName == "Definition")
            return true;
          return base.OverrideIsPartSupported(partName);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        default :
          // Availability goes to the base helper IsPartValueAvailable instead of the plain null
          // check used in SqlUser.
          if (partName == "Definition")
            return IsPartValueAvailable(DefinitionObject, partName);
          return base.OverrideIsPartAvailable(partName);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        default :
          // Returns through the Definition property, so the result passes through GetPartValue and
          // the string cast rather than being the raw field.
          if (partName == "Definition")
            return Definition;
          return base.OverrideGetPart(partName);
      }
    }

    /// <summary>
    /// A plain stored value: nothing in this class ties it to Definition, so setting Definition
    /// leaves it unchanged.
    /// </summary>
    internal int DefinitionHashCode
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return fDefinitionHashCode; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { fDefinitionHashCode = value; }
    }
    #endregion
    #endregion
  }
}
