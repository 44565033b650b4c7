namespace TelraTia.Saves
{
}
