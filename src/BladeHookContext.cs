/*
 * Holds the hook minigame's shared scene references and runs its state machine, starting in the
 * intro state. Init first reparents the arm under a named child of the body rig and the hook
 * container under a named child of the arm. It then enters the intro state and starts a voice-hint
 * countdown. A touch becomes a world point. The first hookable in its normal state under that
 * point becomes the target; if none is there, the point itself is the target, and the throw state
 * is entered. States call DrawCord and HideCord while the hook moves, and call OnHookableCaught
 * when a reel ends with an object. The hint countdown restarts on every touch and after every
 * hint, so a hint plays only after a stretch without touches.
 */
using System.Collections.Generic;
using UnityEngine;

public class BladeHookContext : CommonContext
{
  /// <summary>
  /// Default for m_HookSpeed. The reel state multiplies it by Time.deltaTime, so it is a distance
  /// per second.
  /// </summary>
  protected const float HOOK_MOVEMENT_SPEED = 2000f;

  /// <summary>
  /// Names of child transforms looked up with FindChildByName. If a lookup finds nothing, the
  /// matching reparenting or anchor step is skipped.
  /// </summary>
  protected const string HOOK_NULL_NAME = "Hook_Far_child";
  protected const string ARM_CORD_NULL_NAME = "Hook_child";
  protected const string RIGHT_ARM_NULL_NAME = "Null_Left_Arm_child";

  /// <summary>
  /// Seconds without a touch before a voice hint is attempted.
  /// </summary>
  protected const float VO_HINT_TIME = 10f;

  [SerializeField]
  protected HookController m_HookController;

  [SerializeField]
  protected ArmController m_ArmController;

  [SerializeField]
  protected Animation m_BodyAnimation;

  [SerializeField]
  protected Animation m_ArmAnimation;

  [SerializeField]
  protected Transform m_HookContainer;

  [SerializeField]
  protected LandanoSprite m_Hook;

  [SerializeField]
  protected float m_HookSpeed = HOOK_MOVEMENT_SPEED;

  [SerializeField]
  protected LineRenderer m_LineRenderer;

  /// <summary>
  /// End of the cord at the hook. It is assigned from outside through HookCordAnchor and must be
  /// set before DrawCord runs, because DrawCord reads its transform.
  /// </summary>
  protected GameObject m_HookCordAnchor;

  /// <summary>
  /// Arm end of the cord. It is found once in SetHookParent and stays null if that child is
  /// missing.
  /// </summary>
  protected Transform m_ArmCordAnchor;

  /// <summary>
  /// Local position given to the arm after it is parented under the body's child transform.
  /// </summary>
  protected Vector3 ARM_OFFSET = new Vector3(57f, -26f, 0f);

  /// <summary>
  /// Object the current throw is aimed at. ThrowHook(HookableObjectContext) sets it and
  /// OnHookableCaught clears it; null means the throw went to an empty point.
  /// </summary>
  protected HookableObjectContext m_Hookable;

  protected Timer m_VOHintTimer = new Timer(VO_HINT_TIME, false);

  public ArmController ArmController
  {
    get
    {
      return m_ArmController;
    }
  }

  public Animation BodyAnimation
  {
    get
    {
      return m_BodyAnimation;
    }
  }

  public Animation ArmAnimation
  {
    get
    {
      return m_ArmAnimation;
    }
  }

  public GameObject Hook
  {
    get
    {
      return m_Hook.gameObject;
    }
  }

  public float HookSpeed
  {
    get
    {
      return m_HookSpeed;
    }
  }

  public Transform HookContainer
  {
    get
    {
      return m_HookContainer;
    }
  }

  public HookableObjectContext Hookable
  {
    get
    {
      return m_Hookable;
    }
    set
    {
      m_Hookable = value;
    }
  }

  public GameObject HookCordAnchor
  {
    get
    {
      return m_HookCordAnchor;
    }
    set
    {
      m_HookCordAnchor = value;
    }
  }

  protected override void Update()
  {
    base.Update();

    // The hint timer only advances when ticked here, once per frame.
    m_VOHintTimer.Update();
  }

  public override void Init()
  {
    base.Init();

    // Reparenting must come before the intro state, because that state plays the arm clip and
    // later shows the hook.
    InitArmAnimation();

    SetCurrentState(eBladeHookStateId.INTRO_STATE);

    m_VOHintTimer.IsHandlingPauseManager = true;
    m_VOHintTimer.m_OnDone = OnVOHintTimerDone;
    m_VOHintTimer.Start();
  }

  public virtual bool IsHookReady()
  {
    // Accepts a throw only when no state is set or the idle state is current. This lets the idle
    // state ignore touches while a throw or reel is still running.
    return m_CurrentState == null
      || (m_CurrentState != null && m_CurrentState.StateId == eBladeHookStateId.IDLE_STATE);
  }

  public virtual void ThrowHook(TouchEvent evt)
  {
    Vector3 target = CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);
    bool hookableIsTarget = false;

