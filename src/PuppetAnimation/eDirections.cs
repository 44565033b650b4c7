namespace PuppetAnimation
{
    /// <summary>
    /// The directions a puppet faces, counter-clockwise from the east; NONE is no direction.
    /// </summary>
    public enum eDirections
    {
        EAST,
        NORTH_EAST,
        NORTH,
        NORTH_WEST,
        WEST,
        SOUTH_WEST,
        SOUTH,
        SOUTH_EAST,
        NONE
    }
}
