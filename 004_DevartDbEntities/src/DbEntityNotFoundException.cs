using System;

namespace Devart.DbEntities {
  /// <summary>
  ///   The exception that is thrown when an entity could not be found using a specified condition.
  /// </summary>
  public class DbEntityNotFoundException : Exception {
    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityNotFoundException" /> class.
    /// </summary>
    /// <param name="searchCriteria">The object that was used as search criteria.</param>
    public DbEntityNotFoundException(object searchCriteria) {
      // This constructor passes no message, so the base Exception supplies its default text.
      // SearchCriteria is the only clue to what was searched for.
      SearchCriteria = searchCriteria;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityNotFoundException" /> class with a specified error message.
    /// </summary>
    /// <param name="searchCriteria">The object that was used as search criteria.</param>
    /// <param name="message">The message that describes the error.</param>
    public DbEntityNotFoundException(object searchCriteria, string message)
      : base(message) {
      // SearchCriteria is stored as given and may be null. FindParent passes the requested entity
      // type string here.
      SearchCriteria = searchCriteria;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DbEntityNotFoundException" /> class with a specified error message
    ///   and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="searchCriteria">The object that was used as search criteria.</param>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">
    ///   The exception that is the cause of the current exception. If the innerException parameter is not
    ///   a null reference, the current exception is raised in a catch block that handles the inner exception.
    /// </param>
    public DbEntityNotFoundException(object searchCriteria, string message, Exception innerException)
      : base(message, innerException) {
      // SearchCriteria is stored as given, so callers can inspect it without parsing the message
      // text.
      SearchCriteria = searchCriteria;
    }

    /// <summary>
    ///   Gets an object that was used as search criteria.
    /// </summary>
    /// <value>The object that was used as search criteria.</value>
    public object SearchCriteria { get; private set; }
  }
}
