namespace Basalt.Common
{
}
