using System;

namespace Devart.Data
{
  /// <summary>
  /// Names the resource that holds the description of a member.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, Inherited = true)]
  public sealed class LocalizedDescriptionAttribute : Attribute
  {
    public LocalizedDescriptionAttribute(string resourceKey)
    {
      ResourceKey = resourceKey;
    }

    public string ResourceKey { get; private set; }
  }
}
