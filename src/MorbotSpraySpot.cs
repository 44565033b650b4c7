/*
 * Moves an enemy robot along a MorbotSprayLine using named iTween tweens, while also keeping the
 * SpraySpot intensity. Spawn flies it from the off-screen anchor along the line's path. Landing
 * starts a walk to the shooting anchor plus a random 1–3 s timer, and whichever ends first calls
 * ShootingPositionReached. That switches the robot to shooting and drags it back to the
 * stop-shooting anchor, where it lands and repeats. Shots come from a pool of five projectiles
 * made in Initialize. At intensity 0 the robot is stunned and dragged off-screen, where it hides.
 */
using System.Collections;
using TelraTia.Extensions;
using UnityEngine;


public class MorbotSpraySpot : SpraySpot
{
    #region Delegates

    public delegate void OnOutOfScreen(MorbotSpraySpot morbot);
    public delegate void OnShootHit();
    public delegate void OnLanded();

    #endregion

    #region Constants

    /// <summary>
    /// Each name gets GetInstanceID appended, so StopByName stops only this robot's tween.
    /// </summary>
    protected const string ITWEEN_FLY_TO_NAME = "FlyToSpawn";
    protected const string ITWEEN_MOVE_TO_NAME = "MoveToEndPositon";
    protected const string ITWEEN_DRAG_NAME = "DragToStart";
    protected const string ITWEEN_SHOOT_NAME = "Shoot";
    protected const float MORBOT_SPEED = 300f;
    protected const float MISS_HIT_X = 1000f;
    protected const float RANGE_MISS_Y = 20f;
    protected const float SHOOT_MIN_TIME = 1f;
    protected const float SHOOT_MAX_TIME = 3f;
    /// <summary>
    /// Pool size: at most five shots can be in flight, and a sixth request finds none free.
    /// </summary>
    protected const int NB_PROJECTIL = 5;
    protected const float BULLET_SPEED = 5000f;

    #endregion

    #region Members

    public OnOutOfScreen m_OnOutOfScreen;
    public OnShootHit m_OnShootHit;
    public OnLanded m_OnLanded;

    [SerializeField]
    protected MorbotContext m_Morbot;

    [SerializeField]
    protected RaceBlastProjectile m_Protectile;

    /// <summary>
    /// Filled by Initialize; until then the entries are null and ShootProjectile cannot run.
    /// </summary>
    protected RaceBlastProjectile [] m_Projectiles = new RaceBlastProjectile[NB_PROJECTIL];

    [SerializeField]
    protected Transform m_Cannom;

    [SerializeField]
    protected Transform m_Target;

    protected MorbotSprayLine m_Line;
    /// <summary>
    /// Ticked in Update, restarted by PrepereToShoot on each landing, and reset by OnStun.
    /// </summary>
    protected Timer m_ShootTimer = new Timer(0, false);
    /// <summary>
    /// Added to the walk (300) and fly (900) speeds and negated for drags; for example, −100 gives
    /// a walk speed of 200 and a drag speed of 100.
    /// </summary>
    protected float m_MovementSpeed;
    protected string m_CurrentItween;
    /// <summary>
    /// One flag shared by every shot in flight: it is set when a shot is fired at a touchable
    /// heatwave and cleared by the first projectile to land afterwards while m_OnShootHit is set.
    /// </summary>
    protected bool m_IsSuccessHit;
    #endregion

    #region Properties

    public MorbotContext Context
    {
        get 
        { 
            return m_Morbot; 
        }
    }

    public MorbotSprayLine Line
    {
        get
        {
            return m_Line;
        }
        set
        {
            m_Line = value;
        }
    }

    public float MovementSpeed
    {
        get
        {
            return m_MovementSpeed;
        }

        set
        {
            // Applies only while the robot is stunned and active: a negative value resumes this
            // object's tweens, and zero or positive pauses them. Resuming does not change the
            // speed already baked into the tween.
            if (m_Morbot != null && m_Morbot.gameObject.activeInHierarchy && m_Morbot.CurrentState && m_Morbot.CurrentState.StateId == eMorbotStateId.STUN_STATE && m_MovementSpeed != value)
            {
                if (value < 0)
                {
                    iTween.Resume(gameObject);
                }
                else
                {
                    iTween.Pause(gameObject);
                }
            }

            m_MovementSpeed = value;
        }
    }

