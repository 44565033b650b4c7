/*
 * Runs after an island is saved. It sets the next state to MORROCO_APPEARING_STATE, plays a voice
 * line when VO is enabled and waits for it to end. It then runs a two-second timer before marking
 * itself done; with VO disabled it goes straight to the timer.
 */
using UnityEngine;

public class MainMenuIslandSavedState : MainMenuState
{
    protected const float ISLAND_TIME = 2f;

    /// <summary>
    /// The timer only advances in UpdateState, so the two seconds count only while this state is
    /// being updated.
    /// </summary>
    protected Timer m_IslandTimer = new Timer(ISLAND_TIME);

    public override void UpdateState()
    {
        base.UpdateState();
        m_IslandTimer.Update();
    }

    public override void OnBegin()
    {
        base.OnBegin();

        m_NextStateID = eMainMenuStateId.MORROCO_APPEARING_STATE;
        if (!AudioManager.Instance.IsVOEnabled)
        {
            OnVOsDone();
            // The return skips PlayVO and the wait coroutine, so OnVOsDone runs exactly once.
            return;
        }
        PlayVO();
        StartCoroutine(GenericFunctions.WaitForVOEnded(OnVOsDone, 1f));
    }

    protected virtual void PlayVO()
    {
        SingletonComponent<CodyController>.Instance.Play("MAIN_MENU_ISLAND_SAVED", CodyController.eAnimationType.ShowingSomething, true, false);
    }

    protected virtual void OnVOsDone()
    {
        // The callback is set before Start, so the timer's completion always sets m_IsDone.
        m_IslandTimer.m_OnDone = () => { m_IsDone = true; };
        m_IslandTimer.Start();
    }
}
