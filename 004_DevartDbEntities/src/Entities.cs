using System;
using System.Collections.Generic;

namespace Devart.DbEntities
{
  /// <summary>
  /// List of entities with lookup by the ID property and by an arbitrary predicate.
  /// </summary>
  public interface IDbEntityCollection : IList<IDbEntity>
  {
    /// <summary>
    /// Lookup by IDbEntity.ID rather than by list position.
    /// </summary>
    IDbEntity GetEntityByID(long id);
    IDbEntity Find(Predicate<IDbEntity> match);
  }

  #region Common

  /// <summary>
  /// Defines direction of sorting column or index.
  /// </summary>
  public enum SortOrder
  {
    /// <summary>
    /// Order not applicable.
    /// </summary>
    NotApplicable = 0,

    /// <summary>
    /// Ascending.
    /// </summary>
    Ascending = 1,

    /// <summary>
    /// Descending.
    /// </summary>
    Descending = 2
  }

  #endregion

  #region Base entities

  /// <summary>
  /// The base interface for all Entities.
  /// </summary>
  public interface IDbEntity
  {
    /// <summary>
    /// Gets an entity type.
    /// </summary>
    string EntityType { get; }

    /// <summary>
    /// Gets an identifier of the object.
    /// </summary>
    long ID { get; }

    /// <summary>
    /// Gets a name of the object.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets a parent entity or null (nothing in VB.Net).
    /// </summary>
    IDbEntity Parent { get; }

    /// <summary>
    /// Determines if the entity supports a part with the specified name.
    /// </summary>
    /// <param name="partName">The name of the part.</param>
    /// <returns><b>True</b> - if the specified part is supported, otherwise, <b>false</b>.</returns>
    bool IsPartSupported(string partName);

    /// <summary>
    /// Determines if the entity part with the specified name is available.
    /// </summary>
    /// <param name="partName">The name of the part.</param>
    /// <returns><b>True</b> - if the specified part is available, otherwise, <b>false</b>.</returns>
    bool IsPartAvailable(string partName);

    /// <summary>
    /// Returns an entity part with the specified name.
    /// </summary>
    /// <param name="partName">The name of the part.</param>
    /// <returns>An instance of the entity part.</returns>
    object GetPart(string partName);
  }

  /// <summary>
  /// Supplies parts for an entity from outside it; the entity is passed explicitly so one provider
  /// can serve many entities.
  /// </summary>
  public interface IPartProvider
  {
    /// <summary>
    /// Mirrors IDbEntity.IsPartAvailable; a part can be supported yet not currently available.
    /// </summary>
    bool IsPartAvailable(IDbEntity entity, string partName);
    object GetPart(IDbEntity entity, string partName);
  }

  #endregion

  #region Table entities

  /// <summary>
  /// Together with IDbTableEntity is a base interface for columns' container.
  /// </summary>
  public interface IDbTable : IDbTableEntity, IDbEntity
  {
    /// <summary>
    /// Constraints, indexes and triggers are exposed as entity collections, so they can be wrapped
    /// in a DbEntityCollectionWindow for filtering.
    /// </summary>
    IDbEntityCollection Constraints { get; }
    /// <summary>
    /// Also declared by IDbTableEntity; both members share one signature, so a single
    /// implementation serves both interfaces.
    /// </summary>
    IDbEntityCollection Indexes { get; }
    IDbEntityCollection Triggers { get; }
  }

  /// <summary>
  /// Together with IDbTable is a base interface for columns' container.
  /// </summary>
  public interface IDbTableEntity : IDbEntity
  {
    /// <summary>
    /// Gets collection of columns of this object.
    /// </summary>
    IDbEntityCollection Columns { get; }

    /// <summary>
    /// Gets collection of indexes of this object.
    /// </summary>
    IDbEntityCollection Indexes { get; }
  }

  #endregion

  #region Views

  /// <summary>
  /// The base interface for a View object.
  /// </summary>
  public interface IDbView : IDbTableEntity, IDbEntity
  {
    /// <summary>
    /// Gets a definition of a view or a query if possible.
    /// </summary>
    string Definition { get; }
  }

  #endregion
}
