/*
 * Forwards a hazard's completion state to each of its HazardSprite components; subclasses can
 * override to add their own visuals on top.
 */
using UnityEngine;
using System.Collections.Generic;
using static HazardMapGFXController;

public class HazardCommonGFX : MonoBehaviour
{
  [SerializeField] protected List<HazardSprite> m_HazardSprites = new List<HazardSprite>();

  public virtual void UpdateHazardCommonGFX(HazardMapGFXController.eCompletionType completionType)
  {
    foreach(HazardSprite sprite in m_HazardSprites)
    {
      sprite.UpdateSprite(completionType);
    }
  }
}