    // Only the first matching hookable is chosen because of the break. Objects that are not in
    // their normal state can't be targeted, and the throw then goes to the bare point.
    foreach (HookableObjectContext hookable in m_HookController.Hookables)
    {
      if (hookable.IsInNormalState() && hookable.OverlapPoint(target))
      {
        ThrowHook(hookable);

        hookableIsTarget = true;
        break;
      }
    }

    if (!hookableIsTarget)
    {
      ThrowHook(target);
    }

    // The throw sound plays for both kinds of target.
    AudioManager.Instance.PlaySFX("TRBGRH_BL_HookDown_START", false, 0f, 1f);
  }

  protected virtual void ThrowHook(Vector3 target)
  {
    // The point is stored on the throw state before switching, so that state has it when it
    // becomes current.
    BladeHookThrowState throwState = GetState(eBladeHookStateId.THROW_STATE) as BladeHookThrowState;
    throwState.TargetPosition = target;

    SetCurrentState(eBladeHookStateId.THROW_STATE);
  }

  protected virtual void ThrowHook(HookableObjectContext target)
  {
    // Only the hookable is recorded here; the throw state's TargetPosition is left as it was.
    m_Hookable = target;

    SetCurrentState(eBladeHookStateId.THROW_STATE);
  }

  public virtual void DrawCord()
  {
    // The renderer is enabled on first use and then updated every call. Point 0 sits at the arm,
    // point 1 at the hook.
    if (!m_LineRenderer.enabled)
    {
      m_LineRenderer.enabled = true;
    }

    m_LineRenderer.SetPosition(0, m_ArmCordAnchor.position);
    m_LineRenderer.SetPosition(1, m_HookCordAnchor.transform.position);
  }

  public virtual void HideCord()
  {
    if (m_LineRenderer.enabled)
    {
      m_LineRenderer.enabled = false;
    }
  }

  public virtual void OnHookableCaught()
  {
    // The order matters: the hookable is notified, its object is handed to the drop zone, and the
    // reference is cleared before the objective is reported. This method needs a non-null
    // m_Hookable; the reel state checks this before calling it.
    m_Hookable.OnCaught();

    m_HookController.DropZone.Add(m_Hookable.gameObject, null);
    m_Hookable = null;

    m_HookController.OnObjectiveAccomplished();
  }

  public override void OnTouchBegan(TouchEvent evt)
  {
    base.OnTouchBegan(evt);

    // Every touch restarts the full hint countdown.
    m_VOHintTimer.Start();
  }

  public virtual void StopHint()
  {
    m_VOHintTimer.Stop();
  }

  protected virtual void InitArmAnimation()
  {
    SetArmParent();
    SetHookParent();
  }

  protected virtual void SetArmParent()
  {
    // FindChildByName fills the list; only the first match is used.
    List<Transform> transforms = new List<Transform>();
    GenericFunctions.FindChildByName(m_BodyAnimation.transform, ref transforms, RIGHT_ARM_NULL_NAME);
    if (transforms.Count > 0)
    {
      m_ArmAnimation.transform.parent = transforms[0];

      m_ArmAnimation.transform.localPosition = ARM_OFFSET;
      m_ArmAnimation.transform.localEulerAngles = Vector3.zero;
      m_ArmAnimation.transform.localScale = Vector3.one;
    }
  }

  protected virtual void SetHookParent()
  {
    List<Transform> transforms = new List<Transform>();
    GenericFunctions.FindChildByName(m_ArmAnimation.transform, ref transforms, HOOK_NULL_NAME);
    if (transforms.Count > 0)
    {
      m_HookContainer.parent = transforms[0];

      m_HookContainer.localPosition = Vector3.zero;
      m_HookContainer.localEulerAngles = Vector3.zero;
      m_HookContainer.localScale = Vector3.one;
    }

    transforms.Clear();
    GenericFunctions.FindChildByName(m_ArmAnimation.transform, ref transforms, ARM_CORD_NULL_NAME);
    if (transforms.Count > 0)
    {
      m_ArmCordAnchor = transforms[0];
    }

    // The hook stays hidden until the intro state's appearance timer shows it.
    m_Hook.gameObject.SetActive(false);
  }

  protected virtual void OnVOHintTimerDone()
  {
    // During the intro, or with no state set, the countdown just restarts and no hint plays.
    // Otherwise the current state plays its hint and must call OnVOHintEnded to restart the
    // countdown. The base state's PlayVOHint does nothing, so outside idle the countdown waits for
    // the next touch.
    if (m_CurrentState != null && m_CurrentState.StateId != eBladeHookStateId.INTRO_STATE)
    {
      (m_CurrentState as BladeHookState).PlayVOHint();
    }
    else
    {
      m_VOHintTimer.Start();
    }
  }

  public virtual void OnVOHintEnded()
  {
    m_VOHintTimer.Start();
  }
}
