using UnityEngine;
using Xunit;

/// <summary>
/// The Ladder minigame from the start program's start, by a player who bought Heatwave and is past the first-time team
/// (two missions done): the active mission VOLCANO [LADDER HOOK], played with Heatwave and Blades. Screen points are
/// those of a 1920x1080 screen; the view stays on the level's bottom (world = screen - (960, 540)).
/// </summary>
public class LadderTests
{
    const string THIRD_MISSION = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2,\\\"BossCountdown\\\":-1,\\\"ActiveMissions\\\":[{"
        + "\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"Requirements\\\":[\\\"LADDER\\\",\\\"HOOK\\\"]}]}\"}";
    // VOLCANO's button (world -600, 100), the team, the ladder on the hazard map, the slider, and the truck backing in.
    const string TO_LADDER = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Heatwave\nwait 2\npress Blades\nwait 2\npress Play\nwait 3\n"
        + "press Hazard1\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 8\n";
    // The finger held for 3 s, ending on a window: the ladder reaches it before the release. The humans wait at world
    // (-100, 100), (300, -100) and (600, 100).
    const string RESCUE_2 = "drag 1230 440 1260 440 3\nwait 4\n";
    const string RESCUE_1 = "drag 830 640 860 640 3\nwait 4\n";
    const string RESCUE_3 = "drag 1530 640 1560 640 3\nwait 4\n";
    const string LEVEL = "MiniGame/Minigame/VOLCANO_LADDER/";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder(THIRD_MISSION);
        return PaidPlayer.Run(data, TO_LADDER + commands, "HEATWAVE");
    }

    [Fact]
    public void LadderingEveryHumanDownCompletesTheLadderOnTheHazardMap()
    {
        string output = Play("show\n" + RESCUE_2 + "show\n" + RESCUE_1 + "drag 1530 640 1560 640 3\nshow\nwait 10\npress Hazard1\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("press Heatwave: fired", output);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Ladder, Disaster: Volcano}", output);
        Assert.Equal(4, screens.Length);
        for (int i = 1; i <= 3; i++)
        {
            Assert.Contains(LEVEL + "Humans/Anchor" + i + "/Human", screens[1]);
        }
        Assert.Contains(LEVEL + "SafeSpot/Human \"\"", screens[2]);
        Assert.Contains(LEVEL + "Humans/Anchor1/Human", screens[2]);
        Assert.Contains(LEVEL + "Heatwave/Ladder/Division2/Top/Human", screens[3]);
        Assert.DoesNotContain(LEVEL + "Humans/Anchor", screens[3]);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        Assert.Contains("press Hazard1: ignored", output);
        Assert.DoesNotContain("GO_TO_MAIN_MENU: HAZARD_MAP", output);
    }

    [Fact]
    public void ALadderReleasedShortOfTheWindowComesBackEmptyAndReachesItAfter()
    {
        string output = Play("drag 1130 440 1160 440 3\nwait 4\nshow\n" + RESCUE_2 + "show\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        Assert.Contains(LEVEL + "Humans/Anchor2/Human \"\"", screens[1]);
        Assert.DoesNotContain("/Ladder/", screens[1]);
        Assert.Contains(LEVEL + "SafeSpot/Human \"\"", screens[2]);
    }

    [Fact]
    public void AnArrowStartedAgainAfterItsPointingAnimationEndedGoesToItsNewTarget()
    {
        EngineHost.Reset();
        GameObject root = Build.Go("Hint");
        GameObject container = Build.Go("Arrow", root);
        Animation pointing = Build.Add<Animation>(container);
        pointing.AddClip(new AnimationClip { name = "GPSArrow", length = 0.5f }, "GPSArrow");
        GPSArrow arrow = Build.Add<GPSArrow>(Build.Go("GPSArrow", root), "m_ArrowContainer", container, "m_Animation", pointing,
            "m_GameCamera", Build.Add<Camera>(Build.Go("Camera", root)), "m_IgnoreEdges", true);

        // On screen, the arrow hovers over its target and points there once; the animation then ends by itself.
        arrow.StartArrow(Build.Go("FirstHuman", root));
        EngineHost.Run(1f);
        arrow.StopArrow();
        arrow.StartArrow(Build.Go("SecondHuman", root, 500, 0));

        Assert.Equal(500f, container.transform.position.x);
    }
}
