/*
 * Runs the spray minigame: touches inside the spray zone aim the heatwave robot, the spot under
 * the finger loses intensity, and a spot left behind regains it. Spot callbacks drive progress:
 * when every spot reaches 0, the current minigame state is marked done, and each max report starts
 * the fire ambience and the hint timer. Initialize must run before PlayIntro and touch handling,
 * because it caches the camera, loads the put-out clips, hooks the level-0 and spread callbacks
 * and calls the heatwave context's Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using sCodyVOData = CodyController.sCodyVOData;
using eAnimationType = CodyController.eAnimationType;

public class SprayController : MinigameController
{
    #region Serialized Fields
    [SerializeField] protected List<SpraySpot> m_SpraySpots = new List<SpraySpot>();
    [SerializeField] protected HeatwaveSprayContext m_HeatwaveContext;
    [SerializeField] protected Collider2D m_SprayZone;
    [SerializeField] protected List<AudioClip> m_AMB_sfx = new List<AudioClip>();
    [SerializeField] protected TapHint m_Hint;
    #endregion

    #region Constants
    /// <summary>
    /// Multiplies the spot-to-robot distance into the first spray speed of a touch, e.g. a distance
    /// of 500 gives 2.0.
    /// </summary>
    protected const float SPRAY_SPEED = 0.004f;
    protected const float TIME_OF_HINT = 10.0f;
    /// <summary>
    /// FireIsSpreading plays its voice line on every fifth spread.
    /// </summary>
    protected const int NB_FIRE_SPREAD_FOR_VO = 5;
    #endregion

    #region Protected Fields
    protected SpraySpot m_CurrentSpraySpot;
    protected Timer m_HintTimer = new Timer(TIME_OF_HINT, false);
    /// <summary>
    /// True from the start of a touch until the first Spray call after it, and only that call gets
    /// a non-zero speed.
    /// </summary>
    protected bool m_TouchBegan;
    protected int m_FireSpread;
    /// <summary>
    /// Counts the spots put out; every third one triggers the congratulation lines.
    /// </summary>
    protected int m_NbReachedintensity0Spot;

    protected string[] m_FIRE_PUT_OUT = new string[] { "TRBGRH_HS_FirePutOut_1", "TRBGRH_HS_FirePutOut_1", "TRBGRH_HS_FirePutOut_1" };
    /// <summary>
    /// Filled in Initialize with the three clips of the "FireDecreassingSFX" loop that plays while
    /// a spot is being put out.
    /// </summary>
    protected AudioClip[] m_FireDecreassingLoopSFX = new AudioClip[3];
    #endregion

    #region Private Fields
    private MiniGameCameraHandler m_CameraHandler;
    private Camera m_Camera;
    #endregion

    #region Unity Methods
    protected virtual void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            m_HintTimer.Update();

            // Guarding the count avoids a division by zero; the average ratio sets the camera
            // colour, e.g. ratios 1, 1, 0.5 and 0 give 2.5 / 4 = 0.625.
            if (m_CameraHandler != null && m_SpraySpots.Count > 0)
            {
                m_CameraHandler.UpdateColorOnRatio(AllSprayRatio() / m_SpraySpots.Count, 0.0f);
            }
        }
    }
    #endregion

    #region Interface
    public override void PlayIntro()
    {
        base.PlayIntro();

        foreach (var item in m_SpraySpots)
        {
            // Max callbacks are hooked here at intro, while the level-0 and spread callbacks are
            // hooked in Initialize.
            item.m_OnIntensityReachLevelMax = OnIntensityReachLevelMax;
        }

        m_HeatwaveContext.SetCurrentState(eHeatwaveSprayStateId.INTRO_STATE);
    }


    public override void Initialize()
    {
        base.Initialize();

        m_CameraHandler = MiniGameCameraHandler.Instance;
        m_Camera = MiniGameCameraHandler.MainCamera;
        m_FireDecreassingLoopSFX[0] = AudioManager.Instance.FindSFX("TRBGRH_HS_OnTarget_START");
        m_FireDecreassingLoopSFX[1] = AudioManager.Instance.FindSFX("TRBGRH_HS_OnTarget_LOOP");
        m_FireDecreassingLoopSFX[2] = AudioManager.Instance.FindSFX("TRBGRH_HS_OnTarget_END");

        foreach (var item in m_SpraySpots)
        {
            item.m_OnIntensityReachLevel0 = OnIntensityReachLevel0;

            if (item is FireSpot)
            {
                (item as FireSpot).m_OnfireSpread = FireIsSpreading;
            }

        }

        m_HeatwaveContext.Init();
    }


    public virtual void UnRegisterSpraySpot()
    {
        foreach (var c in m_SpraySpots)
        {
            // Cleared once every spot is out, so later level-0 reports cannot finish the state
            // again.
            c.m_OnIntensityReachLevel0 = null;
        }
    }


    public override void PlayOutro()
    {
        base.PlayOutro();

        MinigameController.Instance.DisableTouches();
        TouchManager.Instance.CancelAllTouches();
        ((m_HeatwaveContext.GetState(eHeatwaveSprayStateId.PAYOFF_STATE) as HeatwaveSprayPayoffState)).m_OnPayoffDone = OnOutroDone;
        m_HeatwaveContext.SetCurrentState(eHeatwaveSprayStateId.PAYOFF_STATE);
    }


    public virtual SpraySpot IsFingerOnSpraySpot(Vector2 screenPosition)
    {
        var worldPos = m_Camera.ScreenToWorldPoint(screenPosition);
        // Returns the first spot in list order whose bounds contain the point, so with overlapping
        // spots the earlier one wins; returns null when none does.
        foreach (var c in m_SpraySpots)
        {
            if (c.IsInBounds(worldPos))
            {
                return c;
            }
        }

        return null;
    }


    public virtual void OnOutroDone()
    {
        m_MinigameContext.CurrentState.IsDone = true;
    }


    public virtual void OnIntensityReachLevel0(SpraySpot spot)
    {
        // The sound and the count apply only to spots with IntensityStop set; the third, sixth and
        // ninth counted spots trigger CallSprayCongratVOs.
        if (spot.IntensityStop)
        {
            AudioManager.Instance.PlayRandomSFX(m_FIRE_PUT_OUT, false, 0.0f);

            if (++m_NbReachedintensity0Spot % 3 == 0)
            {
                CallSprayCongratVOs();
            }
        }

        if (HaveAllSpraySpotsReachedLevel0())
        {
            m_MinigameContext.CurrentState.IsDone = true;

            UnRegisterSpraySpot();
            SetHeatwaveIdleState();
            m_HintTimer.Stop();
            AudioManager.Instance.StopLoopingSFX("Fire", _isSmoothStop: true);
        }
    }


    public virtual void OnIntensityReachLevelMax()
    {
        // Once every spot is at max, all max callbacks are cleared and this method is no longer
        // called.
        if (HaveAllSpraySpotsReachedLevelMax())
        {
            foreach (var c in m_SpraySpots)
            {
                c.m_OnIntensityReachLevelMax = null;
            }
        }

        // The ambience loop takes three clips; the IsLoopingSFXPlaying check keeps later max
        // reports from restarting it.
        if (m_AMB_sfx.Count == 3 && !AudioManager.Instance.IsLoopingSFXPlaying("Fire"))
        {
            AudioManager.Instance.PlayLoopingSFX("Fire",  m_AMB_sfx[0], m_AMB_sfx[1], m_AMB_sfx[2], 1, true);
        }

        // From here on, each time the hint timer finishes it runs InitateHint.
        m_HintTimer.m_OnDone = InitateHint;
        m_HintTimer.Start();
    }


    public override bool OnTouchBegan(TouchEvent evt)
    {
        // The base result is kept so the next Spray call knows the touch has just begun.
        m_TouchBegan = base.OnTouchBegan(evt);

        var pos = new Vector2(evt.position.x, evt.position.y);
        var worldPos = m_Camera.ScreenToWorldPoint(pos);
        // The target sprite follows the finger but keeps its own z.
        m_HeatwaveContext.Target.transform.position = new Vector3(worldPos.x, worldPos.y, m_HeatwaveContext.Target.transform.position.z);

        // Hints are stopped while the finger is down, and OnTouchEnded restarts the timer.
        m_HintTimer.Stop();

        return m_TouchBegan;
    }


    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);

        var pos = new Vector2(evt.position.x, evt.position.y);
        var worldPos = m_Camera.ScreenToWorldPoint(pos);

        // Outside the zone collider, the robot goes idle and the current spot starts regaining
        // intensity.
        if (m_SprayZone.OverlapPoint(worldPos))
        {
            Spray(evt);
        }
        else
        {
            StopSpray();
        }        

        m_HeatwaveContext.Target.transform.position = new Vector3(worldPos.x, worldPos.y, m_HeatwaveContext.Target.transform.position.z);
    }


    public override void OnTouchEnded(TouchEvent evt)
    {
        base.OnTouchEnded(evt);


        m_HeatwaveContext.Target.gameObject.SetActive(false);

        StopSpray();
        // Hints restart only while some spot still has intensity left.
        if (!HaveAllSpraySpotsReachedLevel0())
        {
            m_HintTimer.Start();
        }

        AudioManager.Instance.StopLoopingSFX("FireDecreassingSFX", false);
    }
    #endregion

    #region Protected Methods
    public virtual void InitateHint()
    {
        if (m_Hint != null)
        {
            // Hints point only at spots at full intensity; when there are none, no hint shows, but
            // the voice line still plays and the timer still restarts.
            var index = GetRandomActiveSpraySpotIndex();
            if (index >= 0)
            {
                m_Hint.StartHint(m_SpraySpots[index].transform.position);
            }
        }

        PlayInactiveVo();
        m_HintTimer.Start();
    }


    public virtual void OnIntroRobotAnimationDone()
    {
        m_MinigameContext.ProceedToNextState();
    }


    protected virtual void Spray(TouchEvent evt)
    {        
        SetHeatwaveSprayingState();

        var spot = IsFingerOnSpraySpot(evt.position);
        if (spot != null)
        {
            // The put-out loop plays only while a spot has started, but not finished, losing
            // intensity.
            if (spot.IntensityStart && !spot.IntensityStop)
            {
                AudioManager.Instance.PlayLoopingSFX("FireDecreassingSFX", m_FireDecreassingLoopSFX[0], m_FireDecreassingLoopSFX[1], m_FireDecreassingLoopSFX[2], 1.0f, false);
            }

            // Switching to another spot lets the previous one regain intensity.
            if (m_CurrentSpraySpot != null && m_CurrentSpraySpot != spot)
            { 
                m_CurrentSpraySpot.IncreasingIntensity(false);
            }

            m_CurrentSpraySpot = spot;
            float speed = 0.0f;

            // Only the first Spray call of a touch gets a distance-based speed; later moves in the
            // same touch pass 0.
            if (m_TouchBegan)
            {
                speed = Vector3.Distance(m_CurrentSpraySpot.transform.position, m_HeatwaveContext.transform.position) * SPRAY_SPEED;
            }
        
            m_CurrentSpraySpot.DecreasingIntensity(speed);
        }
        else
        {
            AudioManager.Instance.StopLoopingSFX("FireDecreassingSFX", false);

            if (m_CurrentSpraySpot != null)
            {
                m_CurrentSpraySpot.IncreasingIntensity(false);
            }
        }


        m_Hint.StopHint();
        m_HeatwaveContext.OnTouchMoved(evt);
        m_TouchBegan = false;
    }


    protected virtual void SetHeatwaveSprayingState()
    {
        // The check avoids re-entering the current state, which would also fire the context's
        // m_OnStateChange.
        if (m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.SPRAYING_STATE)
        {
            m_HeatwaveContext.SetCurrentState(eHeatwaveSprayStateId.SPRAYING_STATE);
        }
    }


    protected virtual void SetHeatwaveIdleState()
    {
        if (m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.IDLE_STATE)
        {
            m_HeatwaveContext.SetCurrentState(eHeatwaveSprayStateId.IDLE_STATE);
        }
    }


    protected virtual void StopSpray()
    {
        // The last spot sprayed regains intensity; the reference is kept, so a later stop repeats
        // this call on the same spot.
        if (m_CurrentSpraySpot != null)
        {
            m_CurrentSpraySpot.IncreasingIntensity(false);
        }

        SetHeatwaveIdleState();
    }


    protected virtual bool HaveAllSpraySpotsReachedLevel0()
    {
        foreach (var c in m_SpraySpots)
        {
            // Uses an exact comparison; an empty spot list counts as all at level 0.
            if (c.IntensityRatio != 0)
            {
                return false;
            }
        }

        return true;
    }


    protected virtual bool HaveAllSpraySpotsReachedLevelMax()
    {
        foreach (var c in m_SpraySpots)
        {
            // Every ratio must be exactly 1; an empty list counts as all at max.
            if (c.IntensityRatio != 1.0f)
            {
                return false;
            }
        }

        return true;
    }


    protected virtual int GetRandomActiveSpraySpotIndex()
    {
        List<int> m_CandidatesIndexes = new List<int>();

        for (int i = 0; i < m_SpraySpots.Count; ++i)
        {
            if (m_SpraySpots[i].IntensityRatio == 1.0f)
            {
                m_CandidatesIndexes.Add(i);
            }
        }

        if (m_CandidatesIndexes.Count > 0)
        {
            // Picks uniformly among full spots: if spots 1 and 3 are full, the candidates are [1,
            // 3] and Random.Range(0, 2) returns 0 or 1, giving index 1 or 3. Returns -1 when no
            // spot is full.
            var index = UnityEngine.Random.Range(0, m_CandidatesIndexes.Count);
            return m_CandidatesIndexes[index];
        }

        return -1;
    }


    protected void FireIsSpreading()
    {
        m_FireSpread++;

        // Fires on the 5th, 10th, 15th spread, and so on.
        if (m_FireSpread % NB_FIRE_SPREAD_FOR_VO == 0)
        {
            SingletonComponent<CodyController>.Instance.Play(new sCodyVOData("TUTO_HW_SPRAY_04"), eAnimationType.Idle, false, true);
        }
    }


    protected virtual float AllSprayRatio()
    {
        float ratio = 0.0f;

        for (int i = 0; i < m_SpraySpots.Count; ++i)
        {
            // Returns a sum, not an average; Update divides it by the spot count.
            ratio += m_SpraySpots[i].IntensityRatio;
        }

        return ratio;
    }


    protected void PlayInactiveVo()
    {
        string[] inactiveVos = new string[] { "TUTO_HW_SPRAY_02", "TUTO_HW_SPRAY_03", "TUTO_HW_SPRAY_05" };

        // The three ids go to CodyController as one array.
        SingletonComponent<CodyController>.Instance.Play(inactiveVos, eAnimationType.Idle, false, true);
    }


    protected virtual void CallSprayCongratVOs()
    {
        // Passes the whole shared congratulation list as an array.
        SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_CongratulationVOs.ToArray(), eAnimationType.Idle, true, true);
    }
    #endregion
}
