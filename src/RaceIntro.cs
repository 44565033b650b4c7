/*
 * Runs the race minigame's intro in one of two ways. InitializeIntro must run before OnBegin,
 * because it fetches the car context that every later step uses. MOVE_IN_SCREEN hands the work to
 * the car's intro state and finishes through that state's callback. PICK_UP_PASSENGER spawns
 * humans and tweens each one to the car. When the last human arrives, speed restarts from zero and
 * UpdateState ramps it up to the start ratio, then completes the intro.
 */
using UnityEngine;
using System.Collections;

public class RaceIntro : MinigameIntroState
{
	public enum eRaceIntroType
	{
        PICK_UP_PASSENGER,
		MOVE_IN_SCREEN,
	}
	/// <summary>
	/// This rate is passed to Accelerate on every UpdateState while the passenger ramp-up is
	/// active.
	/// </summary>
	protected const float ACCELERATION_RATE = 0.2f;

    [SerializeField]
    protected HumansController m_HumanController;

    [SerializeField]
    protected eRaceIntroType m_RaceIntroType = eRaceIntroType.MOVE_IN_SCREEN;

    /// <summary>
    /// Counts the humans that have arrived at the car. Reaching Humans.Count marks the last
    /// arrival.
    /// </summary>
    protected int m_NumberOfPassengers;

    private CarContext      m_CarContext;

