namespace TelraTia.Swrve.FlowManagement
{
}
