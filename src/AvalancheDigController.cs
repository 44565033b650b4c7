/*
 * Runs the avalanche dig minigame's setup and ending. Setup waits for the human controller's init
 * callback, then spawns four humans needing help and only then runs the base setup. The outro
 * marks every human rescued, opens the garage, and after the garage reports open waits a
 * two-second pause-aware timer that ends in OnOutroCompleted.
 */
using UnityEngine;

public class AvalancheDigController: DigMinigameController
{
    protected const int HUMAN_COUNT = 4;
    protected const float OUTRO_TIME = 2.0f;

    [SerializeField]
    protected HumansController m_HumanController;
    [SerializeField]
    protected AvalancheGarage m_Garage;
    
    protected Timer m_OutroTimer = new Timer(OUTRO_TIME, false);

    public override void Initialize()
    {
        m_OutroTimer.m_OnDone = OnOutroCompleted;
        m_OutroTimer.IsHandlingPauseManager = true;

        m_HumanController.Init(OnInitCompleted);
    }

    protected virtual void Update()
    {
        // The outro timer only advances here, so OnOutroCompleted needs this component to keep
        // updating.
        m_OutroTimer.Update();
    }

    protected virtual void OnInitCompleted()
    {
        m_HumanController.Spawn(eHumanStateId.NEED_HELP_STATE, HUMAN_COUNT);
        // Base setup is deferred to this callback so the minigame starts with the humans already
        // spawned.
        base.Initialize();
    }

    public override void PlayOutro()
    {
        for (int i = 0; i < m_HumanController.Humans.Count; i++)
        {
            m_HumanController.Humans[i].SetCurrentState(eHumanStateId.RESCUED_STATE);
        }

        m_Garage.m_OnGarageOpened = OnGarageOpened;
        m_Garage.Open();
    }

    protected virtual void OnGarageOpened()
    {
        m_OutroTimer.Start();
    }
}
