/*
 * Starts an outro and takes a callback to run when the outro event completes.
 */
using System;

public interface IOutroController
{
  void TriggerOutro(Action OnOutroEventCompleted);
}
