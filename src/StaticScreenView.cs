/*
 * Shows a static screen. Once its opening sequence starts, a two-second timer runs from Update and
 * then triggers the splash-screen flow action, which loads the next scene additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StaticScreenView : View
{
    private const float TIME_TO_NEXT_SCENE = 2.0f;
    
    private const string NEXT_SCENE_ACTION = "GO_TO_SPLASH_SCREEN";
    
    private Timer m_Timer = new Timer(TIME_TO_NEXT_SCENE);
	
	private void Start ()
    {
        m_Timer.m_OnDone = OnTimerDone;
	}

	protected void Update ()
    {
        m_Timer.Update();
	}

    protected override void StartOpeningSequence()
    {
        base.StartOpeningSequence();

        m_Timer.Start();
    }

    private void OnTimerDone()
    {
        FlowManager.Instance.TriggerAction(NEXT_SCENE_ACTION, null, null, LoadSceneMode.Additive);
    }
}
