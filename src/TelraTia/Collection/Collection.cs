namespace TelraTia.Collection
{
}
