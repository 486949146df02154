using System;

namespace Devart.DbEntities {
  /// <summary>
  ///   The exception that is thrown when an DB entity part is not supported by the DB entity.
  /// </summary>
  /// <seealso cref="IDbEntity.IsPartSupported(string)" />
  public class PartNotSupportedException : DbEntityException {
    /// <summary>
    ///   Initializes a new instance of the <see cref="PartNotSupportedException" /> class.
    /// </summary>
    /// <param name="partName">The name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).</param>
    /// <param name="entity">The DB entity.</param>
    public PartNotSupportedException(string partName, IDbEntity entity)
      : base(entity, FPartNotSupportedException(partName, entity)) {
      // The part name is stored unchanged and may be null. The message builder guards nulls
      // separately.
      PartName = partName;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="PartNotSupportedException" /> class with a specified error message.
    /// </summary>
    /// <param name="partName">The name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).</param>
    /// <param name="entity">The DB entity.</param>
    /// <param name="message">The message that describes the error.</param>
    public PartNotSupportedException(string partName, IDbEntity entity, string message)
      : base(entity, message ?? FPartNotSupportedException(partName, entity)) {
      // Only a null message triggers the generated text; an explicit empty string is passed
      // through to the base.
      PartName = partName;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="PartNotSupportedException" /> class with a specified error message and
    ///   a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="partName">The name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).</param>
    /// <param name="entity">The DB entity.</param>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">
    ///   The exception that is the cause of the current exception. If the innerException parameter is not
    ///   a null reference, the current exception is raised in a catch block that handles the inner exception.
    /// </param>
    public PartNotSupportedException(string partName, IDbEntity entity, string message, Exception innerException)
      : base(entity, message ?? FPartNotSupportedException(partName, entity), innerException) {
      // Set after base construction. Handlers should read PartName rather than parse the message.
      PartName = partName;
    }

    /// <summary>
    ///   Gets the name of the DB entity part (see <see cref="IDbEntity.IsPartSupported(string)" />).
    /// </summary>
    public string PartName { get; private set; }

    /// <summary>
    /// This is called from constructor base initializers, so it avoids dereferencing nulls. Missing
    /// values are formatted as empty strings.
    /// </summary>
    private static string FPartNotSupportedException(string partName, IDbEntity entity) {
      return string.Format(DbEntitiesSR.PartNotSupported, partName ?? string.Empty, (entity == null)
        ? string.Empty : (entity.EntityType ?? string.Empty));
    }
  }
}
