using System.Collections.Generic;

/// <summary>
/// Observer list of a <c cref="Subject">Subject</c>. Observers are told in the order they
/// registered, and each at most once per registration.
/// </summary>
public class BaseSubject : ISubject
{
  private ISubject m_Subject;
  private List<IObserver> m_Observers = new List<IObserver>();

  public BaseSubject(ISubject subject)
  {
    m_Subject = subject;
  }

  public void RegisterObserver(IObserver observer)
  {
    if (observer != null && !m_Observers.Contains(observer))
    {
      m_Observers.Add(observer);
    }
  }

  public void UnregisterObserver(IObserver observer)
  {
    m_Observers.Remove(observer);
  }

  public void NotifyObservers(object args = null)
  {
    // A copy is walked, so observers may register or unregister while being notified.
    foreach (IObserver observer in m_Observers.ToArray())
    {
      observer.OnNotify(m_Subject, args);
    }
  }
}
