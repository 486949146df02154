/*
 * Models three kinds of SQL Server metadata entity: an extended property, a foreign key and a
 * relational index. Each class answers the shared part protocol by name: whether a part is
 * supported, whether it is available (its field has been filled), and what its value is; any name
 * it does not handle goes to the base class. Scalar parts live in nullable fields or reference
 * fields, where null means not loaded, and the public getters route them through GetPartValue.
 * References to other entities are kept as an integer ID, with -1 meaning unset, plus a cached
 * object that is resolved lazily by walking the Parent chain and looking the ID up in a
 * collection. Writing an ID clears the cached object. Writing an object copies its ID.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Entity carrying a single SqlVariant part named "Value"; it reports no ID support, so it cannot
  /// be located by ID like the other entities here.
  /// </summary>
  public sealed class SqlExtendedProperty : SqlServerEntity
  {
    #region Overrides

    /// <summary>
    /// Type tag used in messages and lookups; for example, the EntityMustHaveID error text is
    /// formatted from a value's EntityType.
    /// </summary>
    public override string EntityType { get { return "ExtendedProperty"; } }

    /// <summary>
    /// False here, unlike the foreign key and index below, whose IDs are read and stored as
    /// references.
    /// </summary>
    protected internal override bool IsIDSupported { [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }
    
    #region SqlServerEntity Overrides
    
        /// <summary>
    /// Gets a value indicating whether a specified part is supported by this entity.
    /// </summary>
    /// <param name="partName">The name of the part to check.</param>
    /// <returns>true if the part is supported; false otherwise.</returns>
    protected internal override bool OverrideIsPartSupported(string partName)
    {
            
      // Only "Value" is claimed; every other name, including ones no class knows, is decided by
      // the base class.
      switch (partName)
      {                
        case "Value": return true;
        default: return base.OverrideIsPartSupported(partName);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a specified part is available for this entity.
    /// </summary>
    /// <param name="partName">The name of the part to check.</param>
    /// <returns>true if the part is available; false otherwise.</returns>
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
            
      switch (partName)
      {
        // Availability means the field has been filled; a null testValue reads as not loaded
        // rather than as a stored null.
        case "Value": return testValue != null;
        default: return base.OverrideIsPartAvailable(partName);
      }
    }

    /// <summary>
    /// Gets value of a specified part.
    /// </summary>
    /// <param name="partName">The name of the part.</param>
    /// <returns>The value of the part or an instance of the IDbEntityCollection interface that represents a collection of dependent or external entities.</returns>
    protected internal override object OverrideGetPart(string partName)
    {
            
      switch (partName)
      {
        // Returns the raw field; callers are expected to check availability first, because this
        // path does not run the GetPartValue check.
        case "Value": return testValue;
        default: return base.OverrideGetPart(partName);
      }
    }

    #endregion


    #endregion
    

    #region Fields

        //Fields    
    private SqlVariant testValue;

    #endregion


    #region Properties

          //Properties
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ExtendedProperty[@name="Value"]'/>
    public SqlVariant Value { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue<SqlVariant>(testValue, "Value"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testValue = value; } }

    #endregion

  }

  /// <summary>
  /// Foreign key constraint: it keeps flags, the two referential actions and its column collection,
  /// and lazily resolves the referenced table and the referenced index from stored IDs.
  /// </summary>
  public sealed class SqlForeignKey : SqlGenericEntity
  {
    #region Overrides

    public override string EntityType { get { return "ForeignKey"; } }

    #region IDbTableConstraintEntity Overrides

    /// <summary>
    /// Gets value indicating whether operations require an owner.
    /// </summary>
    public override bool IsOwnerSupported { get { return false; } }
    
    #region SqlGenericEntity Overrides
    
        /// <summary>
    /// Gets a value indicating whether a specified part is supported by this entity.
    /// </summary>
    /// <param name="partName">The name of the part to check.</param>
    /// <returns>true if the part is supported; false otherwise.</returns>
    protected internal override bool OverrideIsPartSupported(string partName)
    {
            
      // Adds seven part names on top of the base list; TableRef and IndexRef are not parts here
      // and are reached only through their properties.
      switch (partName)
      {                
        case "IsEnabled": return true;
        case "DeleteAction": return true;
        case "UpdateAction": return true;
        case "IsSystemNamed": return true;
        case "IsNotForReplication": return true;
        case "IsNotTrusted": return true;
        case "Columns": return true;
        default: return base.OverrideIsPartSupported(partName);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a specified part is available for this entity.
    /// </summary>
    /// <param name="partName">The name of the part to check.</param>
    /// <returns>true if the part is available; false otherwise.</returns>
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
            
      switch (partName)
      {
        // Each nullable flag is available only once it has been assigned; an assigned false still
        // counts as available.
        case "IsEnabled": return testIsEnabled.HasValue;
        case "DeleteAction": return testDeleteAction.HasValue;
        case "UpdateAction": return testUpdateAction.HasValue;
        case "IsSystemNamed": return testIsSystemNamed.HasValue;
        case "IsNotForReplication": return testIsNotForReplication.HasValue;
        case "IsNotTrusted": return testIsNotTrusted.HasValue;
        case "Columns": return testColumns != null;
        default: return base.OverrideIsPartAvailable(partName);
      }
    }

    /// <summary>
    /// Gets value of a specified part.
    /// </summary>
    /// <param name="partName">The name of the part.</param>
    /// <returns>The value of the part or an instance of the IDbEntityCollection interface that represents a collection of dependent or external entities.</returns>
    protected internal override object OverrideGetPart(string partName)
    {
            
      // Calling .Value on an unassigned Nullable throws InvalidOperationException, so this switch
      // relies on OverrideIsPartAvailable having returned true for the same name.
      switch (partName)
      {
        case "IsEnabled": return testIsEnabled.Value;
        case "DeleteAction": return testDeleteAction.Value;
        case "UpdateAction": return testUpdateAction.Value;
        case "IsSystemNamed": return testIsSystemNamed.Value;
        case "IsNotForReplication": return testIsNotForReplication.Value;
        case "IsNotTrusted": return testIsNotTrusted.Value;
        case "Columns": return testColumns;
        default: return base.OverrideGetPart(partName);
      }
    }

    #endregion
    #endregion

    #endregion
    

    #region Fields

        //Fields    
    private bool? testIsEnabled;
    /// <summary>
    /// A null in any of these nullable fields means the part was never loaded; the internal setters
    /// are the only writers shown.
    /// </summary>
    private bool? testIsSystemNamed;
    private bool? testIsNotForReplication;
    private bool? testIsNotTrusted;
    private SqlReferentialAction? testDeleteAction;
    private SqlReferentialAction? testUpdateAction;
    /// <summary>
    /// -1 means no referenced table ID is known; the TableRef getter treats any negative value as
    /// not available.
    /// </summary>
    private int testReferencedObjectID = -1;
    /// <summary>
    /// Cache for the resolved table; it is cleared whenever ReferencedObjectId is written.
    /// </summary>
    private SqlTable testTableRef;
    /// <summary>
    /// -1 means no referenced index ID is known; IndexRef throws PartNotAvailableException while
    /// this is negative.
    /// </summary>
    private int testReferencedIndexID = -1;
    private SqlRelationalIndex testIndexRef;
    /// <summary>
    /// Column collection; it is returned as-is by both OverrideGetPart and the Columns property.
    /// </summary>
    private IDbEntityCollection testColumns;

    #endregion


    #region Properties

          //Properties
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="IsEnabled"]'/>
    public bool IsEnabled { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsEnabled, "IsEnabled"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsEnabled = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="IsSystemNamed"]'/>
    public bool IsSystemNamed { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsSystemNamed, "IsSystemNamed"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsSystemNamed = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="IsNotForReplication"]'/>
    public bool IsNotForReplication { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsNotForReplication, "IsNotForReplication"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsNotForReplication = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="IsNotTrusted"]'/>
    public bool IsNotTrusted { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsNotTrusted, "IsNotTrusted"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsNotTrusted = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="DeleteAction"]'/>
    public SqlReferentialAction DeleteAction { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testDeleteAction, "DeleteAction"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testDeleteAction = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="UpdateAction"]'/>
    public SqlReferentialAction UpdateAction { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testUpdateAction, "UpdateAction"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testUpdateAction = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="Columns"]'/>
    public IDbEntityCollection Columns { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(testColumns, "Columns"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testColumns = value; } }
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="TableRef"]'/>
    public SqlTable TableRef
    {
      // Resolution order: cached object, then the owning entity itself (a self-referencing key),
      // then the grandparent's Tables collection. For example, with ReferencedObjectId 42 and a
      // parent table with ID 17, the lookup runs GetEntityByID(42) on the grandparent's Tables.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // A cached reference wins even if ReferencedObjectId was changed afterwards; the ID setter
        // nulls this cache to force re-resolution.
        if (testTableRef != null)
          return testTableRef;
        // Negative means the ID was never loaded, which is distinct from an ID that cannot be
        // found (DbEntityNotFoundException below).
        if (testReferencedObjectID < 0)
          throw new PartNotAvailableException("TableRef", this);

        // The parent is assumed to be a table-like entity owning this key; its ID is compared
        // first so a key that references its own table resolves without a collection search.
        IDbEntity todo = this.Parent;
        // This self-reference path returns without storing into testTableRef, so each read repeats
        // the comparison.
        if (todo.ID == testReferencedObjectID)
          return (SqlTable)todo;

        // The grandparent is expected to hold a "Tables" part; if it is not available, lookup
        // falls straight through to the not-found exception.
        IDbEntity o = todo.Parent;
        if (o.IsPartAvailable("Tables"))
        {
          IDbEntityCollection collTables = (IDbEntityCollection)o.GetPart("Tables");
          IDbEntity tableCandidate = collTables.GetEntityByID(testReferencedObjectID);
          if (tableCandidate != null)
          {
            // Only a table found through the collection is cached; the cast throws
            // InvalidCastException if an entity with that ID is not a SqlTable.
            testTableRef = (SqlTable)tableCandidate;
            return testTableRef;
          }
        }

        // Reached when the ID is non-negative but neither the parent nor the Tables collection has
        // an entity with that ID.
        throw new DbEntityNotFoundException(testReferencedObjectID, String.Format(SqlEntitiesSR.EntityNotFoundByID, "Table", testReferencedObjectID));
      }
      // Assigning a table copies its ID so that a later cache reset can resolve the same table
      // again.
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        if (value != null)
        {
          // A table without an available ID cannot be stored, because resolution is driven by the
          // ID alone.
          if (!value.IsPartAvailable("ID"))
            throw new System.InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          testReferencedObjectID = (int)value.ID;
        }
        // Assigning null clears only the cache and leaves testReferencedObjectID alone, so the
        // next get re-resolves from the old ID instead of throwing.
        testTableRef = value;
      }
    }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/ForeignKey[@name="IndexRef"]'/>
    public SqlRelationalIndex IndexRef
    {
      // The index is looked up inside the referenced table's Indexes, so resolving IndexRef first
      // resolves TableRef, and TableRef's exceptions propagate from here.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (testIndexRef != null)
          return testIndexRef;
        // Checked before TableRef is touched, so an unset index ID reports IndexRef as unavailable
        // even when the table is also unresolved.
        if (testReferencedIndexID < 0)
          throw new PartNotAvailableException("IndexRef", this);

        SqlTable t = this.TableRef;
        // GetPart is called without an availability check on "Indexes"; the result is cast
        // directly to the collection interface.
        IDbEntityCollection collIndexes = (IDbEntityCollection)t.GetPart("Indexes");
        IDbEntity indexCandidate = collIndexes.GetEntityByID(testReferencedIndexID);
        if (indexCandidate == null)
          throw new DbEntityNotFoundException(testReferencedIndexID, String.Format(SqlEntitiesSR.EntityNotFoundByID, "Index", testReferencedIndexID));
        // Cached only after a successful lookup; a missing index throws on every read and nothing
        // is cached.
        testIndexRef = (SqlRelationalIndex)indexCandidate;
        return testIndexRef;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        if (value != null)
        {
          // Same rule as TableRef: a value without an ID is rejected before any field changes.
          if (!value.IsPartAvailable("ID"))
            throw new System.InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          testReferencedIndexID = (int)value.ID;
        }
        // Null clears the cache but keeps testReferencedIndexID, so the getter falls back to
        // lookup by ID.
        testIndexRef = value;
      }
    }


    /// <summary>ID of referenced table. For internal use.</summary>
    internal int ReferencedObjectId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return testReferencedObjectID; }
      // Writing the ID drops the cached table so the next TableRef read resolves against the new
      // ID.
      [MethodImpl(MethodImplOptions.NoInlining)]
      set 
      { 
        testReferencedObjectID = value;
        testTableRef = null;
      }
    }

    /// <summary>ID of referenced index. For internal use.</summary>
    internal int ReferencedIndexId
    {
      // Raw access with no validation; -1 comes back while the ID is unset.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return testReferencedIndexID; }
      // Setting the ID invalidates the cached index; the cached table is untouched.
      [MethodImpl(MethodImplOptions.NoInlining)]
      set 
      {
        testReferencedIndexID = value;
        testIndexRef = null;
      }
    }

    #endregion

  }

  /// <summary>
  /// Relational index: it keeps storage and uniqueness flags, an optional filter, and lazily
  /// resolved references to its unique key, its data space and its partitions.
  /// </summary>
  public sealed class SqlRelationalIndex : SqlIndexBase
  {
    #region Overrides

    /// <summary>
    /// Reported as "Index", which matches the element name in the XML doc include paths.
    /// </summary>
    public override string EntityType { get { return "Index"; } }
    
    #region SqlIndexBase Overrides
    
        /// <summary>
    /// Gets a value indicating whether a specified part is supported by this entity.
    /// </summary>
    /// <param name="partName">The name of the part to check.</param>
    /// <returns>true if the part is supported; false otherwise.</returns>
    protected internal override bool OverrideIsPartSupported(string partName)
    {
            
      switch (partName)
      {                
        case "IsClustered": return true;
        case "IsUnique": return true;
        case "IsPrimaryKey": return true;
        case "IsUniqueKey": return true;
        case "HasFilter": return true;
        case "Filter": return true;
        case "FillFactor": return true;
        case "IsPadded": return true;
        case "IgnoreDupKey": return true;
        case "StatisticsNoRecompute": return true;
        // Row-lock and page-lock options and partitions are supported only when ServerInfo.Version
        // passes IsSQLServer2005OrHigher; older servers report them unsupported even if the fields
        // are set.
        case "AllowRowLocks": return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        case "AllowPageLocks": return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        // The Partitions getter repeats this version gate itself and throws
        // PartNotSupportedException.
        case "Partitions": return SqlServerVersions.IsSQLServer2005OrHigher(ServerInfo.Version);
        default: return base.OverrideIsPartSupported(partName);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a specified part is available for this entity.
    /// </summary>
    /// <param name="partName">The name of the part to check.</param>
    /// <returns>true if the part is available; false otherwise.</returns>
    protected internal override bool OverrideIsPartAvailable(string partName)
    {
            
      switch (partName)
      {
        case "IsClustered": return testIsClustered.HasValue;
        case "IsUnique": return testIsUnique.HasValue;
        case "IsPrimaryKey": return testIsPrimaryKey.HasValue;
        case "IsUniqueKey": return testIsUniqueKey.HasValue;
        case "HasFilter": return testHasFilter.HasValue;
        // Filter is a reference type, so null is the not-loaded marker; HasFilter is tracked
        // separately as its own nullable flag.
        case "Filter": return testFilter != null;
        case "FillFactor": return testFillFactor.HasValue;
        case "IsPadded": return testIsPadded.HasValue;
        case "IgnoreDupKey": return testIgnoreDupKey.HasValue;
        case "StatisticsNoRecompute": return testStatisticsNoRecompute.HasValue;
        case "AllowRowLocks": return testAllowRowLocks.HasValue;
        case "AllowPageLocks": return testAllowPageLocks.HasValue;
        // Partition availability is delegated to IsEntityCollectionAvailable instead of a null
        // check, so a window created by CreateWindowForPartitionsOnDatabase is judged by the base
        // class.
        case "Partitions": return IsEntityCollectionAvailable(testPartitions);
        default: return base.OverrideIsPartAvailable(partName);
      }
    }

    /// <summary>
    /// Gets value of a specified part.
    /// </summary>
    /// <param name="partName">The name of the part.</param>
    /// <returns>The value of the part or an instance of the IDbEntityCollection interface that represents a collection of dependent or external entities.</returns>
    protected internal override object OverrideGetPart(string partName)
    {
            
      switch (partName)
      {
        // Each .Value throws InvalidOperationException when the field is unset, so callers must
        // test availability first.
        case "IsClustered": return testIsClustered.Value;
        case "IsUnique": return testIsUnique.Value;
        case "IsPrimaryKey": return testIsPrimaryKey.Value;
        case "IsUniqueKey": return testIsUniqueKey.Value;
        case "HasFilter": return testHasFilter.Value;
        case "Filter": return testFilter;
        case "FillFactor": return testFillFactor.Value;
        case "IsPadded": return testIsPadded.Value;
        case "IgnoreDupKey": return testIgnoreDupKey.Value;
        case "StatisticsNoRecompute": return testStatisticsNoRecompute.Value;
        case "AllowRowLocks": return testAllowRowLocks.Value;
        case "AllowPageLocks": return testAllowPageLocks.Value;
        // Returns the collection field itself, which may be the window installed by
        // CreateWindowForPartitionsOnDatabase.
        case "Partitions": return testPartitions;
        default: return base.OverrideGetPart(partName);
      }
    }

    #endregion


    #endregion
    

    #region Fields

        //Fields    
    private bool? testIsClustered;
    private bool? testIsUnique;
    private bool? testIsPrimaryKey;
    private bool? testIsUniqueKey;
    private bool? testHasFilter;
    private string testFilter;
    private bool? testIsPadded;
    /// <summary>
    /// Nullable int; unlike the flags, its range is not checked by the setter.
    /// </summary>
    private int? testFillFactor;
    private bool? testIgnoreDupKey;
    private bool? testStatisticsNoRecompute;
    private bool? testAllowRowLocks;
    private bool? testAllowPageLocks;
    /// <summary>
    /// -1 means no unique-key ID is known; UniqueKeyID writes clear testKeyRef.
    /// </summary>
    private int testUniqueKeyID = -1;
    /// <summary>
    /// Cached key object; the IsPrimaryKey and IsUniqueKey setters also clear it.
    /// </summary>
    private SqlUniqueKey testKeyRef;
    /// <summary>
    /// -1 means no data space ID; the DataSpaceRef getter throws PartNotAvailableException while it
    /// is negative.
    /// </summary>
    private int testDataSpaceID = -1;
    private SqlDataSpace testDataSpaceRef;
    /// <summary>
    /// Stays null until it is assigned through the setter or CreateWindowForPartitionsOnDatabase;
    /// while null the Partitions getter throws.
    /// </summary>
    private IDbEntityCollection testPartitions;

    #endregion


    #region Properties

          //Properties
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="IsClustered"]'/>
    public bool IsClustered { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsClustered, "IsClustered"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsClustered = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="IsUnique"]'/>
    public bool IsUnique { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsUnique, "IsUnique"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsUnique = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="HasFilter"]'/>
    public bool HasFilter { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testHasFilter, "HasFilter"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testHasFilter = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="Filter"]'/>
    public string Filter { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(testFilter, "Filter"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testFilter = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="IsPrimaryKey"]'/>
    public bool IsPrimaryKey { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsPrimaryKey, "IsPrimaryKey"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsPrimaryKey = value; testKeyRef = null; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="IsUniqueKey"]'/>
    public bool IsUniqueKey { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsUniqueKey, "IsUniqueKey"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsUniqueKey = value; testKeyRef = null; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="FillFactor"]'/>
    public int FillFactor { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testFillFactor, "FillFactor"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testFillFactor = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="IsPadded"]'/>
    public bool IsPadded { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIsPadded, "IsPadded"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIsPadded = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="IgnoreDupKey"]'/>
    public bool IgnoreDupKey { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testIgnoreDupKey, "IgnoreDupKey"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testIgnoreDupKey = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="StatisticsNoRecompute"]'/>
    public bool StatisticsNoRecompute { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testStatisticsNoRecompute, "StatisticsNoRecompute"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testStatisticsNoRecompute = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="AllowRowLocks"]'/>
    public bool AllowRowLocks { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testAllowRowLocks, "AllowRowLocks"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testAllowRowLocks = value; } }
    
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="AllowPageLocks"]'/>
    public bool AllowPageLocks { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return GetPartValue(ref testAllowPageLocks, "AllowPageLocks"); } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal set { testAllowPageLocks = value; } }
    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="KeyRef"]'/>
    public SqlUniqueKey KeyRef
    {
      // Returns null for an index that is neither a primary key nor a unique key, instead of
      // throwing.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (testKeyRef != null)
          return testKeyRef;

        // Reads both flags through their public getters, so an unloaded flag is handled by
        // GetPartValue before the ID check below is reached.
        if (!this.IsPrimaryKey && !this.IsUniqueKey)
          return null;

        if (testUniqueKeyID < 0)
          throw new PartNotAvailableException("KeyRef", this);

        throw new NotImplementedException("PK/UK search is not implemented.");
      }
      // Besides storing the ID, the setter derives the key flags from the type of the assigned
      // key.
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        if (value != null)
        {
          if (!value.IsPartAvailable("ID"))
            throw new System.InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          testUniqueKeyID = (int)value.ID;
          // Sets only the matching flag; the other flag keeps whatever value it already had.
          if (value is SqlPrimaryKey)
            testIsPrimaryKey = true;
          else
            testIsUniqueKey = true;
        }
        else
        {
          // Null resets both flags to unset, so IsPrimaryKey and IsUniqueKey then report as
          // unavailable.
          testIsPrimaryKey = null;
          testIsUniqueKey = null;
        }
        // Stored last, after the property setters' own clearing of testKeyRef is no longer
        // involved; the flags are written directly to the fields, not through those setters.
        testKeyRef = value;
      }
    }
 
    /// <summary>ID of referenced unique key. For internal use.</summary>
    internal int UniqueKeyID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return testUniqueKeyID; }
      // Changing the key ID drops the cached key; the primary and unique flags are left unchanged.
      [MethodImpl(MethodImplOptions.NoInlining)]
      set 
      { 
        testUniqueKeyID = value;
        testKeyRef = null;
      }
    }

    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="DataSpaceRef"]'/>
    public SqlDataSpace DataSpaceRef
    {
      // Search order: cached object, then the enclosing database's FileGroups, then its
      // PartitionSchemes, and the first match by ID wins. For example, ID 1 found among file
      // groups never reaches the partition schemes.
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (testDataSpaceRef != null)
          return testDataSpaceRef;
        // Checked before any parent walk, so an unset data space never touches the database.
        if (testDataSpaceID < 0)
          throw new PartNotAvailableException("DataSpaceRef", this);
        // Climbs the Parent chain to the entity of type "Database"; the result is then used
        // without a null check.
        SqlDatabase db = this.FindParent<SqlDatabase>("Database");
        if (db.IsPartAvailable("FileGroups"))
          testDataSpaceRef = (SqlDataSpace)db.FileGroups.GetEntityByID(testDataSpaceID);
        // Partition schemes are consulted only if the file-group lookup found nothing and the
        // database both supports and has loaded them.
        if (testDataSpaceRef == null && db.IsPartSupportedAndAvailable("PartitionSchemes"))
          testDataSpaceRef = (SqlDataSpace)db.PartitionSchemes.GetEntityByID(testDataSpaceID);
        // The message always names "FileGroup", even when the missing entity could have been a
        // partition scheme.
        if (testDataSpaceRef == null)
          throw new DbEntityNotFoundException(testDataSpaceID, String.Format(SqlEntitiesSR.EntityNotFoundByID, "FileGroup", testDataSpaceID));
        return testDataSpaceRef;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set
      {
        if (value != null)
        {
          if (!value.IsPartAvailable("ID"))
            throw new System.InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          // The ID is copied so that a later DataSpaceID write or cache reset keeps the link.
          testDataSpaceID = (int)value.ID;
        }
        // Null clears only the cache; testDataSpaceID is kept and used again by the getter.
        testDataSpaceRef = value;
      }
    }
    
    /// <summary>
    /// Raw data space ID with -1 as unset; writing it invalidates the cached data space.
    /// </summary>
    internal int DataSpaceID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return testDataSpaceID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set 
      {
        testDataSpaceID = value;
        testDataSpaceRef = null;
      }
    }

    /// <include file='SQLServerEntitiesLayers.xml' path='SQLServerEntitiesLayers/Entities/Index[@name="Partitions"]'/>
    public IDbEntityCollection Partitions 
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get 
      {
        // Compares against SQLServer2005Min directly; this matches the IsSQLServer2005OrHigher
        // gate used in OverrideIsPartSupported.
        if (ServerInfo.Version < SqlServerVersions.SQLServer2005Min)
          throw new PartNotSupportedException("Partitions", this);
        // Checked after the version check, so an older server reports unsupported rather than
        // unavailable.
        if (testPartitions == null)
          throw new PartNotAvailableException("Partitions", this);
        return testPartitions; 
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { testPartitions = value; }
    }

    #endregion

    #region Methods

        //Methods          
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void CreateWindowForPartitionsOnDatabase()
    {
      // Builds a view over the database-wide partition list rather than storing a separate copy.
      // The first delegate supplies the source and the second tests each entity.
      DbEntityCollectionWindow window = new DbEntityCollectionWindow(
        delegate
        {
          // The source is looked up through FindParent each time the delegate runs, not captured
          // once when the window is created.
          return this.FindParent<SqlDatabase>("Database").Partitions;
        },
        delegate(IDbEntity e)
        {
          SqlPartition part = (SqlPartition)e;
          // A partition belongs to this index when its IndexID equals this index's ID and its
          // ObjectID equals the owning table's ID; index IDs repeat across tables, so both values
          // must match.
          if (part.IndexID == this.ID && part.ObjectID == this.Parent.ID)
          {
            // Matching also sets the partition's back-references to this index and its owner, so
            // the test mutates every partition it accepts.
            part.IndexRef = this;
            // Casts the parent to IDbTableEntity, which assumes the index is owned by a table-like
            // entity.
            part.ObjectRef = (IDbTableEntity)this.Parent;
            return true;
          }
          return false;
        }
      );
      // Installing the window makes Partitions readable, since the getter throws only while
      // testPartitions is null.
      testPartitions = window;
    }   

    #endregion
  }
}
