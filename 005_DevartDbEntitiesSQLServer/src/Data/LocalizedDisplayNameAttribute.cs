using System;

namespace Devart.Data
{
  /// <summary>
  /// Names the resource that holds the display name of a class or member.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, Inherited = true)]
  public sealed class LocalizedDisplayNameAttribute : Attribute
  {
    public LocalizedDisplayNameAttribute(string resourceKey)
    {
      ResourceKey = resourceKey;
    }

    public string ResourceKey { get; private set; }
  }
}
