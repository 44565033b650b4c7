/*
 * Ends the race in one of three ways. The end-slice types wait until the speed ratio reaches 1,
 * accelerating each frame, before PlayOutro runs. PlayOutro triggers the track's end slice; once
 * it appears, or right away for OUT_OF_SCREEN, the car drives off and a tween slows the scene to
 * zero. When the tween completes, the track, spawner and particles stop. The car outro state's
 * callback then completes the outro.
 */
using UnityEngine;
using System.Collections;

public class RaceOutro : MinigameOutroState
{
    public enum eRaceOutroType
    {
        OUT_OF_SCREEN,
        STOP_AT_END_SLICE,
        RACE_PAST_END_SLICE
    }

    [SerializeField] protected eRaceOutroType   m_RaceOutroType;
    [SerializeField] protected float            m_SlowDownSpeed = 2f;

    /// <summary>
    /// Set in PlayOutro. It stops UpdateState from accelerating any further.
    /// </summary>
    private bool m_HasReachedMaxSpeed;
    private SpeedController m_SpeedController;

    public override void OnBegin()
    {
        m_SpeedController = (m_MinigameContext.MinigameController as RaceController).CurrentSpeedController;

        if (m_RaceOutroType == eRaceOutroType.RACE_PAST_END_SLICE || m_RaceOutroType == eRaceOutroType.STOP_AT_END_SLICE)
        {
            // Only an exact 1f counts as already at max speed. Otherwise PlayOutro waits for the
            // speed controller's callback.
            if (m_SpeedController.CurrentSpeedRatio == 1f)
            {
                PlayOutro();
            }
            else
            {
                m_SpeedController.m_OnReachedMaxSpeedRatio = PlayOutro;
            }
        }
        else
        {
            PlayOutro();            
        }
    }

    public override void UpdateState()
    {
        // Until the car is in its outro state, each frame switches it there and skips the rest of
        // the update.
        if ((m_MinigameContext.MinigameController as RaceController).CarContext.CurrentState.StateId != eCarStateId.OUTRO_STATE)
        {
            (m_MinigameContext.MinigameController as RaceController).CarContext.SetCurrentState(eCarStateId.OUTRO_STATE);
            return;
        }

        base.UpdateState();
        
        if (m_HasReachedMaxSpeed)
        {
            return;
        }

        // Pushes speed toward max so that the end-slice types eventually receive the max-speed
        // callback.
        m_SpeedController.Accelerate(0.5f);
    }

    protected virtual void PlayOutro()
    {
        // Clearing the callback keeps it from firing PlayOutro a second time.
        m_SpeedController.m_OnReachedMaxSpeedRatio = null;
        m_HasReachedMaxSpeed = true;

        (m_MinigameContext.MinigameController as RaceController).CarContext.SetCurrentState(eCarStateId.OUTRO_STATE);

        if (m_RaceOutroType == eRaceOutroType.RACE_PAST_END_SLICE || m_RaceOutroType == eRaceOutroType.STOP_AT_END_SLICE)
        {
            (m_MinigameContext.MinigameController as RaceController).TrackController.TriggerEndSliceGroup(OnEndSliceAppears);
            (m_MinigameContext.MinigameController as RaceController).SetObjectsSpeedRatio((m_MinigameContext.MinigameController as RaceController).CurrentSpeedController.CurrentSpeedRatio);
        }
        else if (m_RaceOutroType == eRaceOutroType.OUT_OF_SCREEN)
        {
            (m_MinigameContext.MinigameController as RaceController).TrackController.TriggerEndSliceGroup(null);
            ((m_MinigameContext.MinigameController as RaceController).CarContext.GetState(eCarStateId.OUTRO_STATE) as CarOutroState).m_OnCarOutroCompleted = OnOutroCompleted;
            ((m_MinigameContext.MinigameController as RaceController).CarContext.GetState(eCarStateId.OUTRO_STATE) as CarOutroState).MoveOutOfScreen();
            SlowDownSceneVelocity();
        }

		// Boss fights skip this voice line. Otherwise the line chosen depends on whether any
		// obstacle was hit.
		if(!MissionManager.Instance.CurrentMission.IsBossFight)
		{
			if((MinigameController.Instance as RaceController).NbObstaclesHit > 0)
			{
				CodyController.Instance.Play("ACHIEVEMENT_OBSTACLES_01", CodyController.eAnimationType.Idle, false, true);
			}
			else
			{
				CodyController.Instance.Play("ACHIEVEMENT_OBSTACLES_00", CodyController.eAnimationType.Idle, false, true);
			}
		}

        // base.OnBegin runs here rather than in OnBegin, so the base setup happens only once the
        // outro actually plays.
        base.OnBegin();
    }

    protected virtual void OnEndSliceAppears(TrackSlice slice)
    {
        ((m_MinigameContext.MinigameController as RaceController).CarContext.GetState(eCarStateId.OUTRO_STATE) as CarOutroState).m_OnCarOutroCompleted = OnOutroCompleted;
        ((m_MinigameContext.MinigameController as RaceController).CarContext.GetState(eCarStateId.OUTRO_STATE) as CarOutroState).MoveOutOfScreen();
        SlowDownSceneVelocity();
    }

    /// <summary>
    /// The callback is cleared after the base completion runs.
    /// </summary>
    protected override void OnOutroCompleted()
    {
        base.OnOutroCompleted();
        ((m_MinigameContext.MinigameController as RaceController).CarContext.GetState(eCarStateId.OUTRO_STATE) as CarOutroState).m_OnCarOutroCompleted = null;
    }

    protected void SlowDownSceneVelocity()
    {
        float currentVelocityRatio = (m_MinigameContext.MinigameController as RaceController).CarContext.CurrentSpeedController.CurrentSpeedRatio;

        Hashtable args = new Hashtable();
        // m_SlowDownSpeed is the tween's duration in seconds. For example, a ratio of 0.8 falls to
        // 0 over 2 seconds with the default.
        args.Add("time", m_SlowDownSpeed);
        args.Add("from", currentVelocityRatio);
        args.Add("to", 0f);
        args.Add("onupdate", "OnSlowDownUpdate");
        args.Add("onupdatetarget", gameObject);
        args.Add("oncomplete", "OnSlowDownComplete");
        args.Add("oncompletetarget", gameObject);

        iTween.ValueTo(gameObject, args);
    }

    /// <summary>
    /// Both the bullet-time multiplier and the speed ratio follow the tweened value.
    /// </summary>
    protected void OnSlowDownUpdate(float velocityValue)
    {
        (m_MinigameContext.MinigameController as RaceController).CarContext.CurrentSpeedController.BulletTimeMultiplier = velocityValue;
        (m_MinigameContext.MinigameController as RaceController).CarContext.CurrentSpeedController.CurrentSpeedRatio = velocityValue;
    }

    /// <summary>
    /// Runs when speed reaches zero, halting all remaining scene motion and effects.
    /// </summary>
    protected void OnSlowDownComplete()
    {
        (m_MinigameContext.MinigameController as RaceController).TrackController.StopTrackMouvement();
        (m_MinigameContext.MinigameController as RaceController).ObstacleSpawner.Stop();
        (m_MinigameContext.MinigameController as RaceController).CarContext.VfxHandler.StopParticleSystems();
    }
}
