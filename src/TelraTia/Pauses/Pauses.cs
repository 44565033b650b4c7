namespace TelraTia.Pauses
{
}
