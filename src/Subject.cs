using UnityEngine;

/// <summary>
/// Classes deriving from Subject can have observers.
/// An observer is also typically a MonoBehaviour.
/// </summary>
public class Subject : MonoBehaviour, ISubject 
{
  // We need the functionality of the BaseSubject
  // but MonoBehaviour cannot use multiple inheritance.
  // Therefore we first create the BaseSubject
  // and then delegate tasks to it.
  protected BaseSubject m_BaseSubject;
  
  protected BaseSubject BaseSubject
  {
    get 
    {
      // Created on first use, so observers can register before any other setup. After OnDestroy a
      // later call starts a fresh, empty subject.
      if (m_BaseSubject == null)
      {
         m_BaseSubject = new BaseSubject(this);
      }

      return m_BaseSubject;
    }
  }

  protected virtual void OnDestroy()
  {
    // Dropping the reference releases this subject's observer list with the component.
    m_BaseSubject = null;
  }
  
  public void RegisterObserver(IObserver observer)
  {
    BaseSubject.RegisterObserver(observer);
  }
  
  public void UnregisterObserver(IObserver observer)
  {
    BaseSubject.UnregisterObserver(observer);
  }
  
  public virtual void NotifyObservers(object args = null)
  {
    BaseSubject.NotifyObservers(args);
  }
}
