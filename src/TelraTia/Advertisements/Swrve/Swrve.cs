namespace TelraTia.Advertisements.Swrve
{
}
