/*
 * Models a parameter of a SQL Server routine as a generic entity with loadable parts such as
 * direction, size, precision, scale and its type. OverrideIsPartSupported gates some parts on the
 * server version. OverrideIsPartAvailable reports a part as loaded when its nullable field has a
 * value or its reference is non-null, and OverrideGetPart returns it boxed. The internal
 * SystemTypeID and UserTypeID properties hold type identifiers and clear the resolved TypeRef
 * whenever either one changes.
 */
using System;
using Devart.DbEntities.Utils;

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlParameter : SqlGenericEntity
  {
    /// <summary>
    /// Both identifiers start at -1 and are NonSerialized, so they are not kept when the parameter
    /// is serialized.
    /// </summary>
    [NonSerialized]
    private int fSystemTypeID = -1;
    [NonSerialized]
    private int fUserTypeID = -1;

    internal int SystemTypeID
    {
      get { return fSystemTypeID; }
      // Clearing fType makes TypeRef unavailable, so TypeRef has to be assigned again after either
      // identifier is changed; for example, setting SystemTypeID to 5 leaves fType null until the
      // TypeRef setter runs.
      set
      {
        fSystemTypeID = value;
        fType = null;
      }
    }

    internal int UserTypeID
    {
      get { return fUserTypeID; }
      set
      {
        fUserTypeID = value;
        fType = null;
      }
    }

    #region Constructors
    public SqlParameter() {}

    #endregion

    #region Overrides

    public override string EntityType
    {
      get
      {
        return "Parameter";
      }
    }

    #endregion

    #region Parts access routines

    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "DefaultValue":
        case "IsOutput":
        case "MaxLength":
        case "Precision":
        case "Scale":
        case "TypeRef":
          return true;
        case "IsCursorRef":
        case "IsXmlDocument":
        case "XmlSchemaCollectionRef":
          // These three parts are supported only when IsSQLServer2005OrHigher accepts
          // ServerInfo.Version; IsReadOnly below needs the 2008 check instead.
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        case "IsReadOnly":
          return SqlServerVersions.IsSQLServer2008OrHigher(ServerInfo.Version);
        default:
          return base.OverrideIsPartSupported(partName);
      }
    }

    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        case "DefaultValue":
          // DefaultValue is supported but never available, and OverrideGetPart returns null for
          // it.
          return false;
        case "IsOutput":
          return fIsOutput.HasValue;
        case "MaxLength":
          return fMaxLength.HasValue;
        case "Precision":
          return fPrecision.HasValue;
        case "Scale":
          return fScale.HasValue;
        case "TypeRef":
          // Also false right after SystemTypeID or UserTypeID is set, since those setters clear
          // fType.
          return fType != null;
        case "IsCursorRef":
          return fIsCursorRef.HasValue;
        case "IsXmlDocument":
          return fIsXmlDocument.HasValue;
        case "XmlSchemaCollectionRef":
          return fXmlSchemaCollection != null;
        case "IsReadOnly":
          return fIsReadOnly.HasValue;
        default:
          return base.OverrideIsPartAvailable(partName);
      }
    }

    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "DefaultValue":
          return null;
        case "IsOutput":
          // Value throws InvalidOperationException on an unset nullable, so these parts should be
          // fetched only once OverrideIsPartAvailable reports them.
          return fIsOutput.Value;
        case "MaxLength":
          return fMaxLength.Value;
        case "Precision":
          return fPrecision.Value;
        case "Scale":
          return fScale.Value;
        case "TypeRef":
          return fType;
        case "IsCursorRef":
          return fIsCursorRef.Value;
        case "IsXmlDocument":
          return fIsXmlDocument.Value;
        case "XmlSchemaCollectionRef":
          return fXmlSchemaCollection;
        case "IsReadOnly":
          return fIsReadOnly.Value;
        default:
          return base.OverrideGetPart(partName);
      }
    }

    /// <summary>
    /// MaxLength is a long, while Precision and Scale are int.
    /// </summary>
    private long? fMaxLength;
    private int? fPrecision;
    private int? fScale;
    private bool? fIsOutput;
    private bool? fIsCursorRef;
    private bool? fIsXmlDocument;
    private bool? fIsReadOnly;
    /// <summary>
    /// Backs TypeRef and is also cleared by the SystemTypeID and UserTypeID setters.
    /// </summary>
    private SqlTypeBase fType;
    private SqlXmlSchemaCollection fXmlSchemaCollection;

    public long MaxLength
    {
      get { return GetPartValue(ref fMaxLength, "MaxLength"); }
      internal set { fMaxLength = value; }
    }

    public int Precision
    {
      get { return GetPartValue(ref fPrecision, "Precision"); }
      internal set { fPrecision = value; }
    }
    
    public int Scale
    {
      get { return GetPartValue(ref fScale, "Scale"); }
      internal set { fScale = value; }
    }
    
    public bool IsOutput
    {
      get { return GetPartValue(ref fIsOutput, "IsOutput"); }
      internal set { fIsOutput = value; }
    }

    public bool IsCursorRef
    {
      get { return GetPartValue(ref fIsCursorRef, "IsCursorRef"); }
      internal set { fIsCursorRef = value; }
    }

    public bool IsXmlDocument
    {
      get { return GetPartValue(ref fIsXmlDocument, "IsXmlDocument"); }
      internal set { fIsXmlDocument = value; }
    }

    public bool IsReadOnly
    {
      get { return GetPartValue(ref fIsReadOnly, "IsReadOnly"); }
      internal set { fIsReadOnly = value; }
    }

    public SqlTypeBase TypeRef
    {
      // Reads fType, which the identifier setters reset to null.
      get { return GetPartValue(fType, "TypeRef"); }
      internal set { fType = value; }
    }

    public SqlXmlSchemaCollection XmlSchemaCollectionRef
    {
      get { return GetPartValue(fXmlSchemaCollection, "XmlSchemaCollectionRef"); }
      internal set { fXmlSchemaCollection = value; }
    }

    #endregion
  }
}
