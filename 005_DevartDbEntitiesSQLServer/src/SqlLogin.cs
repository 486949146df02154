/*
 * Models a server-level login as twelve independently loaded parts: type, password, password hash,
 * security identifier, credential, certificate, asymmetric key, default database, default
 * language, expiration and policy checks, and enabled state. Every public getter sends its field
 * and part name through the inherited GetPartValue. The three overrides answer by the same names:
 * whether the part exists on the connected server, whether its field has been filled, and its raw
 * value. Names not handled here fall through to SqlServerEntity, and only code in this assembly
 * can fill the fields.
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
  public sealed class SqlLogin : SqlServerEntity, IPrincipal
  {
    #region Part Variables
    /// <summary>
    /// Nullable so that an unset type is distinct from any LoginType member; HasValue is what
    /// availability reports.
    /// </summary>
    private LoginType? loginType;
    
    /// <summary>
    /// Password and PasswordHash are separate parts, each with its own availability, so either can
    /// be loaded without the other.
    /// </summary>
    private string password;
    
    /// <summary>
    /// OverrideGetPart returns these byte arrays as the stored reference, with no copy made in this
    /// class.
    /// </summary>
    private byte[] passwordHash;
    
    private byte[] sid;
    
    private string credential;
    
    private string certificate;
    
    private string asymmetricKey;
    
    private string defaultDatabase;
    
    private string defaultLanguage;
    
    /// <summary>
    /// The three flags are nullable so that false and not-loaded stay distinct.
    /// </summary>
    private bool? checkExpiration;
    
    private bool? checkPolicy;
    
    private bool? isEnabled;
    #endregion
    #region Overriden Members

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Login"; }
    }
    #endregion
    #region Public Parts
    /// <summary>
    /// Gets the type of Login.
    /// </summary>
    public LoginType Type
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<LoginType>(ref loginType, "LoginType"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { loginType = value; }
    }

    /// <summary>
    /// Gets password associated with the Login.
    /// </summary>
    public string Password
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(password, "Password"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { password = value; }
    }

    public byte[] PasswordHash
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<byte[]>(passwordHash, "PasswordHash"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { passwordHash = value; }
    }

    public byte[] SID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<byte[]>(sid, "SID"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { sid = value; }
    }

    public string Credential
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(credential, "Credential"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { credential = value; }
    }

    public string Certificate
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(certificate, "Certificate"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { certificate = value; }
    }

    public string AsymmetricKey
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(asymmetricKey, "AsymmetricKey"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { asymmetricKey = value; }
    }

    public string DefaultDatabase
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(defaultDatabase, "DefaultDatabase"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { defaultDatabase = value; }
    }

    public string DefaultLanguage
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<string>(defaultLanguage, "DefaultLanguage"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { defaultLanguage = value; }
    }

    public bool CheckExpiration
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref checkExpiration, "CheckExpiration"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { checkExpiration = value; }
    }

    public bool CheckPolicy
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref checkPolicy, "CheckPolicy"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { checkPolicy = value; }
    }

    public bool IsEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<bool>(ref isEnabled, "IsEnabled"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { isEnabled = value; }
    }
    #endregion
    #region Object Part Accessors
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        // These seven parts are reported supported without any version check.
        case "LoginType":
        case "Password":
        case "PasswordHash":
        case "SID":
        case "DefaultDatabase":
        case "DefaultLanguage":
        case "IsEnabled":
          return true;
        // These five parts are supported only when IsSQLServer2005OrHigher holds for
        // ServerInfo.Version; on an older server they are reported unsupported even though their
        // fields exist.
        case "Credential":
        case "Certificate":
        case "AsymmetricKey":
        case "CheckExpiration":
        case "CheckPolicy":
          return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
      }
      // Any other name goes to SqlServerEntity, including a known name spelled with different
      // casing, since a switch on string compares ordinally.
      return base.OverrideIsPartSupported(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      switch (partName)
      {
        // Strings and arrays count as available when not null, and nullable value types when
        // HasValue, so an empty string or empty array still counts as loaded.
        case "LoginType":
          return loginType.HasValue;
        case "Password":
          return password != null;
        case "PasswordHash":
          return passwordHash != null;
        case "SID":
          return sid != null;
        case "DefaultDatabase":
          return defaultDatabase != null;
        case "DefaultLanguage":
          return defaultLanguage != null;
        case "IsEnabled":
          return isEnabled.HasValue;
        case "Credential":
          return credential != null;
        case "Certificate":
          return certificate != null;
        case "AsymmetricKey":
          return asymmetricKey != null;
        case "CheckExpiration":
          return checkExpiration.HasValue;
        case "CheckPolicy":
          return checkPolicy.HasValue;
      }
      return base.OverrideIsPartAvailable(partName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        // The four value-type parts unwrap with Value, which throws InvalidOperationException if
        // the part was never set, so this must follow a positive availability check; the reference
        // parts simply return null in that case.
        case "LoginType":
          return loginType.Value;
        case "Password":
          return password;
        case "PasswordHash":
          return passwordHash;
        case "SID":
          return sid;
        case "DefaultDatabase":
          return defaultDatabase;
        case "DefaultLanguage":
          return defaultLanguage;
        case "IsEnabled":
          return isEnabled.Value;
        case "Credential":
          return credential;
        case "Certificate":
          return certificate;
        case "AsymmetricKey":
          return asymmetricKey;
        case "CheckExpiration":
          return checkExpiration.Value;
        case "CheckPolicy":
          return checkPolicy.Value;
      }
      return base.OverrideGetPart(partName);
    }
    #endregion

  }
}
