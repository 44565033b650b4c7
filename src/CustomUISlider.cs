/*
 * Extends the slider so that a drag only moves the value when it starts close to the slider's
 * handle, and reports the end of each touch through an optional callback. OnTouchBegan sets
 * m_TouchBeginValid, OnTouchMoved reads it and OnTouchEnded clears it, so each begin-to-end touch
 * decides on its own whether it drags. SetTouchesEnabled switches all three handlers off.
 */
using UnityEngine;


public class CustomUISlider : UISlider
{
    public delegate void OnSliderTouchEnded();


    protected const float SLIDER_BUTTON_TOUCH_RADIUS = 35f;


    public OnSliderTouchEnded m_OnSliderTouchEnded = null;


    /// <summary>
    /// This radius is in world units, because the touch is converted with ScreenToWorldPoint before
    /// the distance check. With the default of 35, a touch 30 units from the handle starts a drag
    /// and one 40 units away does not.
    /// </summary>
    [SerializeField]
    protected float m_SliderButtonTouchRadius = SLIDER_BUTTON_TOUCH_RADIUS;


    protected bool m_TouchBeginValid = false;


    private bool m_IsTouchesEnabled = true;



    protected override void Awake()
    {
        // Base
        base.Awake();

        // Enable multi touch
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
    }


    public override bool OnTouchBegan(TouchEvent evt)
    {
        if (m_IsTouchesEnabled)
        {
            // Check if button is touched
            Vector2 touchPosition = m_Camera.ScreenToWorldPoint(evt.position);
            Vector2 buttonPosition = m_Slider.transform.position;

            if (Vector2.Distance(touchPosition, buttonPosition) <= m_SliderButtonTouchRadius)
            {
                m_TouchBeginValid = true;
                UpdateRatio(evt);
            }

            return true;
        }

        return false;
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        if (m_IsTouchesEnabled && m_TouchBeginValid)
        {
            UpdateRatio(evt);
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        if (m_IsTouchesEnabled)
        {
            // Base
            base.OnTouchEnded(evt);

            if (m_OnSliderTouchEnded != null)
            {
                m_OnSliderTouchEnded();
            }

            m_TouchBeginValid = false;
        }
    }


    // Public Interface
    public void SetTouchesEnabled(bool isEnabled)
    {
        m_IsTouchesEnabled = isEnabled;
    }
}
