/*
 * Starts the avalanche once the passenger count reaches the number of humans, checked after the
 * base intro has handled each arrival at the car.
 */
using UnityEngine;


public class AvalancheRaceIntro : RaceIntro
{
    [SerializeField] protected Avalanche m_Avalanche;

    protected override void OnHumanReachedCar(object humanContext)
    {
        base.OnHumanReachedCar(humanContext);

        if (m_NumberOfPassengers >= m_HumanController.Humans.Count && m_Avalanche != null)
        {
            m_Avalanche.StartAvalanche();
        }
    }
}
