/*
 * Point hit-testing against the Collider2D on the same object; the Vector3 and Transform overloads
 * drop z.
 */
using UnityEngine;


public class MinigameTargettableObject : MonoBehaviour {

   protected Collider2D m_Bounds;

   void Awake() {

      m_Bounds = GetComponent<Collider2D>( );

   }

   public bool IsInBounds(Vector2 position) {
      return m_Bounds.OverlapPoint( position );
   }

   public bool IsInBounds(Vector3 position) {
      return IsInBounds( new Vector2( position.x, position.y ) );
   }

   public bool IsInBounds( Transform objTransform ) {
      return IsInBounds( objTransform.position );
   }
}
