using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Generic <c cref="IObserver">observer</c> implementation.
/// 
/// Classes inherit from this class when they observe other <c cref="Subject">subjects</c>.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
  /// <summary>
  /// Public so Unity serializes it and the subjects can be assigned in the Inspector.
  /// </summary>
  public List<Subject> m_SubjectsList = new List<Subject>();

  protected virtual void Start()
  {
    RegisterSubjectsList();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    if(m_SubjectsList != null)
    {
      foreach (Subject subject in m_SubjectsList)
      {
        if (subject != null)
        {
          subject.UnregisterObserver(this);
        }
      }
      m_SubjectsList.Clear();
      m_SubjectsList = null;
    }
  }

  public virtual void OnNotify(ISubject subject, object args)
  {
  }

  /// <summary>
  /// Register to all the m_SubjectsList <c cref="Subject">subjects</c> in a loop.
  /// </summary>
  protected virtual void RegisterSubjectsList()
  {
    // Runs from Start, so subjects listed here are observed from the first frame onward. Empty
    // Inspector slots are skipped.
    foreach (Subject subject in m_SubjectsList)
    {
      if (subject != null)
      {
        subject.RegisterObserver(this);
      }
    }
  }
}
