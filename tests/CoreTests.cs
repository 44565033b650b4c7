/*
 * Unlike the other test classes, these tests drive the core types in-process rather than through a
 * player process. Each test that builds GameObjects calls EngineHost.Reset first and advances
 * frames with EngineHost.Step or EngineHost.Run.
 */
using System.Collections.Generic;
using System.Linq;
using TelraTia.JsonUtilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The state machine, the timer, observers, JSON files, the global pause and the voice-over queue that every screen and
/// minigame rests on, run on the stand-in engine.
/// </summary>
public class CoreTests
{
    class LoggedState : State
    {
        public List<string> Log;

        public override void OnBegin()
        {
            Log.Add("begin " + StateId);
        }

        public override void OnEnd()
        {
            Log.Add("end " + StateId);
            base.OnEnd();
        }
    }

    class CountingObserver : SubjectObserver
    {
        public int Told;

        public override void OnNotify(ISubject subject, object args)
        {
            Told++;
        }
    }

    static LoggedState AddState(GameObject context, string id, string nextId, List<string> log)
    {
        var state = new GameObject(id).AddComponent<LoggedState>();
        state.transform.SetParent(context.transform);
        state.StateId = id;
        state.NextStateID = nextId;
        state.Log = log;
        return state;
    }

    [Fact]
    public void AContextEndsADoneStateOnceAndMovesToItsNextState()
    {
        EngineHost.Reset();
        var log = new List<string>();
        var root = new GameObject("Context");
        root.SetActive(false);
        Context context = root.AddComponent<Context>();
        LoggedState first = AddState(root, "FIRST", "LAST", log);
        LoggedState last = AddState(root, "LAST", null, log);
        // The root is activated only after both states are parented under it, so whatever the
        // Context does on activation already finds FIRST and LAST.
        root.SetActive(true);

        context.SetCurrentState("FIRST");
        first.IsDone = true;
        // A single step is enough for the Context to end the done FIRST state and begin LAST;
        // PreviousStateId then holds FIRST.
        EngineHost.Step();
        Assert.Same(last, context.CurrentState);
        Assert.Equal("FIRST", context.PreviousStateId);
        Assert.False(last.IsDone);

        last.IsDone = true;
        // LAST has no next state; the two steps and the final log show that it still ends exactly
        // once.
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(new[] { "begin FIRST", "end FIRST", "begin LAST", "end LAST" }, log);
    }

    [Fact]
    public void ATimerStopsBeforeItsCallbackSoTheCallbackCanStartItAgain()
    {
        var timer = new Timer(0.1f);
        int done = 0;
        // The restart inside the first callback works only because the timer is already stopped
        // when the callback runs. The second callback does not restart it, so it fires exactly
        // twice and ends stopped.
        timer.m_OnDone = () => { done++; if (done == 1) timer.Start(); };
        timer.Start();

        for (int frame = 0; frame < 30; frame++)
        {
            EngineHost.Step();
            timer.Update();
        }

        Assert.Equal(2, done);
        Assert.False(timer.IsStarted);
    }

    [Fact]
    public void ATypeSafeEnumIsTheNameOfItsFieldAndComparesAsAString()
    {
        string id = eMainMenuStateId.ACTIVE_STATE;
        // The conversion works both ways: back is the very same static instance as the field, not
        // a new object, and an unknown name converts to null.
        eMainMenuStateId back = id;

        Assert.Equal("ACTIVE_STATE", id);
        Assert.Same(eMainMenuStateId.ACTIVE_STATE, back);
        Assert.Null((eMainMenuStateId)"NO_SUCH_STATE");
    }

    [Fact]
    public void ADestroyedObserverIsNoLongerToldByTheSubjectsItObserved()
    {
        EngineHost.Reset();
        Subject subject = Build.Add<Subject>(Build.Go("Button"));
        // Build.Add fills the observer's m_SubjectsList field with subject, and one frame is
        // stepped before the first NotifyObservers.
        CountingObserver observer = Build.Add<CountingObserver>(Build.Go("Screen"), "m_SubjectsList", new[] { subject });
        EngineHost.Step();
        subject.NotifyObservers();

        Object.Destroy(observer.gameObject);
        // The step after Destroy lets the destruction take place before the second notify; Told
        // staying at 1 shows that the subject dropped the observer.
        EngineHost.Step();
        subject.NotifyObservers();

        Assert.Equal(1, observer.Told);
    }

    [Fact]
    public void AJsonFileDecodesHexadecimalAndDecimalCharacterEntities()
    {
        JSONFile file = ScriptableObject.CreateInstance<JSONFile>();

        // &#x41; is hexadecimal 65 and &#66; is decimal 66, so the decoded text is AB.
        file.ParseFromString("{\"text\": \"&#x41;&#66;\"}");

        Assert.Equal("AB", file.GetStringValue("text"));
    }

    [Fact]
    public void TheGlobalPauseResumesOnlyTheInterpolationAnimationsItPaused()
    {
        EngineHost.Reset();
        InterpolationAnimation pausedByTheGame = Build.Add<InterpolationAnimation>(Build.Go("Held"));
        InterpolationAnimation running = Build.Add<InterpolationAnimation>(Build.Go("Running"));
        // This animation is paused before the global pause. Resume must leave it paused, while
        // still resuming the one that the global Pause stopped.
        pausedByTheGame.Pause(true);

        PauseManager.Instance.Pause();
        Assert.True(running.IsPaused);
        PauseManager.Instance.Resume();

        Assert.True(pausedByTheGame.IsPaused);
        Assert.False(running.IsPaused);
    }

    [Fact]
    public void ADelayedVoiceOverAskedAgainWhileItWaitsPlaysOnce()
    {
        EngineHost.Reset();
        var played = new List<string>();
        var vo = new VOController.sVOInfo("HINT_CIV_01_F", false, true, 0f, path => played.Add(path), 0.5f);
        Assert.NotNull(AudioManager.Instance);

        // The second request arrives while the first still waits. After one second of engine time,
        // the callback has recorded the path only once.
        VOController.Instance.PlayVO(vo);
        VOController.Instance.PlayVO(vo);
        EngineHost.Run(1f);

        Assert.Equal(new[] { "HINT_CIV_01_F" }, played);
    }
}
