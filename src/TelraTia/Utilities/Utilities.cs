namespace TelraTia.Utilities
{
}
