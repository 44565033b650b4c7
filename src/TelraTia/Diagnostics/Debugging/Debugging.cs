namespace TelraTia.Diagnostics.Debugging
{
}
