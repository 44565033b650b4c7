/*
 * Adds a position shift to the scale effect. Pressing moves the target by m_Offset from its
 * starting local position, then scales it. Fire and cancel restore both position and scale.
 */
using UnityEngine;

namespace Landano.UIComponents.Effects
{
  public class UIButtonScaleAndOffsetEffect : UIButtonScaleEffect
  {
     [SerializeField]
    private Vector3     m_Offset             = Vector3.zero;
    private Vector3     m_InitialPosition    = Vector3.zero;
    
    protected override void  Awake()
    {
      base.Awake();
      // Captured after base.Awake so the target is resolved. For example, a start of (0,0,0) with
      // an offset of (0,-2,0) gives (0,-2,0) while held.
      m_InitialPosition = m_GameObjectToEffect.transform.localPosition;
    }

    protected override void  OnButtonDown()
    {
      m_GameObjectToEffect.transform.localPosition = m_InitialPosition + m_Offset;
      base.OnButtonDown();
    }

    protected override void  OnButtonUp()
    {
      m_GameObjectToEffect.transform.localPosition = m_InitialPosition;
      base.OnButtonUp();
    }
    
    protected override void  OnButtonFire()
    {
      OnButtonUp();
    }

    protected override void  OnButtonCancel()
    {
      OnButtonUp();
    }
  }
}
