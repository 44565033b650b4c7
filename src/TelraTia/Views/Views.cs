namespace TelraTia.Views
{
}
