using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.DbEntities.SQLServer {
  /// <summary>
  /// Splits SQL Server object names written with [..] or ".." quoting.
  /// </summary>
  public static class SqlNameQuotation {
    /// <summary>
    /// Splits "schema.name" into its parts and unquotes each. A dot inside quotes belongs to the
    /// part; "]]" inside [..] and doubled quotes inside ".." stand for one character. Without a
    /// dot the schema is null.
    /// </summary>
    public static void SplitObjectName(string objectName, out string schema, out string name) {
      if (objectName == null)
        throw new ArgumentNullException(nameof(objectName));
      var parts = new List<string>();
      var part = new StringBuilder();
      for (int i = 0; i < objectName.Length; i++) {
        char c = objectName[i];
        char close = c == '[' ? ']' : c == '"' ? '"' : '\0';
        if (close != '\0' && part.Length == 0) {
          for (i++; i < objectName.Length; i++) {
            if (objectName[i] == close) {
              if (i + 1 < objectName.Length && objectName[i + 1] == close)
                i++;
              else
                break;
            }
            part.Append(objectName[i]);
          }
        } else if (c == '.') {
          parts.Add(part.ToString());
          part.Clear();
        } else
          part.Append(c);
      }
      parts.Add(part.ToString());
      name = parts[parts.Count - 1];
      schema = parts.Count > 1 ? parts[parts.Count - 2] : null;
    }
  }
}
