namespace TelraTia.SceneManagement
{
}
