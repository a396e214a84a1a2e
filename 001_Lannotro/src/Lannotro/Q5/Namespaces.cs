// Namespaces that BuildingTips and Character import and that hold nothing they use.
namespace Lannotro.Q5.Base.Extension
{
}

namespace Lannotro.Q5.Datas
{
}
