namespace TelraTia.EditorUtilities
{
}
