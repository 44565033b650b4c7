/*
 * Steers a searchlight over an underground projection, works out which human sits under it, and
 * drives the flashing body lights and the patrol movement. The states write a target into
 * TouchedWorldPosition, and MoveLight copies it onto the projection renderer and the projection
 * camera, raised by a finger offset unless that is switched off. OnLightShining then targets the
 * nearest unrescued human overlapped by the projection collider and reports a fully shone human to
 * the current ChaseSearchState. Init must run first: it reparents the arm, the light anchor and
 * the flashing lights to named child transforms, enters the intro state and subscribes to each
 * human's rescue delegate. Patrol replays an iTween path that moves a patrol anchor, whose
 * position is fed back through OnPatrolUpdate.
 */
using UnityEngine;
using static TypeSafeEnum;
using System.Collections;
using System.Collections.Generic;

public class ChaseSearchContext : CommonContext
{
    /// <summary>
    /// Only used by GetFingerOffset, which lifts the light by MAX_OFFSET / 2.5, i.e. 60 world units
    /// above the touch.
    /// </summary>
    protected const float MAX_OFFSET = 150;
    /// <summary>
    /// Child names searched under the body and arm hierarchies; if a name is not found, the
    /// matching reparenting step is skipped.
    /// </summary>
    protected const string BODY_NULL_NAME = "Ch_Body_01_child";
    protected const string RIGHT_ARM_NULL_NAME = "Null_Right_LowArm_child";
    protected const string LIGHT_ANCHOR_NAME = "Ch_BodyLights_01_child";
    /// <summary>
    /// iTween name given to the patrol tween so StopPatrol can stop it by name.
    /// </summary>
    protected const string PATROL_NAME = "PatrolItween";
    /// <summary>
    /// Passed as iTween "speed" rather than "time", so one loop of the path takes longer the longer
    /// the path is.
    /// </summary>
    protected const float PATROL_SPEED = 50.0f;

    [SerializeField]
    protected Renderer m_UnderGroundProjection;
    [SerializeField]
    protected Camera m_ProjectionCamera;
    [SerializeField]
    protected CircleCollider2D m_ProjectionCameraCollider;
    [SerializeField]
    protected CircleCollider2D m_NoLightZone;
    [SerializeField]
    protected ArmController m_ArmController;
    [SerializeField]
    protected Animation m_BodyAnimation;
    [SerializeField]
    protected Animation m_ArmAnimation;
    [SerializeField]
    protected SearchLight m_SearchLight;
    [SerializeField]
    protected Transform m_PatrolAnchor;
    [SerializeField]
    protected GameObject m_RedLight;
    [SerializeField]
    protected GameObject m_BlueLight;

    /// <summary>
    /// Target of the light; the setter applies the no-light-zone correction, while Init and
    /// OnPatrolUpdate write this field directly and skip it.
    /// </summary>
    protected Vector3 m_TouchedWorldPosition;
    protected readonly Vector3 RED_LIGHT_LOCAL_POSITION = new Vector3(88.2f, -13.1f, -0.01f);
    protected readonly Vector3 BLUE_LIGHT_LOCAL_POSITION = new Vector3(18.15f, -24.2f, -1f);
    /// <summary>
    /// Local position given to the arm after it is parented under the body anchor in SetArmParent.
    /// </summary>
    protected Vector3 ARM_OFFSET = new Vector3(12.8f, -91.5f, -1f);
    /// <summary>
    /// When true, the light sits 60 units above the touch point; the rescuing state turns it off so
    /// the light lands on the human itself.
    /// </summary>
    protected bool m_UseOffset = true;
    protected bool m_IsPatrolling = false;
    /// <summary>
    /// Once InitForPatrol sets this, OnLightShining returns immediately and no human is targeted
    /// any more; nothing here sets it back to false.
    /// </summary>
    protected bool m_InitalizedForPatrolling = false;

    /// <summary>
    /// Chooses which light PlayLightsAnimation shows next, and is flipped on each call so red and
    /// blue alternate.
    /// </summary>
    private bool m_ShowRedLight = true;
    /// <summary>
    /// Half-second timer whose m_OnDone InitFlashingLights points at PlayLightsAnimation, so each
    /// expiry swaps the lights and restarts it until StopLightsAnimation.
    /// </summary>
    private Timer m_FlashingLightTimer = new Timer(0.5f, false);

    public delegate void OnAllHumansFound();
    /// <summary>
    /// Invoked once by OnMiniGameFinished and then cleared.
    /// </summary>
    public OnAllHumansFound m_OnAllHumansFound;

