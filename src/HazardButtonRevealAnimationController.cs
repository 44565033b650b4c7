/*
 * Shows a hazard button's reveal animation, picking one of six clips from the hazard's completion
 * count and enabling the child object whose name matches the hazard type's icon string. Init must
 * run before PlayRevealAnimation, since it sets the index used for both the clip list and the
 * voice-over list; later Init calls are ignored. With PlayAnim set, the clip plays with a
 * voice-over and a one-shot callback fires after the clip's length; otherwise the clip is held on
 * its last frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class HazardButtonRevealAnimationController : MonoBehaviour {
    /// <summary>
    /// Values are matched against child object names in ActivateIcon; any hazard type passed to
    /// Init needs an entry here, or the dictionary indexer throws.
    /// </summary>
    public static Dictionary<GameEnums.eHazardType, string> HAZARD_TYPE_TO_BOT_ICON = new Dictionary<GameEnums.eHazardType, string> {
        {GameEnums.eHazardType.LADDER, "HeatwaveTruck"},
        {GameEnums.eHazardType.SPRAY, "Heatwave"},
        {GameEnums.eHazardType.RACE, "ChaseCar"},
        {GameEnums.eHazardType.SEARCH, "Chase"},
        {GameEnums.eHazardType.LIFT, "BladesCopter"},
        {GameEnums.eHazardType.HOOK, "Blade"},
        {GameEnums.eHazardType.DIG, "BoulderDozer"},
        {GameEnums.eHazardType.SONAR, "Boulder"}
    };

    /// <summary>
    /// Indexed by the same completion level as m_AnimationClips, so both lists need six entries.
    /// </summary>
    protected static readonly string[] MEDAL_VOS = new[] {
         "MEDAL_BRONZE", "MEDAL_SILVER", "MEDAL_SILVER", "MEDAL_SILVER", "MEDAL_GOLD", "MEDAL_ENERGON"
    };
    
    protected Animation m_Animation;

    private int m_CompletionLevel;

    private GameEnums.eHazardType m_HazardType;
    private readonly List<string> m_AnimationClips = new List<string> {
        "First Step",
        "Second Step",
        "Thrid Step",
        "fourth Step",
        "fifth Step",
        "Sixth Step"
    };

    private StoppableCoroutine m_AnimationTimerCoroutine;

    private bool m_Initialized;

    public Action OnRevealAnimationCompleted { get; set; }

    public int CurrentAnimationIndex { get { return m_CompletionLevel; } }
    
    
    /// <summary>
    /// The object stays hidden until PlayRevealAnimation activates it.
    /// </summary>
    private void Start() {
        m_Animation = GetComponentInChildren<Animation>();
        gameObject.SetActive(false);
    }

    private void OnDestroy() {
        if (m_AnimationTimerCoroutine != null) {
            m_AnimationTimerCoroutine.Stop();
            m_AnimationTimerCoroutine = null;
        }
        OnRevealAnimationCompleted = null;
    }

    public virtual void Init(Hazard hazard) {
        if (!m_Initialized) {
            // A CompletionCount of 1 gives index 0, 0 or less also gives 0, and 9 gives 5, the
            // last clip.
            m_CompletionLevel = Mathf.Clamp(hazard.CompletionCount - 1, 0, m_AnimationClips.Count - 1);
            m_HazardType = hazard.HazardType;
            ActivateIcon();
            m_Initialized = true;
        }
        
    }

    public virtual void PlayRevealAnimation( bool PlayAnim = false, Action onRevealAnimationDone = null) {
        gameObject.SetActive(true);
        m_Animation.gameObject.SetActive(true);
        if (PlayAnim) {
            PlayVO();
            m_Animation.Play(m_AnimationClips[m_CompletionLevel]);
            // The 0.1 s margin lets the clip finish first; storing the callback after this is fine
            // because the coroutine reads it only after the wait.
            m_AnimationTimerCoroutine = this.StartStoppableCoroutine(WaitForCompletedAnimation(m_Animation[m_AnimationClips[m_CompletionLevel]].length + 0.1f), true);
            OnRevealAnimationCompleted = onRevealAnimationDone;
        } else {
            // Speed 0 at normalized time 1 poses the clip on its final frame without animating.
            m_Animation[m_AnimationClips[m_CompletionLevel]].speed = 0;
            m_Animation[m_AnimationClips[m_CompletionLevel]].normalizedTime = 1;
            m_Animation.Play(m_AnimationClips[m_CompletionLevel]);
        }
    }

    protected virtual void ActivateIcon() {
        Transform[] objects = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < objects.Length; i++) {
            if (HAZARD_TYPE_TO_BOT_ICON[m_HazardType] == objects[i].name) {
                objects[i].gameObject.SetActive(true);
            }
        }
    }

    protected virtual void PlayVO() {
        SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData(MEDAL_VOS[m_CompletionLevel]), CodyController.eAnimationType.Idle, false, true);
    }

    private IEnumerator WaitForCompletedAnimation(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // Cleared after invoking, so each stored callback fires once.
        if (OnRevealAnimationCompleted != null) {
            OnRevealAnimationCompleted.Invoke();
            OnRevealAnimationCompleted = null;
        }
    }
}
