using System;

namespace Devart.DbEntities {
  /// <summary>
  ///   Provides extension methods for <see cref="IDbEntity" />.
  /// </summary>
  public static class ExtensionsForIDbEntity {
    /// <summary>
    ///   Searches the parent of a specified DB entity for an entity with a specific type and returns the first occurrence
    ///   of that entity.
    /// </summary>
    /// <typeparam name="T">The type of the target entity.</typeparam>
    /// <param name="entity">The DB entity.</param>
    /// <param name="parentEntityType">
    ///   The type of the target entity. See <see cref="IDbEntity.EntityType" /> for more information.
    /// </param>
    /// <returns>
    ///   The first entity in the parentage list that has the specified type.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="entity" /> is <see langword="null" />.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="parentEntityType" /> is <see langword="null" /> or empty string.
    /// </exception>
    /// <exception cref="DbEntityNotFoundException">
    ///   No parent entity of the specified type could be found.
    /// </exception>
    public static T FindParent<T>(this IDbEntity entity, string parentEntityType) where T : class {
      // The loop below reads entity.Parent first, so a null entity must be rejected up front,
      // before any walk starts.
      if (entity == null)
        throw new ArgumentNullException("entity");
      // An empty type name counts as missing and also throws ArgumentNullException, not
      // ArgumentException.
      if (string.IsNullOrEmpty(parentEntityType))
        throw new ArgumentNullException("parentEntityType");
      // The walk starts at the parent, so the entity itself is never a candidate even if its own
      // type matches. It reuses the parameter as the cursor and stops at an entity whose Parent is
      // not supported or not set.
      while (entity.IsPartSupported("Parent") && entity.IsPartAvailable("Parent") && (entity = entity.Parent) != null) {
        // This is an ordinal, case-sensitive string comparison of type names.
        if (entity.EntityType == parentEntityType) {
          // An ancestor whose type name matches but which is not a T is skipped, and the walk
          // continues upward instead of failing.
          var typedEntity = entity as T;
          if (typedEntity != null)
            return typedEntity;
        }
      }

      // This is reached only after the chain ends with no match that is also a T. The requested
      // type name is the search criteria.
      throw new DbEntityNotFoundException(parentEntityType,
        string.Format("A parent DB entity of type '{0}' could not be found.", parentEntityType));
    }
  }
}
