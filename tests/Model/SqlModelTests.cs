/*
 * Builds a small SQL Server model by hand: a server with an int type, a database, a dbo schema, an
 * Orders table with two columns, and a primary-key index with its key. The tests then check parts,
 * lazy references resolved by ID, version gates and collection lookups on it. SqlModel links
 * entities through Parent and ID-valued fields so that references can resolve, and makes each
 * collection read-only after filling it. The major version passed in becomes the ServerInfo of
 * every entity Fill touches.
 */
using System;
using Devart.DbEntities;
using Devart.DbEntities.SQLServer;
using Xunit;

namespace BackEnd.Tests.Model
{
  /// <summary>
  /// Builds the model as a loader would: server, type, database, schema, table, columns, index and key.
  /// </summary>
  internal sealed class SqlModel
  {
    public SqlServerInfo Info;
    public SqlServer Server = new SqlServer();
    public SqlDatabase Database = new SqlDatabase();
    public SqlSchema Schema = new SqlSchema();
    public SqlTable Table = new SqlTable();
    public SqlColumn Id = new SqlColumn(), Note = new SqlColumn();
    public SqlRelationalIndex Index = new SqlRelationalIndex();
    public SqlIndexColumn IndexId = new SqlIndexColumn(), IndexNote = new SqlIndexColumn();
    public SqlPrimaryKey Key = new SqlPrimaryKey();

    public SqlModel(int major, string collation = "Latin1_General_CI_AS")
    {
      Info = new SqlServerInfo(new Version(major, 0, 0, 0), SqlServerEditions.Developer);
      Server.ServerInfo = Info;
      Server.Name = "srv";
      // Type ID 56 is the value the columns below use as SystemTypeID and UserTypeID, so TypeRef
      // finds this int type.
      var type = Fill(new SqlPrimitiveType(), 56, "int", Server);
      type.SystemTypeID = 56;
      type.IsUserDefined = false;
      Server.Types = Collection(type);
      Fill(Database, 5, "Shop", Server).CollationName = collation;
      Fill(Schema, 1, "dbo", Database);
      // SchemaID 1 matches dbo's ID, so SchemaRef resolves to Schema.
      Fill(Table, 100, "Orders", Database).SchemaID = 1;
      Database.Schemas = Collection(Schema);
      Database.Tables = Collection(Table);
      foreach (var column in new[] { Fill(Id, 1, "Id", Table), Fill(Note, 2, "Note", Table) })
        column.SystemTypeID = column.UserTypeID = 56;
      Table.Columns = Collection(Id, Note);
      Fill(Index, 1, "PK_Orders", Table).IsUnique = true;
      Index.IsPrimaryKey = true;
      // Index columns get no name; ParentColumnID ties them to column IDs 1 and 2.
      Fill(IndexId, 1, null, Index).ParentColumnID = 1;
      Fill(IndexNote, 2, null, Index).ParentColumnID = 2;
      IndexId.SortOrder = IndexNote.SortOrder = SortOrder.Ascending;
      Index.Columns = Collection(IndexId, IndexNote);
      Table.Indexes = Collection(Index);
      // UniqueIndexId 1 is the index's ID, so IndexRef finds PK_Orders.
      Fill(Key, 7, "PK_Orders", Table).UniqueIndexId = 1;
      Table.UniqueKeys = Collection(Key);
    }

    public T Fill<T>(T entity, long id, string name, IDbEntity parent) where T : SqlServerEntity
    {
      entity.ID = id;
      // A null name leaves Name unset, as the index columns need.
      if (name != null)
        entity.Name = name;
      entity.Parent = parent;
      entity.ServerInfo = Info;
      return entity;
    }

    public static DbEntityCollection Collection(params IDbEntity[] items)
    {
      var collection = new DbEntityCollection();
      // The collection is opened for filling, then made read-only; a later Add throws
      // InvalidOperationException, as the first test checks.
      collection.IsReadOnly = false;
      foreach (var item in items)
        collection.Add(item);
      collection.IsReadOnly = true;
      return collection;
    }
  }

