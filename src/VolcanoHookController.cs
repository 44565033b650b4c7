/*
 * Hook minigame variant with civilians. Initialize first initializes the humans controller and
 * defers the base setup to its completion callback, which spawns 2 humans in the need-help state.
 * A looping sound effect and a pause-aware 12-second timer run from initialization; each time the
 * timer fires, a random unrescued human calls for help. Finishing all objectives rescues every
 * human and stops both the sound and the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class VolcanoHookController : HookController
{
    protected const int HUMAN_COUNT = 2;
    protected const float CIVILIANS_HINT_TIME = 12f; // In secoinds

    #region Variables

    [SerializeField]
    protected HumansController m_HumanController;
    public List<HumanContext> Humans
    {
        get { return m_HumanController.Humans; }
    }

    protected Timer m_CiviliansVOTimer = new Timer(CIVILIANS_HINT_TIME);

    #endregion

    #region MonoBehaviour methods

    protected override void Update()
    {
        // Call base method
        base.Update();

        m_CiviliansVOTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Guards against the audio manager already being gone during teardown.
        if (!AudioManager.IsInstanceNull)
            AudioManager.Instance.StopLoopingSFX("TRBGRH_BH_FlobsterCrawl_LOOP");
    }
    #endregion

    #region HookController implementation

    public override void Initialize()
    {
        // The base Initialize runs later, in OnInitCompleted, so the progression bar and the hint
        // timer wait for the humans controller.
        m_HumanController.Init(OnInitCompleted);

        AudioManager.Instance.PlayLoopingSFX("TRBGRH_BH_FlobsterCrawl_LOOP", "TRBGRH_BH_FlobsterCrawl_LOOP");

        m_CiviliansVOTimer.IsHandlingPauseManager = true;
        m_CiviliansVOTimer.m_OnDone = OnCiviliansVOTimerDone;
        m_CiviliansVOTimer.Start();
    }

    public override void OnObjectiveAccomplished()
    {
        // Call base method
        base.OnObjectiveAccomplished();

        // Change the humans state if we completed all objectives
        if (AreAllObjectivesAccomplished())
        {
            // The base call has already marked the minigame done; this second check only decides
            // whether to rescue the humans.
            foreach (HumanContext humanContext in m_HumanController.Humans)
            {
                humanContext.OnRescued();
                humanContext.SetCurrentState(eHumanStateId.RESCUED_STATE);
            }

            AudioManager.Instance.StopLoopingSFX("TRBGRH_BH_FlobsterCrawl_LOOP", true);
            m_CiviliansVOTimer.Stop();
        }
    }
    #endregion

    #region Publics and Internals

    protected virtual void OnInitCompleted()
    {
        // Spawn humans
        m_HumanController.Spawn(eHumanStateId.NEED_HELP_STATE, HUMAN_COUNT);

        // Init the progresssion bar
        base.Initialize();
    }
    #endregion

    #region Civilians VO
    protected virtual void OnCiviliansVOTimerDone()
    {
        List<HumanContext> allUnRescuedSpawedHumans = m_HumanController.GetAllUnRescuedSpawedHuman();
        if (allUnRescuedSpawedHumans.Count > 0)
        {
            // The integer Range excludes its upper bound, so with 3 humans the index is 0, 1 or 2.
            // The timer is restarted only while someone is unrescued, so the help calls stop once
            // everyone is rescued.
            int randomIndex = UnityEngine.Random.Range(0, allUnRescuedSpawedHumans.Count);
            if (!VOController.Instance.IsVOPlaying)
                allUnRescuedSpawedHumans[randomIndex].PlayHelpVO();

            // Restart the timer
            m_CiviliansVOTimer.Start();
        }
    }
    #endregion
}
