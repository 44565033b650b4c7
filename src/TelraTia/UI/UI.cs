namespace TelraTia.UI
{
}