  public class SqlModelTests
  {
    [Fact]
    public void ModelFilledLikeALoaderAnswersPartsAndResolvesReferences()
    {
      var m = new SqlModel(10);
      // Procedures is supported for this version but was never filled, so it is not available.
      Assert.True(m.Database.IsPartSupported("Procedures"));
      Assert.False(m.Database.IsPartAvailable("Procedures"));
      Assert.Equal("Latin1_General_CI_AS", m.Database.GetPart("CollationName"));
      Assert.Same(m.Table.Columns, m.Table.GetPart("Columns"));
      Assert.Equal(100L, m.Table.GetPart("ID"));
      Assert.True(m.Table.IsPartSupported("LockEscalation"));
      // LockEscalation is supported at version 10 but not at 9. At 10, reading it unfilled throws
      // PartNotAvailableException, which names the part in quotes.
      Assert.False(new SqlModel(9).Table.IsPartSupported("LockEscalation"));

      var notAvailable = Assert.Throws<PartNotAvailableException>(() => m.Table.GetPart("LockEscalation"));
      Assert.Equal("LockEscalation", notAvailable.PartName);
      Assert.Contains("'LockEscalation'", notAvailable.Message);
      // Parent is not a part of Server at all, so even asking whether it is available throws, and
      // the message names the entity type.
      var notSupported = Assert.Throws<PartNotSupportedException>(() => m.Server.IsPartAvailable("Parent"));
      Assert.Contains("'Server'", notSupported.Message);
      Assert.Throws<ArgumentNullException>(() => m.Table.IsPartSupported(""));

      Assert.Same(m.Schema, m.Table.SchemaRef);
      Assert.Equal("dbo", m.Table.SchemaName);
      Assert.Same(m.Server.Types[0], m.Id.TypeRef);
      Assert.Equal(SqlDataType.Integer, m.Id.DataType);
      Assert.Same(m.Note, m.IndexNote.ColumnRef);
      Assert.Same(m.Index, m.Key.IndexRef);
      // A foreign key on a second table whose ReferencedObjectId of 100 resolves TableRef to
      // Orders.
      var foreignKey = m.Fill(new SqlForeignKey(), 8, "FK_Lines", m.Fill(new SqlTable(), 101, "Lines", m.Database));
      foreignKey.ReferencedObjectId = 100;
      Assert.Same(m.Table, foreignKey.TableRef);
      Assert.Same(m.Table, m.Id.FindParent<SqlTable>("Table"));
      Assert.Same(m.Note, m.Table.Columns.GetEntityByID(2));
      // A missing ID returns null instead of throwing.
      Assert.Null(m.Table.Columns.GetEntityByID(3));
      Assert.Same(m.Note, m.Table.Columns.Find(e => e.Name == "Note"));
      Assert.Throws<InvalidOperationException>(() => m.Table.Columns.Add(new SqlColumn()));
    }

    [Fact]
    public void LazyReferencesReportMissingTargetsWithResourceMessages()
    {
      var m = new SqlModel(10);
      m.Id.UserTypeID = 999;
      // A missing target throws DbEntityNotFoundException, which carries the searched ID, 999, and
      // shows it in the message.
      var type = Assert.Throws<DbEntityNotFoundException>(() => m.Id.TypeRef);
      Assert.Equal(999, type.SearchCriteria);
      Assert.Contains("999", type.Message);

      m.Table.SchemaID = 42;
      Assert.Throws<DbEntityNotFoundException>(() => m.Table.SchemaRef);
      m.IndexId.ParentColumnID = 9;
      Assert.Throws<DbEntityNotFoundException>(() => m.IndexId.ColumnRef);
      // A ParentColumnID of -1 counts as not filled, so it throws PartNotAvailableException
      // instead of not-found. An XmlSchemaCollectionID of 0 gives a null reference.
      m.IndexId.ParentColumnID = -1;
      Assert.Throws<PartNotAvailableException>(() => m.IndexId.ColumnRef);
      m.Id.XmlSchemaCollectionID = 0;
      Assert.Null(m.Id.XmlSchemaCollectionRef);

      var noId = new SqlSchema();
      // Assigning a reference to an entity without an ID throws, and the message names the Schema
      // part.
      var ex = Assert.Throws<InvalidOperationException>(() => m.Table.SchemaRef = noId);
      Assert.Contains("Schema", ex.Message);
      // Fill already set version 10 server info, so assigning version 7 info throws.
      Assert.Throws<ArgumentException>(() => m.Table.ServerInfo = new SqlServerInfo(new Version(7, 0), SqlServerEditions.Standard));
    }

