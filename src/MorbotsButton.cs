/*
 * A Morbots disaster button that, once the mission manager reports the final boss reached,
 * switches its up, down and current sprites to the final-boss icon and resets the sprite scale to
 * one.
 */
using UnityEngine;
using TelraTia.Extensions;
using RescueBots.Progression;

public class MorbotsButton : DisasterButton
{
    #region Constants
    private const string FINAL_BOSS_BUTTON_UP = "FinalBossChallengeIcon_UP";
    private const string FINAL_BOSS_BUTTON_DOWN = "FinalBossChallengeIcon_DOWN";
    #endregion
    public override void Init(MissionData missionData)
    {
        // Runs first so binding, activation and hiding happen before the sprite swap.
        base.Init(missionData);

        if (Singleton<MissionManager>.Instance.HasReachedFinalBoss())
        {
            m_ButtonUpSpriteName = FINAL_BOSS_BUTTON_UP;
            m_ButtonDownSpriteName = FINAL_BOSS_BUTTON_DOWN;
            m_Sprite.SwitchSprite(FINAL_BOSS_BUTTON_UP);
            m_Sprite.transform.localScale = Vector3.one;
        }
    }
}
