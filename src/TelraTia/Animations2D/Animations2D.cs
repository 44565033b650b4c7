namespace TelraTia.Animations2D
{
}
