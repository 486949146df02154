using System;

namespace Devart.Foundation
{
  /// <summary>
  /// Represents a trace writer.
  /// </summary>
  public interface ITracer
  {
    /// <summary>
    /// Gets the message severity level to output.
    /// </summary>
    TraceLevel TraceLevel { get; }

    /// <summary>
    /// Gets the output trace file name, or <see langword="null"/> if output is not associated with a file.
    /// </summary>
    string FilePath { get; }

    /// <summary>
    /// Gets the last output messages.
    /// </summary>
    string LastEvents { get; }

    /// <summary>
    /// Output an error message.
    /// </summary>
    void Error(string text);

    /// <summary>
    /// Output an error message.
    /// </summary>
    void Error(string format, params object[] args);

    /// <summary>
    /// Output a warning message.
    /// </summary>
    void Warning(string text);

    /// <summary>
    /// Output a warning message.
    /// </summary>
    void Warning(string format, params object[] args);

    /// <summary>
    /// Output an informational message.
    /// </summary>
    void Information(string text);

    /// <summary>
    /// Output an informational message.
    /// </summary>
    void Information(string format, params object[] args);

    /// <summary>
    /// Output a verbose message.
    /// </summary>
    void Write(string text);

    /// <summary>
    /// Output a verbose message.
    /// </summary>
    void Write(string format, params object[] args);
  }
}