    #endregion

    #region Methods

    protected override void Update()
    {
        base.Update();
        m_ShootTimer.Update();
    }

    public override void Initialize()
    {
        base.Initialize();

        for (int i = 0; i < NB_PROJECTIL; i++)
        {
            // Must run once before any shot. It clones m_Protectile, which ShootProjectile later
            // repoints at a pool entry, and the copies share the template's parent.
            m_Projectiles[i] = Instantiate(m_Protectile);
            m_Projectiles[i].transform.parent = m_Protectile.transform.parent;
            m_Projectiles[i].BulletSpeed = BULLET_SPEED;
        }
    }

    /// <summary>
    /// Spawn the morbot.
    /// </summary>
    /// <param name="line">Line on which the morbot will move.</param>
    public virtual void Spawn(MorbotSprayLine line)
    {
        m_Line = line;
        transform.position = line.OffScreenAnchor.position;
        m_Morbot.SetCurrentState(eMorbotStateId.FLY_STATE);

        FlyToLandingSpot();
        // The timer starts during flight, but ShootingPositionReached ignores FLY_STATE, so an
        // early expiry does nothing.
        PrepereToShoot();
    }

    /// <summary>
    /// Decreases the intensity.
    /// </summary>
    /// <param name="startingDelay">Delay given before starting decreasing the intensity.</param>
    public override void DecreasingIntensity(float startingDelay)
    {
        // Adds one condition to the base rule: a flying robot cannot start decreasing.
        if (!m_DecreasingDelayTimer.IsStarted && m_Morbot.CurrentState.StateId != eMorbotStateId.FLY_STATE)
        {
            m_DecreasingDelayTimer.m_OnDone = DecreasingIntensity;
            m_DecreasingDelayTimer.Start(startingDelay);
        }
    }
    #endregion

    #region ITween
    /// <summary>
    /// Moves the morbot to shooting position.
    /// </summary>
    public virtual void MoveToShootingPosition()
    {
        // Reached as the oncomplete of both the fly and come-back tweens; each landing restarts
        // the walk and draws a new shoot delay.
        OnMorBotsLanded();
        m_Morbot.SetCurrentState(eMorbotStateId.WALKING_STATE);
        WalkToShootingRange();
        PrepereToShoot();
    }

    /// <summary>
    /// What the morbot will do when he is at shooting position.
    /// </summary>
    public virtual void ShootingPositionReached()
    {
        // Entered from either the walk tween's oncomplete or the shoot timer; a flying or stunned
        // robot ignores it.
        if (m_Morbot.CurrentState.StateId == eMorbotStateId.WALKING_STATE || m_Morbot.CurrentState.StateId == eMorbotStateId.SHOOT_STATE)
        {
            m_Morbot.CurrentState.NextStateID = eMorbotStateId.SHOOT_STATE;
            m_Morbot.CurrentState.IsDone = true;
            // Stops the walk so it does not compete with the drag tween started next.
            iTween.StopByName(ITWEEN_MOVE_TO_NAME + GetInstanceID());
            MoveToTheComeBackPoint();
            ((MorbotShootingState)m_Morbot.GetState(eMorbotStateId.SHOOT_STATE)).m_OnAnimationDone = ShootProjectile;
        }
    }

