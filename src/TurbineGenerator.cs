/*
 * Animates a generator's status lights through offline, starting and online phases. A single
 * copied material is shared by every front and back light, and its colour is driven by iTween
 * value tweens whose completion method names chain one phase into the next. A light turns red or
 * green by shifting the frame number in its sprite name. StartGenerator fades the lights to white,
 * then a short timer turns lights green one by one before the online pulse begins and the online
 * callback fires once. StopGenerator fades the lights out, turns them red, fades them back in and
 * enters the offline pulse. Each pulse re-invokes itself on completion and loops until another
 * phase calls iTween.Stop.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurbineGenerator : MonoBehaviour
{
    /// <summary>
    /// Each callback is cleared after it fires, so it runs at most once per StartGenerator or
    /// StopGenerator call.
    /// </summary>
    public Action OnTurbineIsOnline { get; set; }
    public Action OnTurbineIsOffline { get; set; }

    private const string GREEN_COMPUTER_KEY = "ComputerGreen";
    private const string RED_COMPUTER_KEY = "ComputerRed";
    private const float OFFLINE_ANIMATION_DURATION = 2.0f;
    private const float ONLINE_ANIMATION_DURATION = 0.5f;
    private const float STARTING_FADE_ANIMATION_DURATION = 1.0f;
    private const float FLICKER_DURARTION = 0.02f;

    /// <summary>
    /// Dim level for the offline pulse, also used to darken the generator body.
    /// </summary>
    private const float COLOR_CORRECTION_RATIO = 0.6f;
    /// <summary>
    /// Dim level for the online pulse, which stays brighter than the offline one.
    /// </summary>
    private const float LIGHT_COLOR_CORRECTION_RATIO = 0.8f;

    private const string BACK_LIGHT_PREFIX = "Back_";
    private const string FRONT_LIGHT_PREFIX = "Front_";

    [SerializeField]
    protected Material m_LightMaterial;
    [SerializeField]
    protected List<LandanoSprite> m_FrontLights = new List<LandanoSprite>();
    [SerializeField]
    protected List<LandanoSprite> m_BackLights = new List<LandanoSprite>();

    [SerializeField]
    protected eGeneratorState m_CurrentState;

    [SerializeField]
    protected Renderer m_GeneratorRenderer;
    [SerializeField]
    protected LandanoSprite m_ComputerSprite;

    private Material m_DarkenedMat;
    private int m_CurrentLightIndex = 0;
    private int m_LoopIndex = 0;
    private Color m_TargetColor;

    Timer m_LightAnimTimer = new Timer(FLICKER_DURARTION, false);

    public enum eGeneratorState
    {
        OFFLINE,
        STARTING,
        ONLINE,
    }

    public void Awake()
    {
        InitAlternateMaterial();
        switch (m_CurrentState)
        {
            case eGeneratorState.OFFLINE:
                OfflineInit();
                break;
            case eGeneratorState.STARTING:
                break;
            case eGeneratorState.ONLINE:
                OnlineInit();
                break;
        }
    }

    public void OnGUI()
    {
    }

    public void Update()
    {
        m_LightAnimTimer.Update();
    }

    public void StartGenerator(Action onTurbineIsOnline = null)
    {
        // Replaces any callback still pending from an earlier call, and null is accepted.
        OnTurbineIsOnline = onTurbineIsOnline;
        StartStartingAnimation();
    }

    public void StopGenerator( Action onTurbineIsOffline = null)
    {
        OnTurbineIsOffline = onTurbineIsOffline;
        StartShutDownAnimation();
    }

    /// <summary>
    /// Setting STARTING here only records the state; StartGenerator is what runs the start
    /// sequence.
    /// </summary>
    public void SetGeneratorState(eGeneratorState state)
    {
        m_CurrentState = state;
        switch (m_CurrentState)
        {
            case eGeneratorState.OFFLINE:
                OfflineInit();
                break;
            case eGeneratorState.STARTING:
                break;
            case eGeneratorState.ONLINE:
                OnlineInit();
                break;
        }
    }

    #region Init Methods
    private void InitAlternateMaterial()
    {
        // Copying the material lets the colour tweens change only this generator's lights and
        // leave the material asset and other users untouched.
        Material newMat = new Material(m_LightMaterial);
        newMat.name = "GeneratorLightCopy";

        m_LightMaterial = newMat;

        foreach (LandanoSprite item in m_FrontLights)
        {
            item.GetComponent<Renderer>().sharedMaterial = m_LightMaterial;            
        }

        foreach (LandanoSprite item in m_BackLights)
        {
            item.GetComponent<Renderer>().sharedMaterial = m_LightMaterial;
        }

        if(m_GeneratorRenderer != null)
        {
            // Multiplies RGB by 0.6 and keeps alpha, so white becomes 0.6 grey.
            m_DarkenedMat = new Material(m_GeneratorRenderer.material);
            Color darkenColor = m_DarkenedMat.color;
            darkenColor.r *= COLOR_CORRECTION_RATIO;
            darkenColor.g *= COLOR_CORRECTION_RATIO;
            darkenColor.b *= COLOR_CORRECTION_RATIO;

            m_DarkenedMat.color = darkenColor;
            m_DarkenedMat.name = "DarkMat";
        }
    }

    private void OfflineInit()
    {
        foreach (LandanoSprite item in m_FrontLights)
        {
            SetLightToRed(item, FRONT_LIGHT_PREFIX);
        }

        foreach (LandanoSprite item in m_BackLights)
        {
            SetLightToRed(item, BACK_LIGHT_PREFIX);
        }
        StartOfflineAnimation();
    }

    private void StartingInit()
    {
        foreach (LandanoSprite item in m_FrontLights)
        {
            SetLightToRed(item, FRONT_LIGHT_PREFIX);
        }

        foreach (LandanoSprite item in m_BackLights)
        {
            SetLightToRed(item, BACK_LIGHT_PREFIX);
        }
        StartStartingAnimation();
    }

    private void OnlineInit()
    {
        foreach (LandanoSprite item in m_FrontLights)
        {
            SetLightToGreen(item, FRONT_LIGHT_PREFIX);
        }

        foreach (LandanoSprite item in m_BackLights)
        {
            SetLightToGreen(item, BACK_LIGHT_PREFIX);
        }

        StartOnlineAnimation();        
    }

    #endregion //Init Methods

    #region Animations
    private void StartOfflineAnimation()
    {
        // Stops any running tween and the flicker timer so no earlier phase keeps writing colours
        // or re-triggering itself.
        iTween.Stop(gameObject);
        m_LightAnimTimer.Stop();
        if (OnTurbineIsOffline != null)
        {
            OnTurbineIsOffline();
            OnTurbineIsOffline = null;
        }

        m_CurrentState = eGeneratorState.OFFLINE;
        m_ComputerSprite.SwitchSprite(RED_COMPUTER_KEY);
        // The direction follows the current red channel: at or below 0.6 the lights fade up from
        // 0.6 to white, otherwise down from white to 0.6. Completion calls this method again, so
        // the lights pulse in two-second halves.
        if (m_LightMaterial.color.r <= COLOR_CORRECTION_RATIO)
        {
            FadeToColor(new Color(COLOR_CORRECTION_RATIO, COLOR_CORRECTION_RATIO, COLOR_CORRECTION_RATIO, 1.0f), Color.white, OFFLINE_ANIMATION_DURATION, "StartOfflineAnimation");
        }
        else
        {
            FadeToColor(Color.white, new Color(COLOR_CORRECTION_RATIO, COLOR_CORRECTION_RATIO, COLOR_CORRECTION_RATIO, 1.0f), OFFLINE_ANIMATION_DURATION, "StartOfflineAnimation");
        }
    }

    private void StartOnlineAnimation()
    {
        iTween.Stop(gameObject);
        if (OnTurbineIsOnline != null)
        {
            OnTurbineIsOnline();
            OnTurbineIsOnline = null;
        }

        m_CurrentState = eGeneratorState.ONLINE;
        m_ComputerSprite.SwitchSprite(GREEN_COMPUTER_KEY);
        // Same pulse as the offline one, but between 0.8 and white in half-second halves.
        if (m_LightMaterial.color.r <= LIGHT_COLOR_CORRECTION_RATIO)
        {
            FadeToColor(new Color(LIGHT_COLOR_CORRECTION_RATIO, LIGHT_COLOR_CORRECTION_RATIO, LIGHT_COLOR_CORRECTION_RATIO, 1.0f), Color.white, ONLINE_ANIMATION_DURATION, "StartOnlineAnimation");
        }
        else
        {
            FadeToColor(Color.white, new Color(LIGHT_COLOR_CORRECTION_RATIO, LIGHT_COLOR_CORRECTION_RATIO, LIGHT_COLOR_CORRECTION_RATIO, 1.0f), ONLINE_ANIMATION_DURATION, "StartOnlineAnimation");
        }
        
    }

    private void StartStartingAnimation()
    {
        iTween.Stop(gameObject);
        m_CurrentState = eGeneratorState.STARTING;
        // Starts from the current colour so the fade to white has no jump, then hands over to the
        // flicker loop.
        FadeToColor(m_LightMaterial.color, Color.white, STARTING_FADE_ANIMATION_DURATION, "StartLightLoopAnimation");
    }

    private void StartLightLoopAnimation()
    {
        m_LightAnimTimer.StartTime = FLICKER_DURARTION;
        m_LightAnimTimer.m_OnDone = OnLightAnimTimerDone;

        // Resetting both indices restarts the green sweep from the first light.
        m_CurrentLightIndex = 0;
        m_LoopIndex = 0;
        m_LightAnimTimer.Start();
    }

    private void OnLightAnimTimerDone()
    {
        AnimateLightList(m_FrontLights, FRONT_LIGHT_PREFIX);
        AnimateLightList(m_BackLights, BACK_LIGHT_PREFIX);

        // Wrapping uses the front list's count for both lists. With 3 front lights the index runs
        // 0,1,2 three times, so online begins after 9 ticks.
        m_CurrentLightIndex++;
        if (m_CurrentLightIndex >= m_FrontLights.Count)
        {
            m_CurrentLightIndex = 0;
            m_LoopIndex++;
        }

        // An empty front list goes online after a single tick, because both counters immediately
        // reach zero.
        if (m_LoopIndex >= m_FrontLights.Count)
        {
            StartOnlineAnimation();
        }
        else
        {
            m_LightAnimTimer.Start();
        }
    }

    private void StartShutDownAnimation()
    {
        iTween.Stop(gameObject);
        m_LightAnimTimer.Stop();
        // Fades to transparent white over one second; EndShutDownAnimation then swaps in red
        // frames while the lights are invisible.
        FadeToColor(m_LightMaterial.color, new Color(1.0f, 1.0f, 1.0f, 0.0f), STARTING_FADE_ANIMATION_DURATION, "EndShutDownAnimation");
    }
    
    private void EndShutDownAnimation()
    {
        foreach (LandanoSprite item in m_FrontLights)
        {
            SetLightToRed(item, FRONT_LIGHT_PREFIX);
        }

        foreach (LandanoSprite item in m_BackLights)
        {
            SetLightToRed(item, BACK_LIGHT_PREFIX);
        }

        // Fades back to opaque white, then the offline pulse starts and fires the offline
        // callback.
        FadeToColor(m_LightMaterial.color, new Color(1.0f, 1.0f, 1.0f, 1.0f), STARTING_FADE_ANIMATION_DURATION, "StartOfflineAnimation");
    }
    #endregion //Animations

    #region Helpers
    private void AnimateLightList(List<LandanoSprite> lights, string prefix)
    {
        // Lights below the loop index are skipped and stay green from earlier passes. Example with
        // 4 lights, loop 1 and current 2: light 0 is untouched, lights 1 and 2 turn green and
        // light 3 turns red.
        for (int i = m_LoopIndex; i < lights.Count; i++)
        {
            LandanoSprite item = lights[i];
            if (i == m_CurrentLightIndex || i <= m_LoopIndex)
            {
                SetLightToGreen(item, prefix);
            }
            else
            {
                SetLightToRed(item, prefix);
            }
        }
    }

    protected void FadeToColor(Color from, Color to, float duration, string nextAnimation)
    {
        Hashtable hash = new Hashtable();
        hash.Add("from", from);
        hash.Add("to", to);
        hash.Add("time", duration);
        hash.Add("onupdate", "OnUpdateColor");
        hash.Add("onupdatetarget", gameObject);
        hash.Add("oncomplete", nextAnimation);
        hash.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, hash);
    }

    /// <summary>
    /// iTween calls this by name on every update of a colour tween, passing the interpolated
    /// colour.
    /// </summary>
    protected void OnUpdateColor(Color color)
    {
        m_LightMaterial.color = color;

        foreach (LandanoSprite item in m_FrontLights)
        {
            // Every light receives the same shared copy, so one colour change updates them all.
            item.GetComponent<Renderer>().material = m_LightMaterial;
        }

        foreach (LandanoSprite item in m_BackLights)
        {
            item.GetComponent<Renderer>().material = m_LightMaterial;
        }
    }

    private void SetLightToRed(LandanoSprite sprite, string prefix)
    {
        string currentSprite = sprite.CurrentSprite;
        // Reads the first run of digits in the sprite name, and a name without digits makes
        // int.Parse throw.
        string numberString = System.Text.RegularExpressions.Regex.Match(currentSprite, @"\d+").Value;
        int indexInt = int.Parse(numberString);

        // Frames 1 to 10 are green and higher frames are red. Example: Front_03 gives 3, then 13
        // and Front_13, while a frame already at 13 stays unchanged.
        if(indexInt <= 10)
        {
            indexInt += 10;
        }

        string redString = prefix + indexInt.ToString();
        sprite.SwitchSprite(redString);
    }

    private void SetLightToGreen(LandanoSprite sprite, string prefix)
    {
        string currentSprite = sprite.CurrentSprite;
        string numberString = System.Text.RegularExpressions.Regex.Match(currentSprite, @"\d+").Value;
        int indexInt = int.Parse(numberString);
        // Example: Back_13 gives 13, then 3 and Back_03 after zero padding; frame 10 keeps the
        // name Back_10.
        if(indexInt > 10)
        {
            indexInt -= 10;
        }

        if(indexInt < 10)
        {
            prefix += "0";
        }

        string redString = prefix + indexInt.ToString();
        sprite.SwitchSprite(redString);
    }
    #endregion //Helpers
}
