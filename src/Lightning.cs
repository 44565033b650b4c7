/*
 * Collects every LightningLineRenderer below this object, inactive ones included, in Awake and
 * starts all of them toward the given object; both public methods do the same.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lightning : MonoBehaviour {
   private List<LightningLineRenderer> m_Lines = new List<LightningLineRenderer>();

   private void Awake() {
      m_Lines.AddRange(GetComponentsInChildren<LightningLineRenderer>(true));
   }

   public void StartLightning(GameObject toFollow) {
      m_Lines.ForEach(line => line.StartLine(toFollow));
   }

   public void SetLightning(GameObject finalTarget) {
      m_Lines.ForEach(line => line.StartLine(finalTarget));
   }
}
