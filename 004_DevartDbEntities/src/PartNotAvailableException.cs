using System;

namespace Devart.DbEntities {
  /// <summary>
  ///   The exception that is thrown when an DB entity part that is supported by the DB entity is not available.
  /// </summary>
  /// <seealso cref="IDbEntity.IsPartAvailable(string)" />
  public class PartNotAvailableException : DbEntityException {
    /// <summary>
    ///   Initializes a new instance of the <see cref="PartNotAvailableException" /> class.
    /// </summary>
    /// <param name="partName">The name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).</param>
    /// <param name="entity">The DB entity.</param>
    public PartNotAvailableException(string partName, IDbEntity entity)
      : base(entity, FPartNotAvailableException(partName, entity)) {
      // The part name is stored as given, even when null. Only the generated message substitutes
      // an empty string for null.
      PartName = partName;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="PartNotAvailableException" /> class with a specified error message.
    /// </summary>
    /// <param name="partName">The name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).</param>
    /// <param name="entity">The DB entity.</param>
    /// <param name="message">The message that describes the error.</param>
    public PartNotAvailableException(string partName, IDbEntity entity, string message)
      : base(entity, message ?? FPartNotAvailableException(partName, entity)) {
      // A null message falls back to the generated text. An empty message is kept as is, because
      // only null is replaced.
      PartName = partName;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="PartNotAvailableException" /> class with a specified error message and
    ///   a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="partName">The name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).</param>
    /// <param name="entity">The DB entity.</param>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">
    ///   The exception that is the cause of the current exception. If the innerException parameter is not
    ///   a null reference, the current exception is raised in a catch block that handles the inner exception.
    /// </param>
    public PartNotAvailableException(string partName, IDbEntity entity, string message, Exception innerException)
      : base(entity, message ?? FPartNotAvailableException(partName, entity), innerException) {
      // PartName is stored after the base constructor runs, so the generated message never depends
      // on this property.
      PartName = partName;
    }

    /// <summary>
    ///   Gets the name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).
    /// </summary>
    public string PartName { get; private set; }

    /// <summary>
    /// This runs inside the constructor's base call, so it must not throw. Null partName, entity or
    /// EntityType each become an empty string in the format arguments.
    /// </summary>
    private static string FPartNotAvailableException(string partName, IDbEntity entity) {
      return string.Format(DbEntitiesSR.PartNotAvailable, partName ?? string.Empty, (entity == null)
        ? string.Empty : (entity.EntityType ?? string.Empty));
    }
  }
}
