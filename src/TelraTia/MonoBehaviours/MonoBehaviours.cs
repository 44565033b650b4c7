namespace TelraTia.MonoBehaviours
{
}
