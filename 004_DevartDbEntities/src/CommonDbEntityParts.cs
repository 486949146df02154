/*
 * Holds compile-time string constants that name entity parts. Each value is spelled exactly like
 * its field name, and because they are const, any assembly that references them embeds the literal
 * strings.
 */
namespace Devart.DbEntities
{
  public static class CommonDbEntityParts
  {
    /// <summary>
    /// These three match the ID, Name and Parent members of IDbEntity.
    /// </summary>
    public const string ID = "ID";
    public const string Name = "Name";
    public const string Parent = "Parent";

    /// <summary>
    /// Collection parts: Columns and Indexes match the IDbEntityCollection properties of
    /// IDbTableEntity, and Constraints matches the one on IDbTable.
    /// </summary>
    public const string Columns = "Columns";
    public const string Indexes = "Indexes";
    public const string Constraints = "Constraints";

    public const string Databases = "Databases";
    public const string Tables = "Tables";
    public const string Views = "Views";
    public const string Synonyms = "Synonyms";
    public const string Triggers = "Triggers";
    public const string Schemas = "Schemas";
    public const string Users = "Users";

    public const string Value = "Value";
    public const string SortOrder = "SortOrder";
    public const string Definition = "Definition";
    public const string Expression = "Expression";
    public const string IsNullable = "IsNullable";
    public const string Scale = "Scale";
    public const string Precision = "Precision";
    public const string CollationName = "CollationName";
  }
}
