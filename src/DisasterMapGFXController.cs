/*
 * Activates the effects of the first DisasterGFXData whose type matches; an unmatched type does
 * nothing, and other entries are not turned off.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisasterMapGFXController : MonoBehaviour
{  
  [SerializeField] protected List<DisasterGFXData> m_DisasterGFX;

  public void ActivateEffect(GameEnums.eDisasterType activeDisasterType)
  {
    var disasterGFX = m_DisasterGFX.Find(x => { return activeDisasterType == x.DisasterType; });

    if (disasterGFX != null)
    {
      disasterGFX.ActivateDisasterGFX();
    }
  }
}
