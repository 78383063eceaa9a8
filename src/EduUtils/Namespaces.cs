// Namespaces that the games import but take nothing from.
namespace EduUtils
{
}

namespace EduUtils.Inputs
{
}
