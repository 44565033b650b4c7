/*
 * Observer callback that receives the notifying subject and an untyped argument object.
 */
using System;

public interface IObserver
{
  void OnNotify(ISubject aSubject, object aArgs);
}
