// Namespaces that the effect info classes import and that hold nothing they use.
namespace Cross
{
}

namespace ArpgSound.Scripts
{
}
