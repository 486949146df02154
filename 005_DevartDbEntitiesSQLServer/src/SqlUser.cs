/*
 * Models a SQL Server database user as a part-based entity. Each optional attribute sits in a
 * backing field that stays null until an internal setter fills it, and each public getter passes
 * that field and its part name to the base class's GetPartValue. The three overrides at the end
 * answer, by part name, whether the part applies to the connected server version, whether its
 * field has been filled, and what raw value it holds. Names they do not handle go to the base
 * implementation. LoginName and IsFixed skip this machinery and read their fields directly.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  public sealed class SqlUser : SqlGenericEntity, IPrincipal
  {
    #region Generated

    #region Fields
    /// <summary>
    /// Nullable so that an unset user type can be told apart from every enum value;
    /// OverrideIsPartAvailable relies on that null check.
    /// </summary>
    private SqlUserType? fUserType;
    private string fDefaultSchema;
    private string fLoginName;
    private string fCertificate;
    private string fAsymmetricKey;
    private byte[] fSID;
    private SqlSchema fDefaultSchemaRef;
    private SqlLogin fLoginRef;
    private IDbEntityCollection fTables;
    private IDbEntityCollection fViews;
    private bool fIsFixed;
    #endregion
    #region Properties
    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "User"; }
    }
    public SqlUserType UserType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlUserType>(ref fUserType, "UserType"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fUserType = value; }
    }
    /// <summary>
    /// Kept false to agree with OverrideIsPartSupported, which also rejects the Owner part.
    /// </summary>
    public override bool IsOwnerSupported
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return false; }
    }
    public string DefaultSchema
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(fDefaultSchema, "DefaultSchema"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fDefaultSchema = value; }
    }
    public SqlLogin LoginRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlLogin>(fLoginRef, "LoginRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fLoginRef = value; }
    }
    public SqlSchema DefaultSchemaRef
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<SqlSchema>(fDefaultSchemaRef, "DefaultSchemaRef"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fDefaultSchemaRef = value; }
    }
    public string Certificate
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(fCertificate, "Certificate"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { fCertificate = value; }
    }
    public string AsymmetricKey
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(fAsymmetricKey, "AsymmetricKey"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { fAsymmetricKey = value; }
    }
    public byte[] SID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<byte[]>(fSID, "SID"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fSID = value; }
    }
    public IDbEntityCollection Tables
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(fTables, "Tables"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fTables = value; }
    }
    public IDbEntityCollection Views
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(fViews, "Views"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fViews = value; }
    }
    /// <summary>
    /// Has no case in the part overrides, so its getter returns the field directly without going
    /// through GetPartValue.
    /// </summary>
    internal string LoginName
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return fLoginName; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { fLoginName = value; }
    }
    public bool IsFixed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return fIsFixed; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { fIsFixed = value; }
    }
    #endregion
    #region Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      // Only the names listed here are decided locally. A new part needs a case here and in the
      // availability and value switches below, or it falls through to the base class.
      switch (partName)
      {
        // Tables and Views are reported as supported only when SqlServerVersions.IsSQLServer2000
        // accepts ServerInfo.Version.
        case "Tables" :
        case "Views" :
          return SqlServerVersions.IsSQLServer2000(ServerInfo.Version);
        // These four parts need a server version that IsSQLServer2005OrHigher accepts.
        case "DefaultSchema" :
        case "DefaultSchemaRef" :
        case "Certificate" :
        case "AsymmetricKey" :
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        case "UserType" :
        case "LoginRef" :
        case "SID" :
          return true;
        // Rejected outright, to match IsOwnerSupported returning false.
        case "Owner" :
          return false;
        default :
          return base.OverrideIsPartSupported(partName);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      // A part counts as available exactly when its backing field is non-null, so a field
      // explicitly set to null reads the same as one never loaded.
      switch (partName)
      {
        case "UserType" :
          return fUserType != null;
        case "DefaultSchema" :
          return fDefaultSchema != null;
        case "Certificate" :
          return fCertificate != null;
        case "AsymmetricKey" :
          return fAsymmetricKey != null;
        case "Tables" :
          return fTables != null;
        case "Views" :
          return fViews != null;
        case "LoginRef" :
          return fLoginRef != null;
        case "DefaultSchemaRef" :
          return fDefaultSchemaRef != null;
        case "SID" :
          return fSID != null;
        default :
          return base.OverrideIsPartAvailable(partName);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        // Value throws InvalidOperationException when fUserType is null, so this case must only be
        // reached after OverrideIsPartAvailable has returned true for UserType.
        case "UserType" :
          return fUserType.Value;
        case "DefaultSchema" :
          return fDefaultSchema;
        case "Certificate" :
          return fCertificate;
        case "AsymmetricKey" :
          return fAsymmetricKey;
        case "Tables" :
          return fTables;
        case "Views" :
          return fViews;
        case "LoginRef" :
          return fLoginRef;
        case "DefaultSchemaRef" :
          return fDefaultSchemaRef;
        case "SID" :
          return fSID;
        default :
          return base.OverrideGetPart(partName);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsSystemCreated(string userName)
    {
      // The == operator on strings is ordinal and case-sensitive: "dbo" returns true, while "DBO"
      // and null return false.
      return (userName == "dbo") || (userName == "guest") || (userName == "sys") ||
        (userName == "INFORMATION_SCHEMA");
    }
    #endregion
    #endregion
  }
}
