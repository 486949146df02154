/*
 * Public fields pair a value with its SqlDataType, length, precision, scale and collation.
 */
namespace Devart.DbEntities.SQLServer {
  public sealed class SqlVariant {
    public object Value;
    public SqlDataType DataType;
    public int MaxLength;
    public int Precision;
    public int Scale;
    public string Collation;
  }
}
