/*
 * Finishes only when both the car's intro and the first morbot's intro have reported completion.
 * Each of them raises a callback that sets a flag, and UpdateState checks both flags every frame.
 */
using UnityEngine;

public class RaceMorbotsIntro : RaceIntro
{
    [SerializeField] protected MorbotsController m_Controller;
    [SerializeField] protected CarContext m_Car;

    private bool m_CarIntroCompleted;
    private bool m_MorbotIntroCompleted;

    public override void OnBegin()
    {
        base.OnBegin();
        (m_Car.GetState(eCarStateId.INTRO_STATE) as CarIntroState).m_OnCarIntroCompleted = OnCarIntroCompleted;
        m_Controller.Morbots[0].m_OnIntroCompleted = OnMorbotsIntroCompleted;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (m_MorbotIntroCompleted && m_CarIntroCompleted)
        {
            OnAllIntroCompleted();
        }
    }

    protected void OnMorbotsIntroCompleted()
    {
        m_Controller.Morbots[0].m_OnIntroCompleted = null;
        m_MorbotIntroCompleted = true;
    }

    protected void OnCarIntroCompleted()
    {
        (m_Car.GetState(eCarStateId.INTRO_STATE) as CarIntroState).m_OnCarIntroCompleted = null;
        m_CarIntroCompleted = true;
        // Morbot timers start only once the car is in place.
        m_Controller.InitializeTimers();
    }

    protected void OnAllIntroCompleted()
    {
        (m_Car.GetState(eCarStateId.INTRO_STATE) as CarIntroState).DoManualIntroCompletion();
        m_IsDone = true;
    }
}
