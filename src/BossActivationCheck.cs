/*
 * Shows this object only when the final-boss state matches m_IsActiveDuringFinalBoss, checked once
 * in Awake.
 */
using UnityEngine;

public class BossActivationCheck : MonoBehaviour {
   [SerializeField] private bool m_IsActiveDuringFinalBoss;

   void Awake() {
      if (MissionManager.IsInstanceNull) {
         return;
      }
      bool finalBossState = MissionManager.Instance.CurrentMission.IsFinalBoss || MorbotsMinigameView.IsForcingFinalBoss;
      // Equality test (XNOR): a boss mission with the flag false gives false, so the object is
      // hidden.
      finalBossState = !(finalBossState ^ m_IsActiveDuringFinalBoss);
      gameObject.SetActive(finalBossState);
   }
}
