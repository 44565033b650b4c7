using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Crate shown as a floating sprite while catchable and swapped to a different sprite once hooked.
/// </summary>
public class FloatingCrateContext : CrateContext
{
    protected const string FLOATING_SPRITE_ID = "FloatingCrate";
    protected const string HOOKED_SPRITE_ID = "HealthCrate";

    #region Variables

    [SerializeField]
    protected LandanoSprite m_CrateSprite;
    public LandanoSprite CrateSprite
    {
        get { return m_CrateSprite; }
    }

    [SerializeField]
    protected Animation m_FloatingAnimation;

    [SerializeField]
    protected List<GameObject> m_VFXs = new List<GameObject>();

    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Hidden on Awake so it stays invisible through NONE_STATE until the normal-state delay shows
    /// it.
    /// </summary>
    protected override void Awake()
    {
        // Call base method
        base.Awake();

        // Initialize the crate to a non visible state
        HideSprite();
    }
    #endregion

    #region Publics and Internals
    public virtual void HideSprite()
    {
        // Deactivating the object also hides the VFX children only if they live under it; VFX are
        // not touched here.
        m_FloatingAnimation.gameObject.SetActive(false);
        m_FloatingAnimation.Stop();
    }

    public virtual void ShowFloatingSprite()
    {
        m_FloatingAnimation.gameObject.SetActive(true);

        // Set floating sprite id
        m_CrateSprite.SpriteId = m_CrateSprite.GetSpriteIdFromName(FLOATING_SPRITE_ID);

        // Play the animation
        m_FloatingAnimation.Play();

        // Set the vfx active
        foreach (GameObject vfxGameObject in m_VFXs)
        {
            vfxGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Keeps the object visible but stops the float and zeroes rotation so the hooked sprite sits
    /// upright.
    /// </summary>
    public virtual void ShowHookedSprite()
    {
        // Floating sprite
        m_FloatingAnimation.gameObject.SetActive(true);

        // Set hooked sprite id
        m_CrateSprite.SpriteId = m_CrateSprite.GetSpriteIdFromName(HOOKED_SPRITE_ID);

        // Stop the animation
        m_FloatingAnimation.Stop();

        // Reset the rotation
        m_FloatingAnimation.transform.localEulerAngles = Vector3.zero;

        // Set the vfx inactive
        foreach (GameObject vfxGameObject in m_VFXs)
        {
            vfxGameObject.SetActive(false);
        }
    }
    #endregion
}
