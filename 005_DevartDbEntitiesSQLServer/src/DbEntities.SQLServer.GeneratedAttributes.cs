namespace Devart.DbEntities.SQLServer
{
}
