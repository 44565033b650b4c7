/*
 * Drives a list of fire effects through one shared intensity ratio and controls a looping fire
 * sound. Start applies the inspector ratio. StartFires tweens the ratio linearly with iTween,
 * which calls UpdateFireRatio each frame and pushes the value to every fire. The loop is stopped
 * on destroy if the audio manager still exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicFireController : MonoBehaviour
{
    private const string FIRE_LOOP_ID = "FireLoopID";

    [SerializeField]
    protected List<DynamicFire> m_Fires = null;

    [SerializeField]
    protected AudioClip m_FireLoop = null;

    [SerializeField]
    protected float m_StartRatio = 1f;

    private void Start()
    {
        UpdateFireRatio(m_StartRatio);
    }

    private void OnDestroy()
    {
        // During teardown the audio manager may already be gone, so it is checked before the loop
        // is stopped.
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX(FIRE_LOOP_ID, true);
        }
    }

    public void StartFires(float duration, float startRatio, float endRatio)
    {
        Hashtable fireIntensity = new Hashtable();
        fireIntensity.Add("from", startRatio);
        fireIntensity.Add("to", endRatio);
        fireIntensity.Add("easetype", iTween.EaseType.linear);
        fireIntensity.Add("time", duration);
        // iTween calls this callback by method name, so renaming UpdateFireRatio stops the tween
        // from reaching the fires.
        fireIntensity.Add("onupdate", "UpdateFireRatio");
        fireIntensity.Add("onupdatetarget", gameObject);

        iTween.ValueTo(gameObject, fireIntensity);
    }

    public void ActivateFireSFX(bool isActive)
    {
        if (m_FireLoop != null)
        {
            if (isActive)
            {
                AudioManager.Instance.PlayLoopingSFX(FIRE_LOOP_ID, m_FireLoop, AudioManager.Instance.SFXVolume, true);
            }
            else
            {
                AudioManager.Instance.StopLoopingSFX(FIRE_LOOP_ID, true);
            }
        }
    }

    protected void UpdateFireRatio(float ratio)
    {
        foreach (var fire in m_Fires)
        {
            fire.Ratio = ratio;
        }
    }
}
