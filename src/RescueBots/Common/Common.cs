namespace RescueBots.Common
{
}
