namespace Basalt.CommonTween
{
}
