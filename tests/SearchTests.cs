using UnityEngine;
using Xunit;

/// <summary>
/// Search, run from the start program's start: a player whose saved progression has the third mission of a new player
/// active, WILDFIRE [SEARCH], picks Blades and Chase and plays Chase's searchlight. The level is seen whole
/// (world = screen - (960, 540)); the light shines 60 units above the finger, and five humans hide at world
/// (-700, 200), (-350, 300), (0, 100), (350, 300) and (700, 200).
/// </summary>
public class SearchTests
{
    const string PROGRESSION = "{'ActiveMissions':[{'DisasterType':'WILDFIRE','MissionId':'M3','Overrides':['SEARCH'],'Requirements':['BOT','VEHICLE'],"
        + "'IsUpsell':false,'MissionType':'RescueBots.Progression.MissionData'}],'CompletedCount':2,'LastCompletedDisaster':'VOLCANO',"
        + "'BossCountdown':-1,'Version':0,'CompletionBreakdown':{}}";
    // The WILDFIRE button stands at world (-300, 100); the search is the first hazard (Chase's), the lift the second.
    const string TO_SEARCH = PlayerProcess.FIRST_START + "wait 12\ntap 660 640\nwait 4\npress Blades\nwait 1\npress Chase\nwait 2\npress Play\nwait 3\n"
        + "press Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 6\n";
    // The light held on each human (a short drag ending 60 units below them) finds them; each walks off to the rescue.
    static readonly string[] FIND = { "drag 230 680 260 680 0.3\nwait 6\n", "drag 580 780 610 780 0.3\nwait 6\n", "drag 930 580 960 580 0.3\nwait 6\n",
        "drag 1280 780 1310 780 0.3\nwait 6\n", "drag 1630 680 1660 680 0.3\nwait 6\n" };
    const string HUMAN = "/WILDFIRE_SEARCH/Humans/Path{0}/Anchor/Human";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder("{\"RescueBots_Progression\": \"" + PROGRESSION.Replace("'", "\\\"") + "\"}");
        return PlayerProcess.Run(data, TO_SEARCH + commands + "quit\n");
    }

    [Fact]
    public void FindingEveryHumanCompletesTheSearchBackOnTheHazardMap()
    {
        string output = Play("show\n" + string.Join("show\n", FIND) + "wait 6\npress Hazard1\npress Hazard2\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Search, Disaster: Wildfire}", output);
        Assert.Equal(6, screens.Length);
        for (int found = 0; found < 5; found++)
        {
            for (int human = 1; human <= 5; human++)
            {
                Assert.Equal(human > found, screens[found + 1].Contains(string.Format(HUMAN, human)));
            }
        }
        Assert.True(output.IndexOf("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP") > output.LastIndexOf("[MiniGame/PausePanel/Pause]"));
        Assert.Contains("press Hazard1: ignored", output);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Lift, Disaster: Wildfire}", output);
    }

    [Fact]
    public void ALightSweptPastTheHumansFindsNoneOnlyAHeldOneFinds()
    {
        string output = Play("drag 100 680 1900 680 1\nwait 5\nshow\n" + FIND[2] + "show\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        for (int human = 1; human <= 5; human++)
        {
            Assert.Contains(string.Format(HUMAN, human), screens[1]);
            Assert.Equal(human != 3, screens[2].Contains(string.Format(HUMAN, human)));
        }
    }

    [Fact]
    public void AHumanWhosePathHasNoPointsIsRescuedAtOnceAndToldOnce()
    {
        EngineHost.Reset();
        GameObject walker = Build.Go("Walker");
        walker.SetActive(false);
        HumanContext human = Build.Add<HumanContext>(walker);
        Build.Add<MoveState>(Build.Go("Move", walker), "m_HumanStateId", "MOVE_STATE", "m_NextState", "RESCUED_STATE",
            "m_Path", Build.Add<MovementPath>(Build.Go("Path", walker)));
        Build.Add<State>(Build.Go("Rescued", walker)).StateId = "RESCUED_STATE";
        GameObject escaper = Build.Go("Escaper");
        escaper.SetActive(false);
        SearchHumanContext searchHuman = Build.Add<SearchHumanContext>(escaper, "m_Sprite", Build.Go("Sprite", escaper),
            "m_MovementPath", Build.Add<MovementPath>(Build.Go("Path", escaper)));
        Build.Add<SearchHumanEscapingState>(Build.Go("Escaping", escaper), "m_SearchHumanStateId", "ESCAPING_STATE");
        Build.Add<SearchHumanRescuedState>(Build.Go("Rescued", escaper), "m_SearchHumanStateId", "RESCUED_STATE");
        walker.SetActive(true);
        escaper.SetActive(true);
        int told = 0;
        searchHuman.m_OnRescuedDelegate += () => told++;

        human.SetCurrentState("MOVE_STATE");
        searchHuman.SetCurrentState("ESCAPING_STATE");
        EngineHost.Step();
        EngineHost.Step();

        Assert.Equal("RESCUED_STATE", human.CurrentState.StateId);
        Assert.True(searchHuman.IsRescued());
        Assert.Equal(1, told);
    }
}
