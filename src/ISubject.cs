/*
 * Subject side of the observer pattern; the NotifyObservers argument defaults to null when
 * omitted.
 */
using System;

public interface ISubject
{
  void RegisterObserver(IObserver aObserver);
  void UnregisterObserver(IObserver aObserver);

  void NotifyObservers(object args = null);
}