    public Vector3 TouchedWorldPosition
    {
        get { return m_TouchedWorldPosition; }
        // If the point lies inside the no-light zone, it is moved outward along the line from the
        // zone centre onto the circle. Example: centre (0,0), radius 100, value (30,40) gives d =
        // 50, so the result is (30/50*100, 40/50*100) = (60,80).
        set
        {
            Vector3 correctedWorldPosition = value;

            if (m_NoLightZone != null && m_NoLightZone.OverlapPoint(correctedWorldPosition))
            {
                float offsetX = value.x - m_NoLightZone.transform.position.x;
                float offsetY = value.y - m_NoLightZone.transform.position.y;
                float d = Mathf.Sqrt(offsetX * offsetX + offsetY * offsetY);
                correctedWorldPosition.x = m_NoLightZone.transform.position.x + offsetX / d * m_NoLightZone.radius;
                correctedWorldPosition.y = m_NoLightZone.transform.position.y + offsetY / d * m_NoLightZone.radius;
            }

            // The z of the input is always discarded and replaced with this context's own z.
            m_TouchedWorldPosition = new Vector3(correctedWorldPosition.x, correctedWorldPosition.y, transform.position.z);
        }
    }

    public ArmController ArmController {
        get { return m_ArmController; }
    }

    public Animation BodyAnimation {
        get { return m_BodyAnimation; }
    }

    public Animation ArmAnimation {
        get { return m_ArmAnimation; }
    }

    public SearchLight SearchLight {
        get { return m_SearchLight; }
    }

    public Transform StartLightAnchor {
        // After SetLightParent this anchor is a child of the right lower arm, so it follows the
        // arm animation.
        get { return m_SearchLight.StartAnchorPoint; }
    }

    public bool IsPatrolling {
        get { return m_IsPatrolling; }
    }

    public bool IsUsingFingerOffset {
        get { return m_UseOffset; }
        set { m_UseOffset = value; }
    }

    protected override void Update()
    {
        base.Update();
        // The flashing-light timer only advances when it is ticked here, so the lights freeze if
        // Update stops running.
        m_FlashingLightTimer.Update();
    }

    /// <summary>
    /// Reparenting happens before the intro state starts, so its arm and body animations play on
    /// the assembled rig. The humans are subscribed and set to idle next, and the touched position
    /// is seeded from the projection's current position so the light starts where the projection
    /// already is.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Forces a square aspect on the projection camera whatever its render target's shape.
        m_ProjectionCamera.aspect = 1f;

        InitFlashingLights();
        InitArmAnimation();

        SetCurrentState(eChaseSearchStateId.INTRO_STATE);

        OnHumanSpawnerInit();

