using System;

namespace Devart.Network
{
  /// <summary>
  /// Marks whether a tagged value follows in a <see cref="NetMsg"/>.
  /// </summary>
  internal enum TagType : byte
  {
    Null = 0,
    NotNull = 1
  }
}
