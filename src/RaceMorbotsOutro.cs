/*
 * Starts the morbots' outro and plays a payoff voice line, then runs the shared race outro
 * sequence.
 */
using UnityEngine;

public class RaceMorbotsOutro : RaceOutro
{
    [SerializeField] protected MorbotsController    m_MorbotsController;    

    protected override void PlayOutro()
    {         
        m_MorbotsController.StartOutro();
        CodyController.Instance.Play(new CodyController.sCodyVOData("PAYOFF_MG_CH_01"), CodyController.eAnimationType.Idle, true, true);      
        base.PlayOutro();
    }
}
