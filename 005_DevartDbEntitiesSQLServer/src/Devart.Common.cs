// The Devart.Common namespace that SqlView.cs and SqlXmlIndex.cs import; nothing in this part
// uses a type from it.
namespace Devart.Common
{
}
