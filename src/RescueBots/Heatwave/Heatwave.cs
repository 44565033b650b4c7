namespace RescueBots.Heatwave
{
}
