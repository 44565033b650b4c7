namespace TelraTia.Utility
{
}
