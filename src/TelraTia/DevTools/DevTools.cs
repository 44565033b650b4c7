namespace TelraTia.DevTools
{
}
