namespace LandanoTeam.Scenes
{
}
