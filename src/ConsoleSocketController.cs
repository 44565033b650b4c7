/*
 * Drives a row of console sockets. Init fills the sockets with the completed disaster types,
 * except a disaster whose payoff is still pending. It shows either the FTUX set or the regular set
 * and hides the other. ShowDisasterSocket later gives the first empty socket of the active set a
 * newly completed disaster and passes that unit's completion back to the caller's action through
 * OnSocketAnimationCompleted. Init does its work only once, until Reset clears the flag and runs
 * it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleSocketController : MonoBehaviour
{
    [SerializeField]
    protected AlriLix m_BigLed_Unlit;
    [SerializeField]
    protected AlriLix m_BigLed_Lit;

    [SerializeField]
    protected List<ConsoleSocketUnit> m_ConsoleSocketUnits = new List<ConsoleSocketUnit>();
    [SerializeField]
    protected List<ConsoleSocketUnit> m_FTUXSocketUnits = new List<ConsoleSocketUnit>();

    /// <summary>
    /// Makes repeated Init calls do nothing; Reset sets it back to false so the sockets are rebuilt
    /// from the current manager state.
    /// </summary>
    protected bool m_IsInitialized;
    /// <summary>
    /// Holds the caller's callback for the socket animation in progress; each ShowDisasterSocket
    /// call overwrites it, so only the latest caller is notified.
    /// </summary>
    public System.Action m_OnConsoleSocketAnimationCompleted;

    public virtual void Init()
    {
        if (!m_IsInitialized)
        {
            // Each (re)initialization starts with the big LED unlit, so Reset also turns it off.
            m_BigLed_Lit.gameObject.SetActive(false);
            m_BigLed_Unlit.gameObject.SetActive(true);

            List<GameEnums.eDisasterType> completedDisasterTypes = DisasterManager.Instance.GetCompletedDisasterTypes();
            Disaster disasterInPayoff = DisasterManager.Instance.IsPayoffPossible();

            // The payoff disaster is left out of the list, so its socket starts empty (NONE) and
            // is the one ShowDisasterSocket will pick.
            RemoveDisasterInPayoffFromCompletedDisasterList(ref completedDisasterTypes, disasterInPayoff);

            if (DisasterManager.Instance.IsFTUXActive)
            {
                m_FTUXSocketUnits.ForEach(socketUnit =>
                {
                    socketUnit.gameObject.SetActive(false);
                });
                // There is one FTUX socket per FTUX disaster type, so m_FTUXSocketUnits must hold
                // at least that many entries or the indexing below throws.
                int nbBadges = DisasterManager.Instance.GetAllFTUXDisasterTypes().Count;
                for (int i = 0; i < nbBadges; i++)
                {
                    m_FTUXSocketUnits[i].gameObject.SetActive(true);
                    // Socket i gets completedDisasterTypes[i], or NONE past the end of the list;
                    // with 2 completed types and 3 badges, sockets 0 and 1 are filled and socket 2
                    // stays empty.
                    InitSocketUnit(completedDisasterTypes, i, m_FTUXSocketUnits);
                }
                m_ConsoleSocketUnits.ForEach(socketUnit =>
                {
                    socketUnit.gameObject.SetActive(false);
                });
            }
            else
            {
                m_ConsoleSocketUnits.ForEach(socketUnit =>
                {
                    socketUnit.gameObject.SetActive(true);
                });
                // Every regular socket is initialized, not only as many as there are completed
                // types; the rest get NONE.
                for (int i = 0; i < m_ConsoleSocketUnits.Count; i++)
                {
                    InitSocketUnit(completedDisasterTypes, i, m_ConsoleSocketUnits);
                }
                m_FTUXSocketUnits.ForEach(socketUnit =>
                {
                    socketUnit.gameObject.SetActive(false);
                });
            }
            m_IsInitialized = true;
        }
    }

	protected virtual void RemoveDisasterInPayoffFromCompletedDisasterList(ref List<GameEnums.eDisasterType> completedDisasterTypes, Disaster disasterInPayoff)
	{
		// With a null payoff, or a type that is not in the list, the list stays unchanged; Remove
		// drops only the first matching entry.
		if(disasterInPayoff != null && completedDisasterTypes.Contains(disasterInPayoff.DisasterType))
		{
			completedDisasterTypes.Remove(disasterInPayoff.DisasterType);
		}
	}

    public virtual void ShowDisasterSocket(GameEnums.eDisasterType completedDisaster, System.Action onSocketAnimationCompleted)
    {
        m_OnConsoleSocketAnimationCompleted = onSocketAnimationCompleted;
        // Chooses the same set that Init activated, based on the FTUX flag at the time of the
        // call.
        List<ConsoleSocketUnit> targetSocketUnits = DisasterManager.Instance.IsFTUXActive ? m_FTUXSocketUnits : m_ConsoleSocketUnits;
        for (int i = 0; i < targetSocketUnits.Count; i++)
        {
            // Fills the first socket still set to NONE; if no socket is empty, nothing is started
            // and the stored callback is never called.
            if (targetSocketUnits[i].Socket.DisasterType == GameEnums.eDisasterType.NONE)
            {
                // The unit is handed this controller's relay method rather than the caller's
                // action, so the caller is reached through the virtual OnSocketAnimationCompleted.
                targetSocketUnits[i].SetSocketDisaster(completedDisaster, OnSocketAnimationCompleted);
                break;
            }
        }
    }

    public virtual void ActivateBigLed(bool activate = true)
    {
        m_BigLed_Lit.gameObject.SetActive(activate);
        m_BigLed_Unlit.gameObject.SetActive(!activate);
    }

    /// <summary>
    /// Clearing the flag first is required, since Init returns at once while m_IsInitialized is
    /// true.
    /// </summary>
    public virtual void Reset()
    {
        m_IsInitialized = false;
        Init();
    }

	protected virtual void OnSocketAnimationCompleted()
	{
		if(m_OnConsoleSocketAnimationCompleted != null)
		{
			m_OnConsoleSocketAnimationCompleted();
		}
	}

    protected virtual void InitSocketUnit(List<GameEnums.eDisasterType> completedDisasterTypes, int index, List<ConsoleSocketUnit> consoleUnits)
    {
        // An index at or past the count of completed types gives NONE, which the unit shows as an
        // empty, unlit socket.
        consoleUnits[index].Init(index >= completedDisasterTypes.Count ? GameEnums.eDisasterType.NONE : completedDisasterTypes[index]);
    }
}
