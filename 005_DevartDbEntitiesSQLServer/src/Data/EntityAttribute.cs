using System;

namespace Devart.Data
{
  /// <summary>
  /// Marks a member that holds metadata entities.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
  public sealed class EntityAttribute : Attribute
  {
    /// <summary>
    /// Tells whether the values of the member must not be cached.
    /// </summary>
    public bool NoCache { get; set; }
  }
}
