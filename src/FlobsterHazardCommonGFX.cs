/*
 * Adds flobsters that follow iTween paths to the common hazard visuals. Update drives every
 * flobster each frame, and entering IN_PROGRESS starts them after the base sprite update.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlobsterHazardCommonGFX : HazardCommonGFX
{
  [SerializeField] protected List<FlobsterFollowItweenPath> m_Flobsters = new List<FlobsterFollowItweenPath>();

  protected void Update()
  {
    foreach(FlobsterFollowItweenPath flobster in m_Flobsters)
    {
      flobster.UpdateBehaviour();
    }
  }

  public override void UpdateHazardCommonGFX(HazardMapGFXController.eCompletionType completionType)
  {
    base.UpdateHazardCommonGFX(completionType);

    if (completionType == HazardMapGFXController.eCompletionType.IN_PROGRESS)
    {
      foreach(FlobsterFollowItweenPath flobster in m_Flobsters)
      {
        flobster.StartBehaviour();
      }
    }
  }
}
