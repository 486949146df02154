using System;

namespace Devart.Data
{
  /// <summary>
  /// Options of an <see cref="AggregateAttribute"/>.
  /// </summary>
  [Flags]
  public enum AggregateOptions
  {
    /// <summary>
    /// The attributes of the aggregated members are not taken over.
    /// </summary>
    IgnoreChildrenAttributes = 1
  }

  /// <summary>
  /// Marks a member whose value is aggregated into its owner.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
  public sealed class AggregateAttribute : Attribute
  {
    public AggregateAttribute(AggregateOptions options)
    {
      Options = options;
    }

    public AggregateOptions Options { get; private set; }
  }
}
