using UnityEngine;

/// <summary>
/// Toggable GFX.
/// Use this base class to implements GFX that can be toggled on and off.
/// This basic class does not implement any animation, but you can activate
/// or deactivate objects in the ActivateGFX call.
/// </summary>
public class ToggableGFX : MonoBehaviour 
{
    private static bool m_IsInit = false;	

    /// <summary>
    /// Forwards to ActivateGFX with both flags unchanged. Subclasses override ActivateGFX to show
    /// or hide their objects.
    /// </summary>
    public virtual void PlayGFX(bool play,bool immediate = false)
    {
        ActivateGFX(play,immediate);
    }

    protected virtual void ActivateGFX(bool play, bool immediate = false)
    {

    }
}
