/*
 * Keeps the static Instance and a list of IMinigameObjects, and forwards Initialize, Begin,
 * OnMinigameEnded (as End), Pause and Resume to each of them. PlayIntro and OnIntroCompleted do
 * nothing here, and PlayOutro only plays the outro jingle, so subclasses override them for their
 * own behaviour. Touches arrive through the TouchableComponent that Awake finds or adds, and are
 * passed on to the context.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every minigame controller. The last one awoken is Instance. The MinigameContext drives
/// the lifecycle (Initialize, PlayIntro, OnIntroCompleted, Begin, PlayOutro, OnMinigameEnded), and
/// the registered IMinigameObjects follow it. Touches come from the TouchManager through the
/// TouchableComponent, only while touches are enabled.
/// </summary>
public class MinigameController : MonoBehaviour, ITouchable
{
    protected const string OUTRO_JINGLE = "M_MINIGAME_OUTRO";

    private static MinigameController m_Instance;

    [SerializeField] protected MinigameContext m_MinigameContext;

    protected TouchableComponent m_TouchComponent;
    /// <summary>
    /// Holds no duplicates, and calls reach the objects in the order they registered.
    /// </summary>
    protected List<IMinigameObject> m_MinigameObjects = new List<IMinigameObject>();

    public static MinigameController Instance { get { return m_Instance; } }
    public static bool IsInstanceNull { get { return m_Instance == null; } }

    public MinigameContext Context { get { return m_MinigameContext; } }

    protected virtual void Awake()
    {
        // The controller awoken last becomes Instance, and OnDestroy clears it only while it still
        // points at this controller.
        m_Instance = this;

        m_TouchComponent = GetComponent<TouchableComponent>();
        if (m_TouchComponent == null)
        {
            m_TouchComponent = gameObject.AddComponent<TouchableComponent>();
        }
        // Points the touch component back at this controller, so its touch callbacks reach the
        // ITouchable methods below.
        m_TouchComponent.Touchable = this;
    }

    protected virtual void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public static void PlayOutroJingle()
    {
        AudioManager.Instance.SetMusicAsLooping(false);
        AudioManager.Instance.PlayMusic(OUTRO_JINGLE);
    }

    public void Register(IMinigameObject minigameObject)
    {
        // A second Register of the same object is ignored, so each object receives each call once.
        if (!m_MinigameObjects.Contains(minigameObject))
        {
            m_MinigameObjects.Add(minigameObject);
        }
    }

    public void Unregister(IMinigameObject minigameObject)
    {
        // Removing an object that is not in the list does nothing.
        m_MinigameObjects.Remove(minigameObject);
    }

    public void EnableTouches()
    {
        m_TouchComponent.enabled = true;
    }

    public void DisableTouches()
    {
        m_TouchComponent.enabled = false;
    }

    public virtual void Initialize()
    {
        // ToArray iterates over a copy, so an object can Register or Unregister during its call
        // without breaking the loop.
        foreach (IMinigameObject minigameObject in m_MinigameObjects.ToArray())
        {
            minigameObject.Initialize();
        }
    }

    public virtual void PlayIntro()
    {
    }

    public virtual void OnIntroCompleted()
    {
    }

    public virtual void Begin()
    {
        foreach (IMinigameObject minigameObject in m_MinigameObjects.ToArray())
        {
            minigameObject.Begin();
        }
    }

    public virtual void PlayOutro()
    {
        // An override that does not call the base method plays no jingle.
        PlayOutroJingle();
    }

    public virtual void OnMinigameEnded()
    {
        foreach (IMinigameObject minigameObject in m_MinigameObjects.ToArray())
        {
            minigameObject.End();
        }
    }

    public virtual void Pause()
    {
        foreach (IMinigameObject minigameObject in m_MinigameObjects.ToArray())
        {
            minigameObject.Pause();
        }
    }

    public virtual void Resume()
    {
        foreach (IMinigameObject minigameObject in m_MinigameObjects.ToArray())
        {
            minigameObject.Resume();
        }
    }

    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        m_MinigameContext.OnTouchBegan(evt);
        return true;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        m_MinigameContext.OnTouchMoved(evt);
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
        m_MinigameContext.OnTouchEnded(evt);
    }
}
