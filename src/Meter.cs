/*
 * Drives a danger meter whose arrow sits on one of the m_LevelAnchor transforms. The index is the
 * number of remaining disasters plus one if a payoff is pending. InitMeter snaps the arrow to that
 * index, IncreasingLevel tweens to the recomputed index, and DecreasingLevel steps down one anchor
 * and reports telemetry. The meter also runs the morbot alert animation: a color swap followed by
 * a loop, and on stop a reswap after which a timer, advanced in Update, hides the alert object.
 */
using UnityEngine;

public class Meter : MonoBehaviour
{
	/// <summary>
	/// Passed as iTween's "speed" rather than "time", so the move's duration grows with the
	/// distance between anchors.
	/// </summary>
	protected const float SPEED = 100f;

	protected const string STAR_ALERT = "ColorSwap";
	protected const string ALERT_LOOP = "FlashingBot";
	protected const string END_ALERT = "ColorReswap";

	[SerializeField]
	protected GameObject m_Arrow;
    [SerializeField]
	protected AlriLix m_MorbotScreen;
	[SerializeField]
	protected AlriLix m_MorbotOvl;
    [SerializeField]
    protected Animation m_MorbotAlertMeter;

    [SerializeField]
    protected System.Collections.Generic.List<Transform> m_LevelAnchor = new System.Collections.Generic.List<Transform>();

    /// <summary>
    /// Its duration is set by StopMorbotAlert; Update advances it each frame.
    /// </summary>
    protected Timer MorbotAlertTimer = new Timer(0);


    protected int m_CurrentPositionIndex;
	protected bool m_IsMorbot;

	protected virtual void Update()
	{
		MorbotAlertTimer.Update();
	}

	public virtual void InitMeter()
	{		
		// The index is not clamped: 5 disasters, 2 completed and a pending payoff give 5 - 2 + 1 =
		// 4, so anchor 4 must exist.
		m_CurrentPositionIndex = GetMeterIndex();
		m_Arrow.transform.position = m_LevelAnchor[m_CurrentPositionIndex].position;
	}

	public virtual void IncreasingLevel()
	{
		m_CurrentPositionIndex = GetMeterIndex();
		
		System.Collections.Hashtable tranformArgs = new System.Collections.Hashtable();
		tranformArgs.Add("position", m_LevelAnchor[m_CurrentPositionIndex]);
		tranformArgs.Add("speed", SPEED);
		tranformArgs.Add("easetype", iTween.EaseType.linear);
		iTween.MoveTo(m_Arrow, tranformArgs);
	}

	public virtual void DecreasingLevel()
	{
		// Moves only when the index is between 1 and Count - 1; the pre-decrement lowers the
		// stored index before it is used. At 0 the arrow stays, but telemetry is still sent.
		if (m_CurrentPositionIndex > 0 && m_CurrentPositionIndex < m_LevelAnchor.Count)
		{
			System.Collections.Hashtable tranformArgs = new System.Collections.Hashtable();
			tranformArgs.Add("position", m_LevelAnchor[--m_CurrentPositionIndex]);
			tranformArgs.Add("speed", SPEED);
			tranformArgs.Add("easetype", iTween.EaseType.linear);
			
			iTween.MoveTo(m_Arrow, tranformArgs);
		}

		// Telemetry reports the index after any decrement.
		if(DisasterManager.Instance.IsFTUXActive)
		{
			Telemetry.BaseView_Scene_DangerMeter_FTUX(m_CurrentPositionIndex.ToString());
		}
		else
		{
			Telemetry.BaseView_Scene_DangerMeter(m_CurrentPositionIndex.ToString());
		}
	}

    public virtual void ShowMorbotAlarm(bool isVisible)
    {
        m_MorbotScreen.gameObject.SetActive(isVisible);
        // Passing false only hides the screen and clears the flag; the alert animation itself is
        // ended by StopMorbotAlert.
        m_IsMorbot = isVisible;
        if (m_IsMorbot)
        {
            StartMorbotAlert();
        }
    }

	public virtual void SetMorbotAlert()
    {
        m_MorbotAlertMeter[ALERT_LOOP].wrapMode = WrapMode.Loop;
        m_MorbotAlertMeter.PlayQueued(ALERT_LOOP);
    }

	public virtual void StartMorbotAlert()
    {
        m_MorbotAlertMeter.gameObject.SetActive(true);
        // PlayQueued makes the loop start only after the color swap clip ends; the loop's wrap
        // mode is set before it is queued.
        m_MorbotAlertMeter.PlayQueued(STAR_ALERT);
        m_MorbotAlertMeter[ALERT_LOOP].wrapMode = WrapMode.Loop;
        m_MorbotAlertMeter.PlayQueued(ALERT_LOOP);
    }

	public virtual void StopMorbotAlert()
	{
		m_MorbotAlertMeter.gameObject.SetActive(true);
		m_MorbotAlertMeter.Play(END_ALERT);
		// The timer's duration is the reswap clip's length, so the alert object is hidden once the
		// reswap has played.
		float animReswapTime = m_MorbotAlertMeter[END_ALERT].length;
		
		MorbotAlertTimer.m_OnDone = () => { m_MorbotAlertMeter.gameObject.SetActive(false); };
		MorbotAlertTimer.Start(animReswapTime);
	}

	public virtual int GetMeterIndex()
	{
		int totalNumberOfDisasters = DisasterManager.Instance.Disasters.Count;
		int completedDisasters = DisasterManager.Instance.GetNbDisasterCompleted();
        int payoff = DisasterManager.Instance.IsPayoffPossible() != null ? 1 : 0;

		if(DisasterManager.Instance.IsFTUXActive)
		{
			// In FTUX the total counts only free disasters, while the completed count still comes
			// from GetNbDisasterCompleted.
			totalNumberOfDisasters = DisasterManager.Instance.GetAllFreeDisasters().Count;
		}

        return totalNumberOfDisasters - completedDisasters + payoff;
	}
}
