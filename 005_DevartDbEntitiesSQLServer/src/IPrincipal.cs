namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// A security principal that can own objects and be granted permissions: a login, user, database
  /// role or application role.
  /// </summary>
  public interface IPrincipal : IDbEntity
  {
  }
}
