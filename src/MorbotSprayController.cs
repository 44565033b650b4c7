/*
 * Runs the morbot spray minigame on top of SprayController. Awake builds a pool of morbot spots by
 * cloning one base spot a configured number of times. After the intro, one morbot spawns on each
 * of three lines, and any morbot leaving the screen is replaced by the next free spot on its line.
 * SpeedController's ratio sets the spot speed, the track slice speed and the motion blur. A
 * morbot's shot hit stuns the Heatwave robot and halts all movement until the robot leaves the
 * stun state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class MorbotSprayController : SprayController
{
  //------------------------------------------------------------------------
  protected const float         MIN_OBJECTS_MOVEMENT_SPEED      = 0f;
  protected const float         MAX_OBJECTS_MOVEMENT_SPEED      = -200f;

  protected const float         MIN_MOTION_BLUR                 = 0.1f;
  protected const float         MAX_MOTION_BLUR                 = 0.3f;

  // Success
  protected const float         MAY_BE_HIT_TIME                 = 15f;
  /// <summary>
  /// Configuration key for the total morbot count, base spot included; Awake passes 10 as the
  /// default to GetIntValue.
  /// </summary>
  public const string           MORBOT_NB_MORBOT_TO_STUN        = "MORBOT_NB_MORBOT_TO_STUN";

  [SerializeField]  protected   SpeedController                 m_SpeedController;
  [SerializeField]  protected   TrackSliceController            m_SliceController;

  [SerializeField]  protected   MotionBlur                      m_MotionBlur;
  [SerializeField]  protected   List<MorbotSprayLine>           m_Lines;

  [SerializeField]  protected   MorbotSpraySpot                 m_BaseMorbot;

  [SerializeField]  protected   ProgressionBar                  m_ProgressionBar;

  // Heatwave touchable
  protected bool                m_HeatwaveIsTouchable           = false;
  /// <summary>
  /// Restarted each time HeatwaveIsTouchable is set to false; when it ends,
  /// MorbotMayTouchTimerOnDone sets the flag back to true, so touchability returns 15 s after the
  /// last reset.
  /// </summary>
  protected Timer               m_MorbotMayTouchTimer           = new Timer( MAY_BE_HIT_TIME );

  // LandedVO
  protected bool                m_CanPlayLandedVO               = true;
  /// <summary>
  /// Cooldown for the landing voice line: OnMorbotLanded starts it at 12 s, and OnLandVOTimerDone
  /// reopens the line.
  /// </summary>
  protected Timer               m_LandedVOTimer                 = new Timer( 0f );

  //------------------------------------------------------------------------
  public bool             HeatwaveIsTouchable                   { get { return m_HeatwaveIsTouchable; } set { m_HeatwaveIsTouchable = value; if( !m_HeatwaveIsTouchable ) m_MorbotMayTouchTimer.Start(); } }

  public SpeedController  SpeedController                       { get { return m_SpeedController; } }
  public TrackSliceController   TrackController                 { get { return m_SliceController; } }

  //------------------------------------------------------------------------
  //-- FUNCTIONS
  //------------------------------------------------------------------------
  public override void OnTouchEnded(TouchEvent evt)
  {
    // While stunned, the base touch-end handling is skipped, but the Heatwave context's Target is
    // hidden in every case.
    if( m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.STUN_STATE )
      base.OnTouchEnded( evt );

    m_HeatwaveContext.Target.gameObject.SetActive( false );
  }

  //------------------------------------------------------------------------
  protected override void Awake()
  {
    base.Awake();

    // All morbots are here
    int nbMorbots = ConfigurationManager.Instance.GetIntValue( MORBOT_NB_MORBOT_TO_STUN, 10 );

    // The base spot goes into the pool first, then nbMorbots - 1 clones share its parent with zero
    // local rotation. The default 10 gives the base plus 9 clones, and a value of 1 or less gives
    // the base alone.
    m_SpraySpots.Add( m_BaseMorbot );
    for( int i=1; i<nbMorbots; i++ )
    {
      MorbotSpraySpot instance = (MorbotSpraySpot)Instantiate( m_BaseMorbot );
      instance.transform.parent = m_BaseMorbot.transform.parent;
      instance.transform.localEulerAngles = Vector3.zero;

      m_SpraySpots.Add( instance );
    }

    foreach( SpraySpot spot in m_SpraySpots )
      (spot as MorbotSpraySpot).Context.Init();
  }

  //------------------------------------------------------------------------
  protected virtual void Start()
  {
    // Start runs after Awake, so the bar is sized to the full pool, one success per spot.
    m_ProgressionBar.Init( m_SpraySpots.Count );

    m_LandedVOTimer.m_OnDone = OnLandVOTimerDone;
    m_LandedVOTimer.IsHandlingPauseManager = true;
  }

  //------------------------------------------------------------------------
  protected override void Update()
  {
    m_HintTimer.Update();
    m_MorbotMayTouchTimer.Update();
    m_LandedVOTimer.Update();
  }
  
  //------------------------------------------------------------------------
  public override void Initialize()
  {
    base.Initialize();

    m_SliceController.InitializeTrackSlices();
    m_SliceController.StartTrackMouvement();
    m_SpeedController.Initialize();

    // The subscription is added with += here and removed by OnEnd, which sets the delegate to
    // null.
    m_SpeedController.m_OnSpeedRatioUpdated += SetObjectsSpeedRatio;
  }

  //------------------------------------------------------------------------
  public override void OnIntroRobotAnimationDone()
  {
    m_HeatwaveContext.CurrentState.NextStateID = eHeatwaveSprayStateId.WALKING_WITHOUT_SPRAYING_STATE;

    base.OnIntroRobotAnimationDone();

    m_SpeedController.CurrentSpeedRatio = 1f;

    // One morbot per line: m_Lines needs at least three entries, and each call takes the first
    // free spot from the pool.
    SpawnMorbot( m_Lines[0] );

    SpawnMorbot( m_Lines[1] );

    SpawnMorbot( m_Lines[2] );

    m_MorbotMayTouchTimer.Start();
    m_MorbotMayTouchTimer.m_OnDone = MorbotMayTouchTimerOnDone;
  }

  //------------------------------------------------------------------------
  public override void PlayIntro()
  {
    // Calls this class's Initialize directly, then resets the Heatwave context and enters the
    // intro state. The "Fire" ambience starts only with exactly three clips and no loop already
    // playing.
    Initialize();
    m_HeatwaveContext.Init();

    m_HeatwaveContext.SetCurrentState( eHeatwaveSprayStateId.INTRO_STATE );

    if( m_AMB_sfx.Count == 3 && !AudioManager.Instance.IsLoopingSFXPlaying("Fire") )
      AudioManager.Instance.PlayLoopingSFX( "Fire", m_AMB_sfx[0], m_AMB_sfx[1], m_AMB_sfx[2], volume:1, loop:true );
  }

  //------------------------------------------------------------------------
  public override void PlayOutro()
  {
    base.PlayOutro();

    StopSpeed();
  }  

  //------------------------------------------------------------------------
  public virtual void MorbotMayTouchTimerOnDone()
  {
    HeatwaveIsTouchable = true;
  }

  //------------------------------------------------------------------------
  public override void InitateHint()
  {
    if( m_Hint != null )
    {
      int index = GetRandomActiveSpraySpotIndex();

      if( index >= 0 )
      {
        Vector3 position = m_SpraySpots[index].transform.position;

        // Parenting the hint to the spot makes it follow the morbot. The hint sits 30 units toward
        // negative z, so a spot at (4, 1, 10) gives (4, 1, -20).
        m_Hint.transform.parent = m_SpraySpots[index].transform;
        m_Hint.StartHint( new Vector3( position.x, position.y, position.z-30 ) );
      }
    }

    // The timer is rearmed whether or not a hint was shown, so hints keep being retried.
    m_HintTimer.m_OnDone = InitateHint;
    m_HintTimer.Start();
  }

  //------------------------------------------------------------------------
  public virtual void OnMorbotOutOfScreen( MorbotSpraySpot stunnedMorbot )
  {
    // The callback is cleared before respawning on the same line; the spot chosen may be this one
    // again if its state is null or NOT_SPAWNED.
    stunnedMorbot.m_OnOutOfScreen = null;
    SpawnMorbot( stunnedMorbot.Line );
  }

  //------------------------------------------------------------------------
  public virtual void OnShootHit()
  {
    // Hits during the stun are ignored. Otherwise touchability drops, which restarts the 15 s
    // timer, all touches are cancelled, and OnStateChange is attached only after the stun state is
    // entered.
    if( m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.STUN_STATE )
    {
      HeatwaveIsTouchable = false;

      DisableTouches();
      TouchManager.Instance.CancelAllTouches();

      m_HeatwaveContext.SetCurrentState( eHeatwaveSprayStateId.STUN_STATE );
      m_HeatwaveContext.m_OnStateChange = OnStateChange;

      StopSpeed();
    }
  }
  
  //------------------------------------------------------------------------
  public virtual void StopSpeed()
  {
    m_SpeedController.CurrentSpeedRatio = 0f;
    foreach( SpraySpot spot in m_SpraySpots )
      (spot as MorbotSpraySpot).UpdateMovement();
  }

  //------------------------------------------------------------------------
  public void OnStateChange()
  {
    // The handler detaches on its first call, so touches and movement come back only if that first
    // change leaves STUN_STATE.
    m_HeatwaveContext.m_OnStateChange = null;

    // Animation de stunning done
    // Recover le mouvement
    if( m_HeatwaveContext.PreviousStateId == eHeatwaveSprayStateId.STUN_STATE )
    {
      EnableTouches();
      RecoverMorbotMovement();
    }
  }

  //------------------------------------------------------------------------
  public virtual void RecoverMorbotMovement()
  {
    m_SpeedController.CurrentSpeedRatio = 1f;
    foreach( SpraySpot spot in m_SpraySpots )
      (spot as MorbotSpraySpot).UpdateMovement();
  }

  //------------------------------------------------------------------------
  public virtual void OnEnd()
  {
    // Clears both SpeedController delegates, including the SetObjectsSpeedRatio subscription made
    // in Initialize.
    m_SpeedController.m_OnBulletTimeUpdated = null;
    m_SpeedController.m_OnSpeedRatioUpdated = null;
  }

  //------------------------------------------------------------------------
  public virtual void SetObjectsSpeedRatio( float ratio )
  {
    // Mathf.Lerp clamps ratio to [0,1]; a ratio of 0.5 gives -100 for every spot and for the track
    // slices.
    float objectsSpeed = Mathf.Lerp( MIN_OBJECTS_MOVEMENT_SPEED, MAX_OBJECTS_MOVEMENT_SPEED, ratio );

    foreach( SpraySpot spot in m_SpraySpots )
      (spot as MorbotSpraySpot).MovementSpeed = objectsSpeed;
    m_SliceController.SetSliceMovingSpeed( objectsSpeed );

    // SET MOTION BLUR //
    SetMotionBlur( ratio );
  }

  //------------------------------------------------------------------------
  public virtual void SetMotionBlur( float speedRatio )
  {
    // Unclamped: a ratio of 0 gives 0.1, 0.5 gives 0.2 and 1 gives 0.3, and values above 1 go past
    // 0.3.
    m_MotionBlur.blurAmount = MIN_MOTION_BLUR + ( MAX_MOTION_BLUR-MIN_MOTION_BLUR ) * speedRatio;
  }

  //------------------------------------------------------------------------
  public override void OnIntensityReachLevel0(SpraySpot spot)
  {
    base.OnIntensityReachLevel0(spot);
    m_ProgressionBar.AddSuccess();
  }

  //------------------------------------------------------------------------
  //-- PROTECTED FUNCTIONS
  //------------------------------------------------------------------------
  protected override int GetRandomActiveSpraySpotIndex()
  {
    List<int> selectableIndex = new List<int>();

    for( int i=0; i<m_SpraySpots.Count; i++ )
    {
      // Only spots at full intensity whose context GameObject is active can be picked; with none,
      // -1 is returned.
      if( m_SpraySpots[i].IntensityRatio == 1f && // si le SpraySpot est sur la route
          (m_SpraySpots[i] as MorbotSpraySpot).Context.gameObject.activeSelf ) // est ce qu'il est en vue //
        selectableIndex.Add( i );
    }

    if( selectableIndex.Count > 0 )
    {
      int r = UnityEngine.Random.Range( 0, selectableIndex.Count );
      return selectableIndex[r];
    }

    return -1;
  }
  
  //------------------------------------------------------------------------
  protected override void SetHeatwaveSprayingState()
  {
    // The stun state blocks this switch, so spraying cannot cancel a stun.
    if( m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.WALKING_SPRAYING_STATE &&
        m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.STUN_STATE )
      m_HeatwaveContext.SetCurrentState( eHeatwaveSprayStateId.WALKING_SPRAYING_STATE );
  }

  //------------------------------------------------------------------------
  protected override void SetHeatwaveIdleState()
  {
    if( m_HeatwaveContext.CurrentState.StateId != eHeatwaveSprayStateId.WALKING_WITHOUT_SPRAYING_STATE )
      m_HeatwaveContext.SetCurrentState( eHeatwaveSprayStateId.WALKING_WITHOUT_SPRAYING_STATE );
  }

  //------------------------------------------------------------------------
  protected void StartCustomOutroSequence()
  {
    // BYPASS
    m_MinigameContext.CurrentState.IsDone = true;
  }

  //------------------------------------------------------------------------
  protected virtual void SpawnMorbot( MorbotSprayLine morbotLine )
  {
    // Nothing spawns when no pooled spot is free; the callbacks are attached after Spawn.
    MorbotSpraySpot morbotSpot = NextMorbotToSpawn();
    if( morbotSpot != null )
    {
      morbotSpot.Spawn( morbotLine );
      morbotSpot.m_OnLanded       = OnMorbotLanded;
      morbotSpot.m_OnOutOfScreen  = OnMorbotOutOfScreen;
      morbotSpot.m_OnShootHit     = OnShootHit;
    }
  }

  //------------------------------------------------------------------------
  protected virtual void OnEndSliceAppears(TrackSlice slice)
  {
    StopSpeed();
  }

  //------------------------------------------------------------------------
  protected virtual MorbotSpraySpot NextMorbotToSpawn()
  {
    // Scans in pool order, base spot first, and returns the first spot whose state is null or
    // NOT_SPAWNED.
    foreach( SpraySpot spot in m_SpraySpots )
    {
      State morbotState = (spot as MorbotSpraySpot).Context.CurrentState;

      if( morbotState == null || morbotState.StateId == eMorbotStateId.NOT_SPAWNED )
        return spot as MorbotSpraySpot;
    }

    return null;
  }

  //------------------------------------------------------------------------
  protected virtual void OnMorbotLanded()
  {
    // Plays only when the 12 s cooldown is open and no other voice line is playing; a skipped
    // landing leaves the cooldown open.
    if( m_CanPlayLandedVO && !VOController.Instance.IsVOPlaying )
    {
      m_CanPlayLandedVO = false;
      m_LandedVOTimer.Start( 12f );

      // Cody VO
      CodyController.Instance.Play( "TUTO_HW_SPRAY_09", CodyController.eAnimationType.Idle, false, true );
    }
  }

  //------------------------------------------------------------------------
  protected virtual void OnLandVOTimerDone()
  {
    m_CanPlayLandedVO = true;
  }

  //------------------------------------------------------------------------
  protected override void CallSprayCongratVOs()
  {
    CodyController.Instance.Play( CodyVOs.m_MorbotsCongratulationVOs.ToArray(), CodyController.eAnimationType.Idle, true, true );
  }
}