        m_TouchedWorldPosition = m_UnderGroundProjection.transform.position;
    }

    /// <summary>
    /// Reattaches the arm and light anchor and turns the light off; the flag it sets stops
    /// OnLightShining from targeting humans from then on.
    /// </summary>
    public virtual void InitForPatrol()
    {
        InitArmAnimation();
        m_SearchLight.StopLight();

        m_InitalizedForPatrolling = true;
    }

    /// <summary>
    /// Renderer and camera are both placed from the same target, so the visible projection and the
    /// camera that renders it stay aligned.
    /// </summary>
    public virtual void MoveLight()
    {
        ResetProjectionRenderer();
        MoveProjectionCamera();
    }

    /// <summary>
    /// Centres the minigame camera on the projection, so callers run MoveLight first to place the
    /// projection.
    /// </summary>
    public void MoveCamera()
    {
        MiniGameCameraHandler.Instance.MoveTo(m_UnderGroundProjection.transform.position, float.MaxValue);
    }

    /// <summary>
    /// Does nothing while rescuing or once set up for patrol. Otherwise each human whose search
    /// behaviour is not done is untargeted, except the single one returned by IsHumanUnderFinger,
    /// which is targeted. When that human's TargetRatio reaches exactly 1, the current state is
    /// told, and the idle and moving states react by switching to rescuing.
    /// </summary>
    public virtual void OnLightShining()
    {
        if (CurrentState.StateId == eChaseSearchStateId.RESCUING_STATE || m_InitalizedForPatrolling == true)
            return;

        HumanContext humanUnderFinger = IsHumanUnderFinger();

        foreach (HumanContext humanContext in (MinigameController.Instance as SearchController).CurrentHumanController.Humans)
        {
            if (humanContext.IsSearchBehaviorDone == false)
            {
                if (humanContext != humanUnderFinger)
                {
                    humanContext.OnUnTargeted();
                }
                else
                {
                    humanContext.OnTargeted();

                    if (humanContext.TargetRatio == 1)
                    {
                        (m_CurrentState as ChaseSearchState).OnHumanShineCompleted(humanContext);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Among humans not yet rescued whose feet or waist point lies inside the projection collider,
    /// returns the one whose transform is nearest the collider's bounds centre, or null if none
    /// overlap. Ties keep the first human found, because the comparison is strict.
    /// </summary>
    public virtual HumanContext IsHumanUnderFinger()
    {
        HumanContext humanContext = null;
        float distance = float.MaxValue;

        foreach (HumanContext human in (MinigameController.Instance as SearchController).CurrentHumanController.Humans)
        {
            if (human.IsRescued() == false)
            {
                if (m_ProjectionCameraCollider.OverlapPoint(human.transform.position) || m_ProjectionCameraCollider.OverlapPoint(human.WaistAnchor.position))
                {
                    float humanDistance = Vector3.Distance(m_ProjectionCameraCollider.bounds.center, human.transform.position);

                    if (humanContext == null || humanDistance < distance)
                    {
                        humanContext = human;
                        distance = humanDistance;
                    }
                }
            }
        }

        return humanContext;
    }

    /// <summary>
    /// The oncomplete callback calls Patrol again with the same path, so the anchor loops the path
    /// until StopPatrol stops the tween by name. Each tween update calls OnPatrolUpdate, which
    /// drags the light and arm along.
    /// </summary>
    public virtual void Patrol(iTweenPath patrolPath)
    {
        m_IsPatrolling = true;
        m_SearchLight.ShowLight();

        Hashtable patrolIntContext = new Hashtable();
        patrolIntContext.Add("name", PATROL_NAME);
        patrolIntContext.Add("path", patrolPath.nodes.ToArray());
        patrolIntContext.Add("speed", PATROL_SPEED);
        patrolIntContext.Add("easetype", iTween.EaseType.linear);
        patrolIntContext.Add("oncomplete", "Patrol");
        patrolIntContext.Add("oncompletetarget", gameObject);
        patrolIntContext.Add("oncompleteparams", patrolPath);
        patrolIntContext.Add("onupdate", "OnPatrolUpdate");
        patrolIntContext.Add("onupdatetarget", gameObject);

        // The tween moves the patrol anchor, not the context itself; the light follows only
        // through OnPatrolUpdate.
        iTween.MoveTo(m_PatrolAnchor.gameObject, patrolIntContext);
    }

    public virtual void StopPatrol()
    {
        m_IsPatrolling = false;
        iTween.StopByName(PATROL_NAME);
        m_SearchLight.StopLight();
    }

    /// <summary>
    /// Shows one light, hides the other, flips the choice and restarts the timer, whose m_OnDone
    /// calls back here, so a single call keeps the lights alternating every 0.5 s. Does nothing if
    /// either light is unassigned.
    /// </summary>
    public void PlayLightsAnimation()
    {
        if (m_RedLight == null || m_BlueLight == null)
        {
            return;
        }

        m_RedLight.SetActive(m_ShowRedLight);
        m_BlueLight.SetActive(!m_ShowRedLight);

        m_ShowRedLight = !m_ShowRedLight;
        m_FlashingLightTimer.Start();
    }

    /// <summary>
    /// Hides both lights and stops the timer, which breaks the alternation loop started by
    /// PlayLightsAnimation.
    /// </summary>
    public void StopLightsAnimation()
    {
        if (m_RedLight == null || m_BlueLight == null)
        {
            return;
        }

        m_RedLight.SetActive(false);
        m_BlueLight.SetActive(false);
        m_FlashingLightTimer.Stop();
    }

    protected virtual void InitArmAnimation()
    {
        // Put Arm under Body
        SetArmParent();

        // Put anchor of Light on Arm
        SetLightParent();
    }

    /// <summary>
    /// Parents the arm to the first matching body child and resets its local rotation and scale so
    /// it sits at ARM_OFFSET under the body; with no match the arm keeps its current parent.
    /// </summary>
    protected virtual void SetArmParent()
    {
        List<Transform> bodyAnchors = new List<Transform>();
        GenericFunctions.FindChildByName(m_BodyAnimation.transform, ref bodyAnchors, BODY_NULL_NAME);

        if (bodyAnchors.Count > 0)
        {
            m_ArmAnimation.transform.parent = bodyAnchors[0];
            m_ArmAnimation.transform.localPosition = ARM_OFFSET;
            m_ArmAnimation.transform.localEulerAngles = Vector3.zero;
            m_ArmAnimation.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// StopLight runs whether or not the arm anchor was found, so the light is always off after
    /// this.
    /// </summary>
    protected virtual void SetLightParent()
    {
        List<Transform> armAnchors = new List<Transform>();
        GenericFunctions.FindChildByName(m_ArmAnimation.transform, ref armAnchors, RIGHT_ARM_NULL_NAME);

        if (armAnchors.Count > 0)
        {
            m_SearchLight.StartAnchorPoint.transform.parent = armAnchors[0];
        }

        m_SearchLight.StopLight();
    }

    /// <summary>
    /// Moves both lights under the first body-lights anchor at fixed local positions, hides them
    /// and wires the timer callback. All of this is skipped unless the anchor is found and both
    /// lights are assigned.
    /// </summary>
    protected void InitFlashingLights()
    {
        List<Transform> lightAnchors = new List<Transform>();
        GenericFunctions.FindChildByName(m_BodyAnimation.transform, ref lightAnchors, LIGHT_ANCHOR_NAME);

        if(lightAnchors.Count > 0 && m_RedLight != null && m_BlueLight != null)
        {
            m_RedLight.transform.parent = lightAnchors[0];
            m_BlueLight.transform.parent = lightAnchors[0];

            m_RedLight.transform.localPosition = RED_LIGHT_LOCAL_POSITION;
            m_BlueLight.transform.localPosition = BLUE_LIGHT_LOCAL_POSITION;

            m_RedLight.SetActive(false);
            m_BlueLight.SetActive(false);

            m_FlashingLightTimer.m_OnDone = PlayLightsAnimation;
        }
    }

    protected virtual void OnHumanSpawnerInit()
    {
        // Each human reports rescue back through OnHumanRescued and starts in its idle state.
        foreach (HumanContext context in (MinigameController.Instance as SearchController).CurrentHumanController.Humans)
        {
            context.m_OnRescuedDelegate += OnHumanRescued;
            context.SetCurrentState(eHumanStateId.IDLE_STATE);
        }
    }

    /// <summary>
    /// Only x and y change, so the projection keeps its own depth.
    /// </summary>
    protected virtual void ResetProjectionRenderer()
    {
        if (m_UseOffset)
        {
            Vector2 fingerOffset = GetFingerOffset();
            m_UnderGroundProjection.transform.position = new Vector3(fingerOffset.x, fingerOffset.y, m_UnderGroundProjection.transform.position.z);
        }
        else
        {
            m_UnderGroundProjection.transform.position = new Vector3(m_TouchedWorldPosition.x, m_TouchedWorldPosition.y, m_UnderGroundProjection.transform.position.z);
        }
    }

    /// <summary>
    /// Keeps the camera's own z so its distance to what it renders is unchanged.
    /// </summary>
    protected virtual void MoveProjectionCamera()
    {
        if (m_UseOffset)
        {
            Vector2 fingerOffset = GetFingerOffset();
            m_ProjectionCamera.transform.position = new Vector3(fingerOffset.x, fingerOffset.y, m_ProjectionCamera.transform.position.z);
        }
        else
        {
            m_ProjectionCamera.transform.position = new Vector3(m_TouchedWorldPosition.x, m_TouchedWorldPosition.y, m_ProjectionCamera.transform.position.z);
        }
    }

    /// <summary>
    /// Example: a touch at (100,200) gives (100, 200 + 150/2.5) = (100,260).
    /// </summary>
    protected Vector2 GetFingerOffset()
    {
        float x = m_TouchedWorldPosition.x;
        float y = m_TouchedWorldPosition.y + MAX_OFFSET / 2.5f;

        return new Vector2(x, y);
    }

    /// <summary>
    /// The current state is notified before the all-rescued check, so it sees the rescue even when
    /// this rescue ends the game.
    /// </summary>
    protected virtual void OnHumanRescued()
    {
        (m_CurrentState as ChaseSearchState).OnHumanRescued();

        if ((MinigameController.Instance as SearchController).CurrentHumanController.AreAllHumanRescued())
        {
            OnMiniGameFinished();
        }
    }

    protected override void OnMiniGameFinished()
    {
        base.OnMiniGameFinished();

        // Cleared after the call so a later finish does not invoke the listeners again.
        if (m_OnAllHumansFound != null)
        {
            m_OnAllHumansFound();
            m_OnAllHumansFound = null;
        }
    }

    /// <summary>
    /// Writes the field directly, so patrol positions skip the no-light-zone correction; then moves
    /// the light and points the arm at the same spot.
    /// </summary>
    protected virtual void OnPatrolUpdate()
    {
        m_TouchedWorldPosition = m_PatrolAnchor.position;
        MoveLight();
        m_ArmController.UpdateAnimation(m_TouchedWorldPosition);
    }
}
