/*
 * Shows the badges over the payoff background. OnBegin disables the skip collider and then either
 * swaps channels, calling OnChannelSwapBegin at the swap's midpoint when coming from ACTIVE_STATE,
 * or calls it directly. That call hides the disaster buttons and shows the badges and the
 * background. Once the last badge reports shown, the skip button is registered and enabled.
 * Pressing it hides the badges, and when the last badge is hidden a second channel swap marks the
 * state done. OnEnd hides the background, restores the buttons and unregisters the skip button.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuShowSocketState : MainMenuState
{
    [SerializeField]
    protected BadgeBuilder m_BadgeBuilder;
    [SerializeField]
    protected PayoffBackground m_PayoffBackground;

    /// <summary>
    /// Cached in OnBegin only when the context has a skip button; otherwise it stays null, hence
    /// the null checks.
    /// </summary>
    protected UnityEngine.BoxCollider m_SkipButtonCollider;

    /// <summary>
    /// Read once in OnBegin into m_NextStateID; subclasses override it to pick another next state.
    /// </summary>
    public virtual eMainMenuStateId NextState
    {
        get
        {
            return eMainMenuStateId.ACTIVE_STATE;
        }
    }

    public virtual bool UseSkipButton
    {
        get 
        {
            return true;
        }
    }

    public List<Badge> Badges
    {
        get
        {
            return m_BadgeBuilder.Badges;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

	public override void OnBegin()
	{
        base.OnBegin();
        if(m_Context.SkipButton != null)
        {
            m_SkipButtonCollider = m_Context.SkipButton.GetComponent<UnityEngine.BoxCollider>();
            // Skip stays disabled until OnBadgesShown turns it back on.
            m_SkipButtonCollider.enabled = false;
        }

        m_NextStateID = NextState;

        if(m_Context.PreviousStateId == eMainMenuStateId.ACTIVE_STATE)
        {
            // ChannelSwapper's midpoint delegate is a single shared field, so this assignment
            // replaces any earlier handler.
            m_Context.ChannelSwapper.m_OnMiddleChannelSwap = OnChannelSwapBegin;
            m_Context.ChannelSwapper.SwapChannels();
        }
        else
        {
            OnChannelSwapBegin();
        }
    }

	public override void OnEnd()
	{
		base.OnEnd();
        m_PayoffBackground.Hide();
        ShowDisasterButtons();
        if (m_Context.SkipButton != null)
        {
            m_Context.SkipButton.UnregisterObserver(this);
        }
        if (m_SkipButtonCollider != null)
        {
            m_SkipButtonCollider.enabled = false;
        }
	}

    public override void OnNotify(ISubject subject, object args)
    {
		base.OnNotify(subject, args);
        if (m_Context.SkipButton.IsFired(subject, args))
        {
            OnSkipButtonPressed();
        }
    }

    public virtual void OnBadgesHidden()
	{
        // Only the last badge is subscribed, and its hide event is taken as the end of all of
        // them; unsubscribing keeps a later hide from calling this again.
        m_BadgeBuilder.Badges[m_BadgeBuilder.Badges.Count - 1].m_OnBadgeHidden -= OnBadgesHidden;
        m_BadgeBuilder.Badges.ForEach(badge => { badge.ResetPosition(); });
        // The second swap's midpoint runs OnChannelSwapEnd, which ends the state.
        m_Context.ChannelSwapper.m_OnMiddleChannelSwap = OnChannelSwapEnd;
        m_Context.ChannelSwapper.SwapChannels();
    }

    public virtual void ResetBadges()
    {
        m_BadgeBuilder.Reset();
    }

    protected virtual void OnChannelSwapBegin()
    {
        HideDisasterButtons();
        ShowBadges();
        m_PayoffBackground.Show();
        AudioManager.Instance.PlaySFX("TRBGRH_Haz_ChannelSwitch");
    }

    protected virtual void ShowBadges()
    {
        m_BadgeBuilder.Badges.ForEach(badge => { badge.Show(); });
        AudioManager.Instance.PlaySFX("TRBGRH_PO_ButtonsInMiddle");
        // Subscribes to the last badge only; an empty Badges list makes this index -1 and throws.
        m_BadgeBuilder.Badges[m_BadgeBuilder.Badges.Count - 1].m_OnBadgeShown += OnBadgesShown;
    }

    protected virtual void HideBadges()
    {
        m_BadgeBuilder.Badges.ForEach(badge => { badge.Hide(); });
        AudioManager.Instance.PlaySFX("TRBGRH_PO_ButtonsOut");
        m_BadgeBuilder.Badges[m_BadgeBuilder.Badges.Count - 1].m_OnBadgeHidden += OnBadgesHidden;
    }

    protected virtual void HideDisasterButtons()
    {
        foreach(DisasterButton button in m_Context.DisastersButtons)
        {
            button.gameObject.SetActive(false);
        }
    }

    protected virtual void ShowDisasterButtons()
    {
        // Buttons are re-initialized first, then only those whose disaster is active and not
        // completed are shown again.
        m_Context.InitDisasterButtons();
        foreach (DisasterButton button in m_Context.DisastersButtons)
        {
            if (DisasterManager.Instance.GetDisaster(button.DisasterType).IsActive && !DisasterManager.Instance.GetDisaster(button.DisasterType).IsCompleted)            
            {
                button.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void OnBadgesShown()
    {
        // Unsubscribed so the handler runs once per ShowBadges call.
        m_BadgeBuilder.Badges[m_BadgeBuilder.Badges.Count - 1].m_OnBadgeShown -= OnBadgesShown;
        if (m_Context.SkipButton != null)
        {
            m_Context.SkipButton.RegisterObserver(this);
        }
        if (m_SkipButtonCollider != null)
        {
            m_SkipButtonCollider.enabled = true;
        }
    }

    protected virtual void OnChannelSwapEnd()
    {
        m_IsDone = true;
        AudioManager.Instance.PlaySFX("TRBGRH_Haz_ChannelSwitch");
    }

    protected virtual void OnSkipButtonPressed()
    {
        if (m_Context.SkipButton != null)
        {
            // Unregistering first stops further presses from calling HideBadges again.
            m_Context.SkipButton.UnregisterObserver(this);
        }
        HideBadges();
        if (m_SkipButtonCollider != null)
        {
            m_SkipButtonCollider.enabled = false;
        }
    }
}