    /// <summary>
    /// Launch the animation sequence and then activate the Projectile.
    /// </summary>
    public virtual void ShootProjectile()
    {
        for (int i = 0 ; i < NB_PROJECTIL ; i++)
        {
            // If every pooled projectile is in use the robot walks on and does not shoot.
            if (!m_Projectiles[i].IsBeingUsed)
            {
                m_Protectile = m_Projectiles[i];
                break;
            }

            if (i == NB_PROJECTIL - 1)
            {
                WalkToShootingRange();
                return;
            }
        }

        // Each shot hides itself when it lands, as more than one can be in flight.
        RaceBlastProjectile shot = m_Protectile;
        shot.gameObject.SetActive(true);
        shot.m_OnProjectileDone = (type) => { shot.gameObject.SetActive(false); OnProjectileHit(type); };

        Vector3 startingPoint = m_Target.position;

        // When the heatwave is not touchable, the shot aims 1000 units to the right of the target,
        // so it misses.
        if (!((MorbotSprayController)MinigameController.Instance).HeatwaveIsTouchable)
        {
            startingPoint = new Vector3(
                m_Target.position.x + MISS_HIT_X,
                m_Target.position.y + Random.Range(m_Target.position.y - RANGE_MISS_Y, m_Target.position.y + RANGE_MISS_Y),
                m_Target.position.z);
        }
        else
        {
            m_IsSuccessHit = true;
        }

        // Shots fly from the cannon; the variable holding the aim point is named startingPoint but
        // is the destination.
        m_Protectile.StartProjectile(m_Cannom.position, startingPoint, RaceBlastProjectile.eProjectileType.LASER);

        // After a miss while MovementSpeed is nonzero, shooting ends early: the drag stops and the
        // robot walks toward the shooting anchor again.
        if (MovementSpeed != 0f && !((MorbotSprayController)MinigameController.Instance).HeatwaveIsTouchable)
        {
            ((MorbotShootingState)m_Morbot.GetState(eMorbotStateId.SHOOT_STATE)).NextStateID = eMorbotStateId.WALKING_STATE;
            ((MorbotShootingState)m_Morbot.GetState(eMorbotStateId.SHOOT_STATE)).IsDone = true;
            iTween.StopByName(ITWEEN_DRAG_NAME + GetInstanceID());
            WalkToShootingRange();
        }
    }

    /// <summary>
    /// Projectile callback when it will end.
    /// </summary>
    public virtual void OnProjectileHit(RaceBlastProjectile.eProjectileType projectileType = RaceBlastProjectile.eProjectileType.LASER)
    {
        // Reports at most one hit per successful shot and makes the heatwave untouchable, so later
        // shots miss until something sets it again.
        if (m_OnShootHit != null && m_IsSuccessHit)
        {
            ((MorbotSprayController)MinigameController.Instance).HeatwaveIsTouchable = false;
            m_OnShootHit();
            m_IsSuccessHit = false;
        }

        // Calls the shoot state's OnBegin again only if the robot is still shooting.
        if (m_Morbot.CurrentState.StateId == eMorbotStateId.SHOOT_STATE)
        {
            ((MorbotShootingState)m_Morbot.GetState(eMorbotStateId.SHOOT_STATE)).OnBegin();
        }
    }

    /// <summary>
    /// Stuns the morbot.
    /// </summary>
    public virtual void OnStun()
    {
        // With the callbacks detached, shots already in flight no longer report hits or run the
        // deactivation set in ShootProjectile.
        foreach (RaceBlastProjectile projectile in m_Projectiles)
        {
            if (projectile != null)
            {
                projectile.m_OnProjectileDone = null;
            }
        }

        if (m_ShootTimer != null)
        {
            m_ShootTimer.Reset();
        }

        // Stops every tween on this object, including flight, walk and drag, before switching to
        // STUN.
        iTween.Stop(gameObject);
        m_Morbot.SetCurrentState(eMorbotStateId.STUN_STATE);
        iTween.StopByName(ITWEEN_MOVE_TO_NAME + GetInstanceID());

        if (m_OnOutOfScreen != null)
        {
            m_OnOutOfScreen(this);
        }

        // Heads to the off-screen anchor at −m_MovementSpeed; the MovementSpeed setter pauses or
        // resumes this drag.
        MoveTowardEndOfPath();
    }

    /// <summary>
    /// When the morbot reach the destruction anchor.
    /// </summary>
    public virtual void DestructionAnchoReached()
    {
        m_Morbot.SetVisible(false);

        if (m_Morbot.CurrentState.StateId == eMorbotStateId.STUN_STATE)
        {
            ((MorbotStunState)m_Morbot.CurrentState).StopStunSFX();
        }
    }

    #endregion

    #region Movements

    public virtual void UpdateMovement()
    {
        eMorbotStateId currentStateId = (eMorbotStateId)m_Morbot.CurrentState.StateId;

        // In stun and shoot the drag speed is −MovementSpeed, so at 0 the drag tween is stopped
        // rather than restarted at speed zero.
        if (currentStateId == eMorbotStateId.STUN_STATE || currentStateId == eMorbotStateId.SHOOT_STATE)
        {
            if (MovementSpeed != 0)
            {
                ResetMovement();
            }
            else
            {
                iTween.StopByName(ITWEEN_DRAG_NAME + GetInstanceID());
            }
        }
        else if (currentStateId == eMorbotStateId.WALKING_STATE)
        {
            iTween.StopByName(ITWEEN_MOVE_TO_NAME + GetInstanceID());
            // Walking restarts only after the end of the frame, through WaitFrame.
            this.StartStoppableCoroutine(WaitFrame(), true);
        }
    }

