using System;

namespace Devart.DbEntities {
  /// <summary>
  ///   An exception occurs when a metadata integrity error is detected.
  /// </summary>
  public sealed class MetadataIntegrityException : Exception {
    /// <summary>
    ///   Initializes a new instance of the <see cref="MetadataIntegrityException" /> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public MetadataIntegrityException(string message)
      : base(message) {
    }
  }
}
