/*
 * Idle or moving; IDLE, value 0, is the default.
 */
namespace DigMinigame
{
    public enum eState
    {
        IDLE,
        MOVING
    }
}
