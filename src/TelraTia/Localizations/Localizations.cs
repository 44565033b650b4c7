namespace TelraTia.Localizations
{
}
