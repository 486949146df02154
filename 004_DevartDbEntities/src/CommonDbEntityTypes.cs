/*
 * Holds compile-time string constants that name kinds of database entity, from Server through
 * Column, the key and constraint kinds, Index and Parameter. Each value is spelled exactly like
 * its field name.
 */
namespace Devart.DbEntities
{
  public static class CommonDbEntityTypes
  {
    public const string Server = "Server";
    public const string Database = "Database";
    public const string User = "User";
    public const string Schema = "Schema";
    public const string Table = "Table";
    public const string View = "View";
    public const string Synonym = "Synonym";
    public const string Column = "Column";
    public const string PrimaryKey = "PrimaryKey";
    public const string UniqueKey = "UniqueKey";
    public const string ForeignKey = "ForeignKey";
    public const string CheckConstraint = "CheckConstraint";
    public const string Index = "Index";
    public const string Parameter = "Parameter";
  }
}
