/*
 * Base for button press feedback. On Awake it fetches the required UIButton on the same object,
 * subscribes handlers to its cancel, down, fired and up events, and resolves the object to
 * animate. Subclasses implement the handlers, and OnDestroy removes the subscriptions.
 */
using UnityEngine;

namespace Landano.UIComponents.Effects
{
  [RequireComponent(typeof(UIButton))]
  public abstract class UIButtonEffect : MonoBehaviour
  {
    [SerializeField]
    protected GameObject       m_GameObjectToEffect;
    private UIButton           m_Button;
    
    protected virtual void     Awake()
    {
      m_Button                       =  GetComponent<UIButton>();
      m_Button.ButtonCancelResponse  += OnButtonCancel;
      m_Button.ButtonDownResponse    += OnButtonDown;
      m_Button.ButtonFiredResponse   += OnButtonFire;
      m_Button.ButtonUpResponse      += OnButtonCancel;
      
      // Falls back to this object when none is assigned, so subclasses can read its transform in
      // Awake after calling base.
      if (m_GameObjectToEffect == null)
      {
        m_GameObjectToEffect = gameObject;
      }
    }

    protected virtual void     OnDestroy()
    {
      m_Button.ButtonCancelResponse  -= OnButtonCancel;
      m_Button.ButtonDownResponse    -= OnButtonDown;
      m_Button.ButtonFiredResponse   -= OnButtonFire;
      m_Button.ButtonUpResponse      -= OnButtonCancel;
    }
    
    protected abstract void    OnButtonCancel();
    protected abstract void    OnButtonDown();
    protected abstract void    OnButtonFire();
    protected abstract void    OnButtonUp();
  }
}
