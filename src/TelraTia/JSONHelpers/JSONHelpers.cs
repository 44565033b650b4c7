namespace TelraTia.JSONHelpers
{
}
