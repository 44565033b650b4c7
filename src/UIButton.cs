/*
 * Drives a touch button's art and its listeners. Sprite names set in the inspector choose the art.
 * Every state change passes through SetState, which records the state, notifies observers with it,
 * and then calls the matching response delegate if one is set. IsFired lets an observer pick out
 * the fire notification from all the states it receives.
 */
using UnityEngine;

/// <summary>
/// A response field left null means no call is made for that step.
/// </summary>
public delegate void UIButtonResponse();

/// <summary>
/// Touchable button. TouchManager calls OnButtonDown when a touch lands on its collider, then
/// OnButtonUp and OnButtonFire when the touch ends on it, or OnButtonCancel when it ends elsewhere
/// or is cancelled. Each step notifies the observers with the new ButtonComponent.ButtonState.
/// </summary>
public class UIButton : Subject, IButton
{
    public UIButtonResponse ButtonDownResponse;
    public UIButtonResponse ButtonUpResponse;
    public UIButtonResponse ButtonFiredResponse;
    public UIButtonResponse ButtonCancelResponse;

    public int m_UIButtonID;

    public string m_ActionKey;

    public bool m_IsEnabled = true;

    [SerializeField]
    protected LandanoSprite m_Sprite;

    [SerializeField]
    protected LandanoSprite m_IconSprite;

    [SerializeField]
    protected string m_ButtonUpSpriteName;

    [SerializeField]
    protected string m_ButtonDownSpriteName;

    [SerializeField]
    protected string m_IconEnableSpriteName;

    [SerializeField]
    protected string m_IconDisableSpriteName;

    private ButtonComponent.ButtonState m_State = ButtonComponent.ButtonState.ButtonUp;

    public ButtonComponent.ButtonState State
    {
        get { return m_State; }
    }

    protected virtual void Awake()
    {
        // Looks up the sprite only when none was set in the inspector, taking the LandanoSprite on
        // this GameObject. If there is none, the field stays null and SwitchSprite does nothing.
        if (m_Sprite == null)
        {
            m_Sprite = GetComponent<LandanoSprite>();
        }
    }

    protected virtual void Start()
    {
        RefreshVisualStartState();
    }

    /// <summary>
    /// Returns true only for a notification from this button that carries ButtonFire. A ButtonUp
    /// from this button, or a ButtonFire from another button, gives false.
    /// </summary>
    public bool IsFired(ISubject subject, object args)
    {
        return subject == (ISubject)this && args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire;
    }

    public virtual void SetEnabled(bool isEnabled)
    {
        m_IsEnabled = isEnabled;
        RefreshVisualStartState();
    }

    /// <summary>
    /// Turns touch handling on or off without changing the art.
    /// </summary>
    public void SetActive(bool isActive)
    {
        m_IsEnabled = isActive;
    }

    public void SwitchSprite(string spriteName)
    {
        if (m_Sprite != null && !string.IsNullOrEmpty(spriteName))
        {
            m_Sprite.SwitchSprite(spriteName);
        }
    }

    public void RefreshVisualStartState()
    {
        // Always shows the up art, whatever the current state; an empty sprite name leaves the art
        // unchanged.
        SwitchSprite(m_ButtonUpSpriteName);

        string iconName = m_IsEnabled ? m_IconEnableSpriteName : m_IconDisableSpriteName;
        if (m_IconSprite != null && !string.IsNullOrEmpty(iconName))
        {
            m_IconSprite.SwitchSprite(iconName);
        }
    }

    public virtual bool OnButtonDown()
    {
        // A disabled button returns false without changing its art or notifying anyone. Up, fire
        // and cancel have no such check.
        if (!m_IsEnabled)
        {
            return false;
        }

        SwitchSprite(m_ButtonDownSpriteName);
        SetState(ButtonComponent.ButtonState.ButtonDown, ButtonDownResponse);
        return true;
    }

    public virtual void OnButtonUp()
    {
        SwitchSprite(m_ButtonUpSpriteName);
        SetState(ButtonComponent.ButtonState.ButtonUp, ButtonUpResponse);
    }

    public virtual void OnButtonFire()
    {
        // Fire switches no sprite, so the art stays as the previous call left it.
        SetState(ButtonComponent.ButtonState.ButtonFire, ButtonFiredResponse);
    }

    public virtual void OnButtonCancel()
    {
        SwitchSprite(m_ButtonUpSpriteName);
        SetState(ButtonComponent.ButtonState.ButtonCancel, ButtonCancelResponse);
    }

    private void SetState(ButtonComponent.ButtonState state, UIButtonResponse response)
    {
        // The state is stored before observers run, so an observer that reads State sees the new
        // value; observers run before the response delegate.
        m_State = state;
        NotifyObservers(state);

        if (response != null)
        {
            response();
        }
    }
}