    [Fact]
    public void DuplicateIdsFailEveryLookupUntilMended()
    {
      var a = new SqlSchema { ID = 1 };
      var b = new SqlSchema { ID = 2 };
      var c = new SqlSchema { ID = 2 };
      var collection = SqlModel.Collection(a, b, c);
      // The duplicate ID 2 makes every lookup fail, even for ID 1, and the message names 2. The
      // failure repeats until c is removed.
      var first = Assert.Throws<InvalidOperationException>(() => collection.GetEntityByID(1));
      Assert.Contains("2", first.Message);
      Assert.Throws<InvalidOperationException>(() => collection.GetEntityByID(1));
      collection.IsReadOnly = false;
      collection.Remove(c);
      Assert.Same(a, collection.GetEntityByID(1));
      Assert.Same(b, collection.GetEntityByID(2));
    }

    [Fact]
    public void VersionGatesAgreeWithTheirGetters()
    {
      var m2000 = new SqlModel(8);
      // At major version 8, SchemaRef is not supported. IsPartSupportedAndAvailable returns false,
      // while the getter throws.
      Assert.False(m2000.Table.IsPartSupported("SchemaRef"));
      Assert.Throws<PartNotSupportedException>(() => m2000.Table.SchemaRef);
      Assert.False(m2000.Table.IsPartSupportedAndAvailable("SchemaRef"));

      var m2005 = new SqlModel(9);
      Assert.True(m2005.Index.IsPartSupported("Partitions"));
      var partitions = SqlModel.Collection();
      // At version 9, Partitions can be set and read back as the same collection.
      m2005.Index.Partitions = partitions;
      Assert.Same(partitions, m2005.Index.Partitions);

      var view = m2005.Fill(new SqlView(), 200, "V", m2005.Database);
      Assert.True(view.IsPartSupported("IsDateCorrelationView"));
      // At version 9 the view supports IsDateCorrelationView, but it is unfilled, so the getter
      // throws.
      Assert.False(view.IsPartAvailable("IsDateCorrelationView"));
      Assert.Throws<PartNotAvailableException>(() => view.IsDateCorrelationView);
    }

    [Fact]
    public void PartsAreNamedAndTypedAsTheirKeys()
    {
      var m = new SqlModel(10);
      // The PartName in each exception equals the name of the property read.
      Assert.Equal("PartitionOrdinal", Assert.Throws<PartNotAvailableException>(() => m.IndexId.PartitionOrdinal).PartName);
      var spatial = m.Fill(new SqlSpatialIndex(), 3, "S", m.Table);
      Assert.Equal("TesselationScheme", Assert.Throws<PartNotAvailableException>(() => spatial.TesselationScheme).PartName);

      var numbered = m.Fill(new SqlNumberedProcedure(), 2, "P", m.Schema);
      // Fill set only ID 2, and ProcNumber comes back as the boxed int 2.
      Assert.Equal(2, Assert.IsType<int>(numbered.GetPart("ProcNumber")));

      var permission = new SqlPermission { Parent = m.Database, ServerInfo = m.Info };
      // A permission has no ID part, so reading ID throws PartNotSupportedException.
      Assert.False(permission.IsPartSupported("ID"));
      Assert.Throws<PartNotSupportedException>(() => permission.ID);
    }

    [Fact]
    public void FindParentStopsAtTheRoot()
    {
      var m = new SqlModel(10);
      // The parent chain runs from index column to index, table and database. Schema is not on it,
      // because the table's Parent is the database; a column with no parent finds nothing.
      Assert.Same(m.Database, m.IndexId.FindParent<SqlDatabase>("Database"));
      Assert.Throws<DbEntityNotFoundException>(() => m.IndexId.FindParent<SqlSchema>("Schema"));
      Assert.Throws<DbEntityNotFoundException>(() => new SqlColumn().FindParent<SqlTable>("Table"));
    }

    [Fact]
    public void UniqueKeyCopiesOnlyKeyColumns()
    {
      var m = new SqlModel(10);
      // At version 10, included columns are skipped, so only Id is copied into the key.
      m.IndexId.IsIncluded = false;
      m.IndexNote.IsIncluded = true;
      m.Key.CopyColumnsFromIndex(m.Index);
      Assert.Single(m.Key.Columns);
      Assert.Same(m.Id, ((SqlIndexColumn)m.Key.Columns[0]).ColumnRef);

      var m2000 = new SqlModel(8);
      // At major version 8 both index columns are copied.
      m2000.Key.CopyColumnsFromIndex(m2000.Index);
      Assert.Equal(2, m2000.Key.Columns.Count);

      m.Index.IsUnique = false;
      // A non-unique index is rejected with ArgumentException.
      Assert.Throws<ArgumentException>(() => m.Key.CopyColumnsFromIndex(m.Index));
    }
  }
}
