namespace PuppetAnimation
{
    /// <summary>
    /// What turns a puppet: nothing but SetOrientation, or the way it moves.
    /// </summary>
    public enum eAnimationControlType
    {
        NONE,
        MOVEMENT
    }
}