    public virtual IEnumerator WaitFrame()
    {
        yield return new WaitForEndOfFrame();
        ResetMovement();
    }

    public virtual void ResetMovement()
    {
        // Rebuilds the tween for the current state so the new m_MovementSpeed, which was baked in
        // when the tween was created, takes effect.
        eMorbotStateId currentStateId = (eMorbotStateId)m_Morbot.CurrentState.StateId;

        if (currentStateId == eMorbotStateId.STUN_STATE)
        {
            MoveTowardEndOfPath();
        }
        else if (currentStateId == eMorbotStateId.FLY_STATE)
        {
            FlyToLandingSpot();
        }
        else if (currentStateId == eMorbotStateId.SHOOT_STATE)
        {
            MoveToTheComeBackPoint();
        }
        else if (currentStateId == eMorbotStateId.WALKING_STATE)
        {
            WalkToShootingRange();
        }
    }

    protected virtual void MoveTowardEndOfPath()
    {
        Hashtable hTable = new Hashtable();
        hTable.Add("Name", ITWEEN_DRAG_NAME + GetInstanceID());
        hTable.Add("position", m_Line.OffScreenAnchor);
        hTable.Add("speed", -m_MovementSpeed);
        hTable.Add("oncompletetarget", gameObject);
        hTable.Add("oncomplete", "DestructionAnchoReached");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, hTable);
    }

    protected virtual void FlyToLandingSpot()
    {
        Hashtable hTable = new Hashtable();
        hTable.Add("name", ITWEEN_FLY_TO_NAME + GetInstanceID());
        hTable.Add("path", m_Line.FlyPath);
        // For example, m_MovementSpeed 0 gives 900 units per second along the path.
        hTable.Add("speed", 900f + m_MovementSpeed);
        hTable.Add("oncompletetarget", gameObject);
        hTable.Add("oncomplete", "MoveToShootingPosition");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, hTable);
    }

    protected virtual void WalkToShootingRange()
    {
        Hashtable hTable = new Hashtable();
        hTable.Add("name", ITWEEN_MOVE_TO_NAME + GetInstanceID());
        hTable.Add("position", m_Line.ShootingAnchor);
        hTable.Add("speed", MORBOT_SPEED + m_MovementSpeed);
        hTable.Add("oncompletetarget", gameObject);
        hTable.Add("oncomplete", "ShootingPositionReached");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, hTable);
    }

    protected virtual void MoveToTheComeBackPoint()
    {
        Hashtable hTable = new Hashtable();
        hTable.Add("name", ITWEEN_DRAG_NAME + GetInstanceID());
        hTable.Add("position", m_Line.StopShootingAnchor);
        hTable.Add("speed", -m_MovementSpeed);
        hTable.Add("oncompletetarget", gameObject);
        hTable.Add("oncomplete", "MoveToShootingPosition");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, hTable);
    }

    #endregion

    protected override void OnIntensityReachLevel0()
    {
        base.OnIntensityReachLevel0();
        if (m_Morbot.CurrentState.StateId != eMorbotStateId.STUN_STATE)
        {
            OnStun();
        }
        // Together with the base m_IntensityStop guard, this stops the handler from firing again;
        // clearing it also drops every subscriber.
        m_OnIntensityReachLevel0 = null;
    }

    protected virtual void PrepereToShoot()
    {
        m_ShootTimer.m_OnDone = ShootingPositionReached;
        // Float Random.Range includes both ends, so the delay lies between 1 and 3 seconds.
        float timer = Random.Range(SHOOT_MIN_TIME, SHOOT_MAX_TIME);
        m_ShootTimer.Start(timer);
    }

    protected virtual void OnMorBotsLanded()
    {
        if(m_OnLanded != null)
        {
            m_OnLanded.Invoke();
            // Cleared after invoking, so the landings that follow each come-back drag do not
            // notify again.
            m_OnLanded = null;
        }
    }
}
