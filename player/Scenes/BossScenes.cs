// The boss's intro scene: the Morbots intro video (the final boss's own when the mission is the final boss), then the roll-out to the hazard map.
using TelraTia.VideoResources;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Scenes
{
    static partial void RegisterBossScenes()
    {
        SceneManager.RegisterScene("MorbotsIntro", () => Add<MorbotsIntroVideoView>(Go("MorbotsIntro"), "m_VideoResource", Resources.Load<VideoResource>("Videos/MorbotsIntro"),
            "m_FinalBossFightMorbotsIntro", Resources.Load<VideoResource>("Videos/FinalBossFightMorbotsIntro"), "m_ActionKey", "GO_TO_ROLL_OUT"));
    }
}
