/*
 * Models a database schema and exposes its tables, views, synonyms, types and sequences as parts.
 * Tables, views and sequences can be set up as windows over collections that belong to the whole
 * database. Each CreateWindowFor method pairs a delegate that fetches the parent database's full
 * collection with a predicate that keeps only entities whose SchemaID equals this schema's ID.
 * Synonyms and types have no window method here and are filled only through their internal
 * setters. Two static helpers sort schema names into built-in role or system schemas and user
 * schemas.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  #region Predefined Entities

  public sealed class SqlSchema : SqlGenericEntity
  {
    #region Constructor

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SqlSchema()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sequences are reported as supported only when the server-version check passes. The other
    /// four collections are supported without any version test.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartSupported(string partName)
    {
      switch (partName)
      {
        case "Tables":
        case "Views":
        case "Synonyms":
        case "Types":
          return true;
        case "Sequences":
          return SqlServerVersions.IsSQLServer2011OrHigher(ServerInfo.Version);
      }

      return base.OverrideIsPartSupported(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
      // Availability is decided by IsEntityCollectionAvailable from the stored field, so a part
      // becomes available only after a setter or a CreateWindowFor method has filled it.
      switch (partName)
      {
        case "Tables":
          return IsEntityCollectionAvailable(_Tables);
        case "Views":
          return IsEntityCollectionAvailable(_Views);
        case "Synonyms":
          return IsEntityCollectionAvailable(_Synonyms);
        case "Types":
          return IsEntityCollectionAvailable(_Types);
        case "Sequences":
          return IsEntityCollectionAvailable(_Sequences);
      }
      
      return base.OverrideIsPartAvailable(partName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override object OverrideGetPart(string partName)
    {
      switch (partName)
      {
        case "Tables":
          return _Tables;
        case "Views":
          return _Views;
        case "Synonyms":
          return _Synonyms;
        case "Types":
          return _Types;
        case "Sequences":
          return  _Sequences;
      }

      return base.OverrideGetPart(partName);
    }

    #endregion

    #region Properties

    public override string EntityType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return "Schema"; }
    }

    /// <summary>
    /// Schema entities declare the SQLServer2005Min value as their lowest server version; how older
    /// servers are handled is up to the base class.
    /// </summary>
    protected override Version MinimumServerVersion
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return SqlServerVersions.SQLServer2005Min; }
    }

    /// <summary>
    /// Reads go through GetPartValue with the current field, so whatever the setter or a
    /// CreateWindowFor method last stored is what callers see.
    /// </summary>
    public IDbEntityCollection Tables
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Tables, "Tables"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Tables = value; }
    }

    public IDbEntityCollection Views
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Views, "Views"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Views = value; }
    }

    public IDbEntityCollection Synonyms
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Synonyms, "Synonyms"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Synonyms = value; }
    }

    public IDbEntityCollection Types
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Types, "Types"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Types = value; }
    }

    public IDbEntityCollection Sequences
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(_Sequences, "Sequences"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { _Sequences = value; }
    }

    /// <summary>
    /// Starts at -1 and is only stored and returned; nothing in this class reads it.
    /// </summary>
    internal long PrincipalID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _PrincipalID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { _PrincipalID = value; }
    }

    #endregion

    #region Windows

    /// <summary>
    /// The window gets a delegate instead of the collection, so the database's Tables is fetched
    /// through Parent by the window itself. This means Parent must be a SqlDatabase by then, or the
    /// cast in GetDatabaseTables fails.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void CreateWindowForTables()
    {
      DbEntityCollectionWindow window = new DbEntityCollectionWindow(
        new FindBaseCollectionDelegate(GetDatabaseTables),
        new DbEntityPredicate(IsSchemaTable));

      _Tables = window;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IDbEntityCollection GetDatabaseTables()
    {
      return ((SqlDatabase)Parent).Tables;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsSchemaTable(IDbEntity entity)
    {
      // Keeps a table when its SchemaID equals this schema's ID. The cast requires every entity in
      // the base collection to be a SqlTable.
      return ((SqlTable)entity).SchemaID == ID;
    }

    /// <summary>
    /// Same arrangement as the tables window, over the database's Views collection.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void CreateWindowForViews()
    {
      DbEntityCollectionWindow window = new DbEntityCollectionWindow(
        new FindBaseCollectionDelegate(GetDatabaseViews),
        new DbEntityPredicate(IsSchemaView));

      _Views = window;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IDbEntityCollection GetDatabaseViews()
    {
      return ((SqlDatabase)Parent).Views;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsSchemaView(IDbEntity entity)
    {
      // The cast requires every entity in the database's Views collection to be a SqlView.
      return ((SqlView)entity).SchemaID == ID;
    }

    /// <summary>
    /// Same arrangement as the tables window, over the database's Sequences collection, which
    /// exists only on servers that pass the sequence version check.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void CreateWindowForSequences()
    {
      DbEntityCollectionWindow window = new DbEntityCollectionWindow(
        new FindBaseCollectionDelegate(GetDatabaseSequences),
        new DbEntityPredicate(IsSchemaSequence));

      _Sequences = window;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IDbEntityCollection GetDatabaseSequences()
    {
      return ((SqlDatabase)Parent).Sequences;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsSchemaSequence(IDbEntity entity)
    {
      // The cast requires every entity in the database's Sequences collection to be a SqlSequence.
      return ((SqlSequence)entity).SchemaID == ID;
    }

    #endregion

    /// <summary>
    /// Returns false for the fixed database-role schemas, public, sys and INFORMATION_SCHEMA, and
    /// true for anything else. String comparison is ordinal and case-sensitive, so "SYS" counts as
    /// a user schema, and null also returns true.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsUserPurpose(string schemaName)
    {
      return
        schemaName != "db_accessadmin" &&
        schemaName != "db_backupoperator" &&
        schemaName != "db_datareader" &&
        schemaName != "db_datawriter" &&
        schemaName != "db_ddladmin" &&
        schemaName != "db_denydatareader" &&
        schemaName != "db_denydatawriter" &&
        schemaName != "db_owner" &&
        schemaName != "db_securityadmin" &&
        schemaName != "public" &&
        schemaName != "sys" &&
        schemaName != "INFORMATION_SCHEMA";
    }

    /// <summary>
    /// Examples: "sys" is system-created because IsUserPurpose rejects it; "dbo" passes
    /// IsUserPurpose but is still system-created here; "sales" returns false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsSystemCreated(string schemaName)
    {
      return !IsUserPurpose(schemaName) || schemaName == "dbo" || schemaName == "guest";
    }

    #region Servicing Members

    private IDbEntityCollection _Tables;
    private IDbEntityCollection _Views;
    private IDbEntityCollection _Synonyms;
    private IDbEntityCollection _Types;
    private IDbEntityCollection _Sequences;
    /// <summary>
    /// -1 until a principal ID has been assigned.
    /// </summary>
    private long _PrincipalID = -1;

    #endregion

  }

  #endregion
}
