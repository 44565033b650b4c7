/*
 * Base for the parts of a View that receive the same lifecycle and action calls as the View, in
 * the order the View forwards them. Every hook here does nothing, so subclasses override only what
 * they need; View.InitViewComponents sets CurrentView.
 */
using System.Collections.Generic;

public class ViewComponent : SubjectObserver
{
    protected View m_View;
    public View CurrentView
    {
        get
        {
            return m_View;
        }
        set
        {
            m_View = value;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the back-reference to the owning View when this component is destroyed.
        m_View = null;
    }

    public virtual void OnViewLoaded(Dictionary<string, object> parameters) { }

    public virtual void OpenView(Dictionary<string, object> parameters) { }

    public virtual void GainFocus(Dictionary<string, object> parameters) { }

    public virtual void CloseView(Dictionary<string, object> parameters) { }

    public virtual void LoseFocus(Dictionary<string, object> parameters) { }

    public virtual void HandleAction(string action, Dictionary<string, object> parameters) { }

    /// <summary>
    /// Returning true by default keeps this component from vetoing the View's combined result.
    /// </summary>
    public virtual bool OnTriggerAction(string action, Dictionary<string, object> parameters) { return true; }

    public virtual void StartOpeningSequence() { }

    public virtual void StartFocusGainingSequence() { }

    public virtual void StartClosingSequence() { }

    public virtual void StartFocusLosingSequence() { }

    public virtual void OnViewOpened() { }

    public virtual void OnFocusGain() { }

    public virtual void OnViewClosed() { }

    public virtual void OnFocusLost() { }
}
