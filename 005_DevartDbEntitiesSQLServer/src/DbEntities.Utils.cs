// The Devart.DbEntities.Utils namespace that the procedure, function, rule, default and trigger
// files import; nothing in this part uses a type from it.
namespace Devart.DbEntities.Utils
{
}
