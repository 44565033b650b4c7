/*
 * Pops a sign in and back out with a chain of iTween scale tweens: Reveal grows it to full size,
 * two pulses to 1.33 and back follow, then it shrinks to zero and deactivates, so a reveal hides
 * itself again after about 1.67 seconds. Each step names the next one in "oncomplete", which
 * iTween invokes by method name, so renaming a step breaks the chain. The x and y sign multipliers
 * keep a mirrored sign mirrored, and only the two immediate methods capture them, so one of those
 * must run before Reveal.
 */
using System.Collections;
using UnityEngine;

public class NoPowerSign : MonoBehaviour
{
    //================================================================================
    // Enums
    //--------------------------------------------------------------------------------
    public enum eSignState
    {
        HIDDEN,
        HIDING,
        REVEALING,
        REVEALED
    }


    //================================================================================
    // Variables
    //--------------------------------------------------------------------------------
    protected const float SCALE_DURATION = 0.5f; // Seconds


    /// <summary>
    /// Set by OnPowerUp and cleared by OnPowerShutDown, so repeated power-up calls hide the sign
    /// once.
    /// </summary>
    protected bool m_IsPoweredUp;
    protected eSignState m_State = eSignState.HIDDEN;

    /// <summary>
    /// These stay 0 until an immediate method records them, and until then the tweens target a
    /// scale of zero on x and y.
    /// </summary>
    protected float m_LocalScaleXSign;
    protected float m_LocalScaleYSign;


    //================================================================================
    // Interface Methods
    //--------------------------------------------------------------------------------
    public virtual void Reveal()
    {
        gameObject.SetActive(true);
        StartScaleUp();
    }


    public virtual void Hide()
    {
        if (m_State != eSignState.HIDDEN || m_State != eSignState.HIDING)
        {
            // The object is reactivated so the shrink tween can run on it and end in OnHidden.
            gameObject.SetActive(true);
            StartScaleDown();
        }
    }


    public virtual void OnPowerUp()
    {
        if (!m_IsPoweredUp)
        {
            m_IsPoweredUp = true;
            Hide();
        }
    }


    public virtual void OnPowerShutDown()
    {
        // This only clears the flag; the sign does not show again until Reveal is called.
        if (m_IsPoweredUp)
        {
            m_IsPoweredUp = false;
        }
    }


    public virtual void OnPowerShutDownImmediate()
    {
        ShutDownImmediate();
    }


    public virtual void OnPowerUpImmediate()
    {
        PowerUpImmediate();
    }


    //================================================================================
    // Internal Methods
    //--------------------------------------------------------------------------------
    protected virtual void StartScaleUp()
    {
        m_State = eSignState.REVEALING;

        Hashtable args = new Hashtable();
        // The target is unit size with the recorded signs, e.g. a sign mirrored on x records -1
        // and grows to (-1, 1, 1).
        args.Add("scale", new Vector3(1.0f * m_LocalScaleXSign, 1.0f * m_LocalScaleYSign, 1.0f));
        args.Add("time", SCALE_DURATION);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "PulseUp");
        args.Add("easetype", iTween.EaseType.easeInQuad);
        iTween.ScaleTo(gameObject, args);
    }


    protected virtual void PulseUp()
    {
        Hashtable args = new Hashtable();
        args.Add("scale", new Vector3(1.33f * m_LocalScaleXSign, 1.33f * m_LocalScaleYSign, 1.33f));
        // Each pulse leg takes a third of SCALE_DURATION, about 0.167 seconds.
        args.Add("time", SCALE_DURATION / 3);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "PulseDown");
        args.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(gameObject, args);
    }


    protected virtual void PulseDown()
    {
        Hashtable args = new Hashtable();
        args.Add("scale", new Vector3(1.0f * m_LocalScaleXSign, 1.0f * m_LocalScaleYSign, 1.0f));
        args.Add("time", SCALE_DURATION / 3);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "PulseUpAgain");
        args.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(gameObject, args);
    }


    protected virtual void PulseUpAgain()
    {
        Hashtable args = new Hashtable();
        args.Add("scale", new Vector3(1.33f * m_LocalScaleXSign, 1.33f * m_LocalScaleYSign, 1.33f));
        args.Add("time", SCALE_DURATION / 3);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "PulseDownAgain");
        args.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(gameObject, args);
    }


    protected virtual void PulseDownAgain()
    {
        Hashtable args = new Hashtable();
        args.Add("scale", new Vector3(1.0f * m_LocalScaleXSign, 1.0f * m_LocalScaleYSign, 1.0f));
        args.Add("time", SCALE_DURATION / 3);
        args.Add("oncompletetarget", gameObject);
        // The last pulse hands over to StartScaleDown, which ends the reveal cycle by shrinking
        // the sign out.
        args.Add("oncomplete", "StartScaleDown");
        args.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(gameObject, args);
    }


    protected virtual void StartScaleDown()
    {
        m_State = eSignState.HIDING;

        Hashtable args = new Hashtable();
        args.Add("scale", Vector3.zero);
        args.Add("time", SCALE_DURATION);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "OnHidden");
        args.Add("easetype", iTween.EaseType.easeOutQuad);
        iTween.ScaleTo(gameObject, args);
    }


    protected virtual void OnHidden()
    {
        m_State = eSignState.HIDDEN;
        // Deactivated after the shrink; Reveal activates it again.
        gameObject.SetActive(false);
    }


    protected virtual void OnRevealed()
    {
        m_State = eSignState.REVEALED;
    }


    protected virtual void ShutDownImmediate()
    {
        // Mathf.Sign returns 1 for zero, so a call made when the scale is already zero records 1
        // for both axes.
        m_LocalScaleXSign = Mathf.Sign(gameObject.transform.localScale.x);
        m_LocalScaleYSign = Mathf.Sign(gameObject.transform.localScale.y);

        transform.localScale = Vector3.zero;
        // Left active at zero scale, ready for Reveal to grow it.
        gameObject.SetActive(true);
    }


    protected virtual void PowerUpImmediate()
    {
        m_LocalScaleXSign = Mathf.Sign(gameObject.transform.localScale.x);
        m_LocalScaleYSign = Mathf.Sign(gameObject.transform.localScale.y);

        transform.localScale = Vector3.zero;
        // Same capture as ShutDownImmediate, but the sign is left hidden and inactive.
        gameObject.SetActive(false);
    }
}
