/*
 * Finds an entity in a collection by a name that may carry a schema prefix, and compares names the
 * way the owning database's collation would. FindByName splits the requested name into schema and
 * object parts. It takes a culture and compare options from the first entity's ancestor database,
 * then hands the collection a predicate that tests each entity against both parts. GetCulture
 * finds that database by walking up Parent links and turns each insensitive collation flag into an
 * Ignore option. With no database or collation to go on, comparison uses the invariant culture
 * with no options.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer {
  public static class SqlEntityExtensions {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IDbEntity FindByName(this IDbEntityCollection collection, string objectName) {
      // Calls the generic overload with T = IDbEntity, so no cast to a narrower type can fail.
      return SqlEntityExtensions.FindByName<IDbEntity>(collection, objectName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T FindByName<T>(this IDbEntityCollection collection, string objectName) where T : IDbEntity {
      // An empty name is rejected too, and also with ArgumentNullException.
      if (string.IsNullOrEmpty(objectName))
        throw new ArgumentNullException(nameof(objectName));
      // With an empty collection the lookup returns default(T) at once, and GetCulture is never
      // called.
      if (collection.Count == 0)
        return default(T);

      CompareOptions options;
      CultureInfo culture;
      // Only the first entity is used to find the database, so every entity in the collection is
      // compared under that one collation.
      SqlEntityExtensions.GetCulture(collection[0], out culture, out options);

      string targetSchema;
      string targetName;
      SqlNameQuotation.SplitObjectName(objectName, out targetSchema, out targetName);

      Predicate<IDbEntity> match = x => {
        // An entity without a supported and loaded Name part can never match.
        if (!x.IsPartSupported("Name") || !x.IsPartAvailable("Name"))
          return false;

        string name = x.Name;
        string schemaName = null;

        // Only tables and views give a schema. For any other entity type schemaName stays null, so
        // a qualified request such as "dbo.Orders" matches an entity named Orders by the name part
        // alone.
        switch (x.EntityType) {
          case "Table":
            schemaName = ((SqlTable) x).SchemaName;
            break;
          case "View":
            schemaName = ((SqlView) x).SchemaName;
            break;
        }

        // If the request has no schema, the schema test is skipped. "Orders" then matches
        // dbo.Orders and sales.Orders alike.
        int schemaCompare = 0;
        // When a schema is given, the names are compared only when the schemas are equal under
        // the same culture and options.
        if (schemaName != null && !string.IsNullOrEmpty(targetSchema))
          schemaCompare = culture.CompareInfo.Compare(schemaName, targetSchema, options);
        if (schemaCompare == 0)
          schemaCompare = culture.CompareInfo.Compare(name, targetName, options);
        return schemaCompare == 0;
      };

      // Whatever entity Find returns is cast to T, so a match of another entity type raises
      // InvalidCastException.
      return (T) collection.Find(match);
    }

    /// <summary>
    /// Returns the culture and compare options that FindByName uses for every comparison.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void GetCulture(IDbEntity masterEntity, out CultureInfo culture, out CompareOptions options) {
      SqlDatabase sqlDatabase = null;
      // Walks up the parents until a database is found. The walk stops early at an entity whose
      // Parent part is not supported or not loaded.
      for (; masterEntity != null && sqlDatabase == null; masterEntity = masterEntity.Parent) {
        // The database test comes before the Parent-part test, so an entity that is itself a
        // database is found even when its Parent part is not loaded.
        sqlDatabase = masterEntity as SqlDatabase;
        if (!masterEntity.IsPartSupported("Parent") || !masterEntity.IsPartAvailable("Parent"))
          break;
      }

      SqlCollationInfo sqlCollationInfo = null;
      // A collation is used only if the database has its CollationName part loaded and the name is
      // not empty.
      if (sqlDatabase != null && sqlDatabase.IsPartAvailable("CollationName") &&
          !string.IsNullOrEmpty(sqlDatabase.CollationName))
        sqlCollationInfo = SqlCollationInfo.FromName(sqlDatabase.CollationName);

      // These defaults are the result whenever no collation was found: a culture-aware comparison
      // that is case and accent sensitive.
      culture = CultureInfo.InvariantCulture;
      options = CompareOptions.None;
      if (sqlCollationInfo != null) {
        // Example: a collation that ignores case, kana and width but not accents gives IgnoreCase
        // | IgnoreKanaType | IgnoreWidth.
        try {
          if (!sqlCollationInfo.CaseSensitive)
            options = options | CompareOptions.IgnoreCase;
          if (!sqlCollationInfo.AccentSensitive)
            options = options | CompareOptions.IgnoreNonSpace;
          if (!sqlCollationInfo.KanaSensitive)
            options = options | CompareOptions.IgnoreKanaType;
          if (!sqlCollationInfo.WidthSensitive)
            options = options | CompareOptions.IgnoreWidth;
          // The culture is set last, so if GetCultureInfo throws for this LocaleID, the empty
          // catch keeps the invariant culture but keeps the options already built.
          culture = CultureInfo.GetCultureInfo(sqlCollationInfo.LocaleID);
        }
        catch {
        }
      }
    }
  }
}
