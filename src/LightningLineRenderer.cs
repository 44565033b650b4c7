/*
 * Draws a jagged bolt from this object toward a target, rebuilding its shape every 0.1 to 0.2
 * seconds and flipping visibility every 0 to 0.1 seconds. Both timers honour the pause manager and
 * advance in LateUpdate; StartLine must run first, since redraw reads the target.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LightningLineRenderer : MonoBehaviour {
   private const float INACCURACY = 0.7f;

   private LineRenderer m_LineRenderer = null;
   private Timer m_RedrawTimer = new Timer(0f,false);
   private Timer m_FlashTimer = new Timer(0f,false);
   private GameObject m_Target = null;

   private readonly Vector2 ARC_LENGTH_RANGE = new Vector2(10f, 30f);
   private readonly Vector2 REDRAW_INTERVAL_RANGE = new Vector2(0.1f, 0.2f);
   private readonly Vector2 FLASH_INTERVAL_RANGE = new Vector2(0f, 0.1f);

   private void Awake() {
      m_LineRenderer = GetComponent<LineRenderer>();

      m_RedrawTimer.IsHandlingPauseManager = true;
      m_RedrawTimer.m_OnDone = RedrawLine;

      m_FlashTimer.IsHandlingPauseManager = true;
      m_FlashTimer.m_OnDone = FlashLine;
   }

   private void LateUpdate() {
      m_RedrawTimer.Update();
      m_FlashTimer.Update();
   }

   public void StartLine(GameObject target) {
      m_Target = target;
      RedrawLine();
      FlashLine();
   }

   public void StopLine() {
      m_RedrawTimer.Stop();
      m_FlashTimer.Stop();
      m_LineRenderer.positionCount = 1;
   }

   private void RedrawLine() {
      Vector3 origin = gameObject.transform.position;
      int lineIndex = 1;

      m_LineRenderer.SetPosition(0, origin);

      // Segments of 10 to 30 units are added until the tip is within 30 units of the target, so
      // the bolt ends near it, not on it.
      while ((Vector3.Distance(m_Target.transform.position,origin) > ARC_LENGTH_RANGE.y)) {
         m_LineRenderer.positionCount = lineIndex + 1;

         Vector3 dir = m_Target.transform.position - origin;
         // Flattened to the XY plane, so every point keeps the starting z.
         dir.z = 0f;
         dir.Normalize();
         dir = RandomizeDirection(dir, INACCURACY);

         dir = dir * Random.Range(ARC_LENGTH_RANGE.x, ARC_LENGTH_RANGE.y);

         dir += origin;

         origin = dir;

         m_LineRenderer.SetPosition(lineIndex, dir);
         ++lineIndex;
      }

      m_RedrawTimer.Start(Random.Range(REDRAW_INTERVAL_RANGE.x, REDRAW_INTERVAL_RANGE.y));
   }

   private void FlashLine() {
      m_LineRenderer.enabled = !m_LineRenderer.enabled;
      m_FlashTimer.Start(Random.Range(FLASH_INTERVAL_RANGE.x, FLASH_INTERVAL_RANGE.y));
   }

   private Vector3 RandomizeDirection(Vector3 direction, float inaccuracy) {

      // Adds up to 0.7 on x and y before renormalising, bending each segment off the straight
      // line.
      direction += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * inaccuracy;

      direction.Normalize();
      return direction;
   }
}
