using System;

namespace Devart.DbEntities {
  /// <summary>
  ///   Represents a base class for all exceptions related to DB entities.
  /// </summary>
  /// <seealso cref="IDbEntity" />
  public abstract class DbEntityException : Exception {
    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityException" /> class with a specified error message.
    /// </summary>
    /// <param name="entity">The DB entity.</param>
    /// <param name="message">The message that describes the error.</param>
    public DbEntityException(IDbEntity entity, string message)
      : base(message) {
      // The entity is kept as given and may be null; nothing here checks it, so handlers must not
      // assume DbEntity is set.
      DbEntity = entity;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityException" /> class with a specified error message and a
    ///   reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="entity">The DB entity.</param>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">
    ///   The exception that is the cause of the current exception. If the innerException parameter is not
    ///   a null reference, the current exception is raised in a catch block that handles the inner exception.
    /// </param>
    public DbEntityException(IDbEntity entity, string message, Exception innerException)
      : base(message, innerException) {
      // Same as the message-only constructor: the entity is stored unchecked and may be null.
      DbEntity = entity;
    }

    /// <summary>
    ///   Gets the DB entity.
    /// </summary>
    /// <value>The DB entity.</value>
    public IDbEntity DbEntity { get; private set; }
  }
}
