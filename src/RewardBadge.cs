/// <summary>
/// Animates a gold badge. It moves and scales from a start anchor to a reveal anchor with a bounce
/// over 0.75 s. On arrival it advances one stage unless already at the last, sets
/// HasBadgeBeenUpdated, plays that stage's clip and waits 2 s plus the clip length on a pause-aware
/// timer. It then moves linearly over 0.5 s to the console anchor, snaps back to the start anchor
/// and invokes m_OnAnimationCompleted. In FTUX, Init passes stage 1 to the base and then decrements
/// m_CurrentStage. iTween finds OnScaleToRevealDone and OnRevealingDone by name, so renaming them
/// breaks the chain.
/// </summary>
public class RewardBadge : ConsoleBadge
{
    protected const float MOVE_TO_REVEAL_TIME = 0.75f;
    protected const float MOVE_TO_SOCKET_TIME = 0.5f;
    protected const float MIN_SHOW_BADGE_TIME = 2f;

    public System.Action m_OnAnimationCompleted;
    [UnityEngine.SerializeField]
    protected UnityEngine.Transform m_StartAnchor;
    [UnityEngine.SerializeField]
    protected UnityEngine.Transform m_RevealedAnchor;

    protected bool m_HasBadgeBeenUpdated;
    protected Timer m_Timer = new Timer(0);

    public bool HasBadgeBeenUpdated
    {
        get { return m_HasBadgeBeenUpdated; }
        set { m_HasBadgeBeenUpdated = value; }
    }

    protected virtual void Update()
    {
        m_Timer.Update();
    }

    public override void Init(int stageIndex = 0, bool shownAfterRewardBadge = false)
    {
        int stage = DisasterManager.Instance.IsFTUXActive ? 1 : 0;

        base.Init(stage, shownAfterRewardBadge);

        if(DisasterManager.Instance.IsFTUXActive)
        {
            m_CurrentStage--;
        }

        m_Timer.IsHandlingPauseManager = true;
        m_Timer.m_OnDone = GoToSocketPosition;
        ResetToInitialPosition();
    }    

    public virtual void GoToRevealPosition()
    {
        System.Collections.Hashtable tranformArgs = new System.Collections.Hashtable();
        tranformArgs.Add("position", m_RevealedAnchor.position); 
        tranformArgs.Add("time", MOVE_TO_REVEAL_TIME);
        tranformArgs.Add("easetype", iTween.EaseType.easeOutBounce);
        tranformArgs.Add("oncompletetarget", this.gameObject);
        tranformArgs.Add("oncomplete", "OnScaleToRevealDone");

        iTween.MoveTo(this.gameObject, tranformArgs);

        System.Collections.Hashtable scaleArgs = new System.Collections.Hashtable();
        scaleArgs.Add("scale", m_RevealedAnchor.localScale);
        scaleArgs.Add("time", MOVE_TO_REVEAL_TIME);
        scaleArgs.Add("easetype", iTween.EaseType.easeOutBounce);
        iTween.ScaleTo(this.gameObject, scaleArgs);

        AudioManager.Instance.PlaySFX("TRBGRH_PO_GoldBadge");
    }

    protected virtual void OnScaleToRevealDone()
    {
        float totalTime = MIN_SHOW_BADGE_TIME;
        if(m_CurrentStage < (STAGE.Length - 1))
        {
            ++m_CurrentStage;
            m_HasBadgeBeenUpdated = true;
        }
        AudioManager.Instance.PlaySFX("TRBGRH_UI_PlayButton");
        m_Animation[STAGE[m_CurrentStage]].time = 0f;
        m_Animation.Play(STAGE[m_CurrentStage]);
        totalTime += m_Animation[STAGE[m_CurrentStage]].length;
        m_Animation[STAGE[m_CurrentStage]].speed = 1f;
        m_Timer.Start(totalTime);
    }

    protected virtual void GoToSocketPosition()
    {
        System.Collections.Hashtable tranformArgs = new System.Collections.Hashtable();
        tranformArgs.Add("position", m_ConsoleAnchor.position);
        tranformArgs.Add("time", MOVE_TO_SOCKET_TIME);
        tranformArgs.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(this.gameObject, tranformArgs);

        System.Collections.Hashtable scaleArgs = new System.Collections.Hashtable();
        scaleArgs.Add("scale", m_ConsoleAnchor.localScale);
        scaleArgs.Add("time", MOVE_TO_SOCKET_TIME);
        scaleArgs.Add("easetype", iTween.EaseType.linear);
        scaleArgs.Add("oncompletetarget", this.gameObject);
        scaleArgs.Add("oncomplete", "OnRevealingDone");

        iTween.ScaleTo(this.gameObject, scaleArgs);

        AudioManager.Instance.PlaySFX("TRBGRH_PO_BadgeToConsole");
    }

    protected virtual void OnRevealingDone()
    {
        ResetToInitialPosition();
		if(m_OnAnimationCompleted != null)
		{
			m_OnAnimationCompleted();
		}
    }

	protected virtual void ResetToInitialPosition()
	{
        transform.position = m_StartAnchor.position;
        transform.localScale = m_StartAnchor.localScale;
	}
}