    /// <summary>
    /// Set to StartSpeedRatio once all passengers have boarded. Acceleration completes the intro
    /// when the current ratio reaches this value.
    /// </summary>
    private float           m_TargetSpeed;
    private bool m_UpdateSpeedController;
    private bool m_AccelerateSpeedController;
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Stops the footsteps loop started in MoveHumanToCar, but only while an audio manager
        // instance exists.
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP");
        }        
    }

    public virtual void InitializeIntro()
    {
        // The cast assumes the minigame controller is a RaceController.
        m_CarContext = (m_MinigameContext.MinigameController as RaceController).CarContext;
        m_CarContext.Init();

        if (m_RaceIntroType == eRaceIntroType.PICK_UP_PASSENGER)
        {
            // A zero minimum lets the car stand still while passengers walk. UpdateState lowers it
            // to -1000 once the ramp-up finishes.
            m_CarContext.CurrentSpeedController.MinimumObjectSpeed = 0f;
            InitializeHumanController();
        }
		else
		{
            // The move-in variant updates moving objects and VFX from the start. The pickup
            // variant turns these on only after boarding.
            m_UpdateSpeedController = true;
            m_CarContext.UpdateCarVFX = true;
            m_CarContext.CurrentSpeedController.ActivateSpeedLines();
        }
    }

    public override void OnBegin()
    {
        base.OnBegin();

		// A voice line plays only for disasters that have an entry. The volcano disaster queues
		// one more line.
		if(CodyVOs.m_RaceIntrosVOs.ContainsKey(MissionManager.Instance.CurrentDisaster))
		{
			CodyController.Instance.Play(CodyVOs.m_RaceIntrosVOs[MissionManager.Instance.CurrentDisaster], CodyController.eAnimationType.Idle, true, true);
			
			if(MissionManager.Instance.CurrentDisaster == GameEnums.eDisasterType.VOLCANO)
			{
				CodyController.Instance.Play("TUTO_CH_RACE_08", CodyController.eAnimationType.Idle, false, true);
			}
		}

        switch (m_RaceIntroType)
        {
            case eRaceIntroType.MOVE_IN_SCREEN:
                {
                    MoveCarInScreenIntro();
                    break;
                }
            case eRaceIntroType.PICK_UP_PASSENGER:
                {
                    MoveHumanToCar();
                    break;
                }
        }        
    }	

    public override void UpdateState()
    {
        base.UpdateState();

        if(m_AccelerateSpeedController)
        {
            m_CarContext.CurrentSpeedController.Accelerate(ACCELERATION_RATE);

            // Once the target ratio is reached, the floor is relaxed and the car intro state is
            // told to finish manually before this intro completes.
            if(m_CarContext.CurrentSpeedController.CurrentSpeedRatio >= m_TargetSpeed)
            {
                m_CarContext.CurrentSpeedController.MinimumObjectSpeed = -1000f;
                (m_CarContext.GetState(eCarStateId.INTRO_STATE) as CarIntroState).DoManualIntroCompletion();
                OnIntroCompleted();
            }
        }

        if(m_UpdateSpeedController)
        {
            m_CarContext.CurrentSpeedController.UpdateAllMovingObjects();
        }
    }	

	protected void MoveCarInScreenIntro()
	{		
        (m_CarContext.GetState(eCarStateId.INTRO_STATE) as CarIntroState).m_OnCarIntroCompleted = OnIntroCompleted;
        (m_CarContext.GetState(eCarStateId.INTRO_STATE) as CarIntroState).MoveInScreenIntro();
    }
	
    protected void MoveHumanToCar()
    {
        // The target uses the car's x and y but keeps the first human's z, so the humans stay on
        // their depth plane. This requires at least one human.
        Vector3 carAnchorPosition = new Vector3(m_CarContext.transform.position.x, m_CarContext.transform.position.y, m_HumanController.Humans[0].transform.position.z);

        for (int i = 0; i < m_HumanController.Humans.Count; ++i)
        {
            Hashtable args = new Hashtable();
            args.Add("position", carAnchorPosition);
            args.Add("speed", 200f);
            // iTween calls OnHumanReachedCar by name on this gameObject and passes the human's
            // context as its parameter.
            args.Add("oncomplete", "OnHumanReachedCar");
            args.Add("oncompleteparams", m_HumanController.Humans[i]);
            args.Add("oncompletetarget", gameObject);
            args.Add("easetype", iTween.EaseType.linear);

            iTween.MoveTo(m_HumanController.Humans[i].gameObject, args);
            m_HumanController.Humans[i].SetCurrentState(eHumanStateId.MOVE_STATE);
        }

        AudioManager.Instance.PlayLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP","TRBGRH_CR_CivilianIntroSteps_LOOP",1f);
    }
	
    protected virtual void OnHumanReachedCar(object humanContext)
    {
        // Each arrival is counted and its human hidden. Only the arrival that reaches Humans.Count
        // starts the car.
        m_NumberOfPassengers++;
        (humanContext as HumanContext).gameObject.SetActive(false);        

        if(m_NumberOfPassengers >= m_HumanController.Humans.Count)
        {
            OnAllHumansReachedCar();

            AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP");
            AudioManager.Instance.PlaySFX("TRBGRH_CR_CivilianCarDoor",false,0f,1f);

            m_TargetSpeed = m_CarContext.CurrentSpeedController.StartSpeedRatio;
            // Speed restarts from zero, and UpdateState accelerates it back to m_TargetSpeed.
            m_CarContext.CurrentSpeedController.CurrentSpeedRatio = 0f;            
            m_CarContext.CurrentSpeedController.ActivateSpeedLines();
            
            m_UpdateSpeedController = true;
            m_AccelerateSpeedController = true;
            m_CarContext.UpdateCarVFX = true;
        }
    }

	protected void InitializeHumanController()
    {
        // SetupPassengerCarry runs as the callback of the controller's Init.
        m_HumanController.Init(SetupPassengerCarry);
    }

	protected void SetupPassengerCarry()
    {
        m_HumanController.SpawnOnAllAnchors(eHumanStateId.IDLE_STATE);

        foreach (HumanContext context in m_HumanController.Humans)
        {
            // Every spawned passenger is tilted 30 degrees and scaled to 0.65 on x and y before
            // walking.
            context.transform.eulerAngles = new Vector3(0f, 0f, 30f);
            context.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
        }

        (m_CarContext.GetState(eCarStateId.INTRO_STATE) as CarIntroState).PlaceCarOnStartAnchor();
    }

    /// <summary>
    /// Both intro paths end here by setting the inherited done flag.
    /// </summary>
    protected virtual void OnIntroCompleted()
    {
        m_IsDone = true;
    }

    protected virtual void OnAllHumansReachedCar()
    {
        m_CarContext.SfxHandler.PlayEngineIntroAndLoop();
    }
}
