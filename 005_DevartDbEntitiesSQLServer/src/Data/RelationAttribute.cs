using System;

namespace Devart.Data
{
  /// <summary>
  /// Marks a member that holds child entities of the given type, joined by the given keys.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
  public sealed class RelationAttribute : Attribute
  {
    public RelationAttribute(Type childType, string key, string[] childKeys)
    {
      ChildType = childType;
      Key = key;
      ChildKeys = childKeys;
    }

    public Type ChildType { get; private set; }

    public string Key { get; private set; }

    public string[] ChildKeys { get; private set; }
  }
}
