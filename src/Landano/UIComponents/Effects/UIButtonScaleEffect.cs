/*
 * Scales the target to m_DownScale while pressed, and back to the scale recorded in Awake on up,
 * fire, cancel or ResetSize.
 */
using UnityEngine;

namespace Landano.UIComponents.Effects
{
  public class UIButtonScaleEffect : UIButtonEffect
  {
    [SerializeField]
    private bool    m_UseScaleByFactor;
    [SerializeField]
    private Vector3 m_DownScale          = Vector3.one;
    [SerializeField]
    private float   m_ScaleByFactor      = 1f;
    private Vector3 m_InitialScale       = Vector3.one;
    
    protected override void OnButtonCancel()
    {
      OnButtonUp();
    }
    
    protected override void Awake()
    {
      base.Awake();
      m_InitialScale = m_GameObjectToEffect.transform.localScale;
      // With the factor option on, the press scale is derived from the starting scale and replaces
      // the inspector value. For example, a scale of (2,2,2) with a factor of 0.9 gives
      // (1.8,1.8,1.8).
      if (m_UseScaleByFactor)
      {
        m_DownScale = m_GameObjectToEffect.transform.localScale * m_ScaleByFactor; 
      }
    }
    
    public void      ResetSize()
    {
      OnButtonUp();
    }

    protected override void      OnButtonDown()
    {
      m_GameObjectToEffect.transform.localScale = m_DownScale;
    }
    
    protected override void OnButtonUp()
    {
      m_GameObjectToEffect.transform.localScale = m_InitialScale;
    }
    
    protected override void OnButtonFire()
    {
      OnButtonUp();
    }
  }
}
