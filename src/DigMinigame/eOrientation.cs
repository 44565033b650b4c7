/*
 * Compass facings, plus NONE; NORTH, being 0, is the default.
 */
namespace DigMinigame
{
    public enum eOrientation
    {
        NORTH,
        SOUTH,
        EAST,
        WEST,
        NONE
    }
}
