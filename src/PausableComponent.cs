/*
 * Links an owner object to the PauseManager singleton. Construction checks that the owner
 * implements IPausable, then registers this component with PauseManager.Instance, which creates
 * the manager if needed. The manager then calls PauseBegin and PauseEnd, which forward to the
 * owner's OnPause and OnResume and track the paused flag. Unregister takes the component off the
 * manager's list and drops the owner reference.
 */
using UnityEngine;


/// <summary>
/// Links an <c cref="IPausable">IPausable</c> owner to the <c cref="PauseManager">PauseManager</c>.
/// </summary>
public class PausableComponent
{
  // Fields

  protected IPausable m_PausableObj;
  protected bool m_isPaused;
  protected string m_identifier = string.Empty;

  // Public methods

  public PausableComponent(object owner)
  {
    this.CreatePauseComponent(owner);
  }

  public PausableComponent(object aOwner, string aIdentifier)
  {
    // The identifier is stored before registration so it is set by the time the manager holds this
    // component.
    this.m_identifier = aIdentifier;
    this.CreatePauseComponent(aOwner);
  }

  ~PausableComponent()
  {
    this.m_PausableObj = null;
  }

  public void Unregister()
  {
    // Checking IsInstanceNull first avoids creating a manager just to unregister from it.
    if (!PauseManager.IsInstanceNull)
    {
      PauseManager.Instance.UnregisterListener(this);
    }

    if (this.m_PausableObj != null)
    {
      this.m_PausableObj = null;
    }
  }

  public void PauseBegin()
  {
    this.m_PausableObj.OnPause();
    this.m_isPaused = true;
  }

  public void PauseEnd()
  {
    this.m_PausableObj.OnResume();
    this.m_isPaused = false;
  }

  public bool IsPaused()
  {
    return this.m_isPaused;
  }

  public string GetIdentifier()
  {
    return this.m_identifier;
  }

  // Protected methods

  protected void CreatePauseComponent(object owner)
  {
    if (!(owner is IPausable))
    {
      // Throwing before registration means a rejected owner never lands in the manager's listener
      // list.
      throw new UnityException("GameObject must implement a PausableInterface to use a PausableComponent.");
    }

    this.m_PausableObj = owner as IPausable;
    this.m_isPaused = false;

    PauseManager.Instance.RegisterListener(this);
  }

  // Object

  public override string ToString()
  {
    return this.m_PausableObj.ToString();
  }
}
