using UnityEngine;

/// <summary>
/// Intro state for the avalanche dig; it only adds the garage sound hint on top of the shared
/// intro.
/// </summary>
public class AvalancheDigMinigameIntroState : DigMinigameIntroState
{
    [SerializeField]
    protected AvalancheGarage m_Garage;

    protected override void PlayIntroVO()
    {
        // This is called by DigMinigameIntroState before OnIntroVOCompleted
        // The OnIntroVOCompleted / OnBegin override should be used for the majority of the intro process
        base.PlayIntroVO();

        // Runs after the base voice line has been started, so the hint shows while the line plays.
        m_Garage.ShowSoundHint();
    }
}
