namespace TelraTia.Monetization
{
}
