/*
 * Manages one rescuable human character: it sets up the human's visual builder, its targetable
 * collider and its animation controller, moves the human between states through the inherited
 * state machine, and plays voice lines or coughs. Init must run before most other calls, because
 * the voice methods read the builder's Theme and the targeting methods forward to the current
 * state. The rescue flow goes OnMounting, then OnMounted, then OnRescued, and the last two report
 * to whichever delegate an outside listener has assigned. Voice clips come from static tables
 * shared by every instance and keyed by Theme.
 */
using UnityEngine;
using System.Collections.Generic;

public class HumanContext : Context
{
	//===============================================================
	// DELEGATES
	//

	public delegate void OnMountedDelegate();
	public delegate void OnRescuedDelegate();
	public delegate void OnHideDoneDelegate();

	/// <summary>
	/// Each field holds one delegate, so assigning with = replaces earlier listeners while += adds
	/// to them. OnMounted and OnRescued check for null first, so leaving a field unset means no
	/// callback. m_OnHideDoneDelegate is never invoked in this class.
	/// </summary>
	public OnMountedDelegate m_OnMountedDelegate;
	public OnRescuedDelegate m_OnRescuedDelegate;
	public OnHideDoneDelegate m_OnHideDoneDelegate;

	//===============================================================
	// FIELDS
	//
	[SerializeField]
	protected Transform m_WaistAnchor;

	/// <summary>
	/// Init overwrites this serialized reference with the first HumanBuilder found among the
	/// children, so a value set in the inspector matters only before Init runs.
	/// </summary>
	[SerializeField]
	protected HumanBuilder m_HumanBuilder;

	/// <summary>
	/// Init fills this from this GameObject itself, not from its children. It stays null until Init
	/// has run.
	/// </summary>
	protected MinigameTargettableObject m_Collider;
    /// <summary>
    /// The TargetRatio setter keeps this within 0 to 1.
    /// </summary>
    protected float m_TargetRatio;

	//Animator
	protected PuppetAnimation.AnimationController m_AnimController;

	//===============================================================
	// PROPERTIES
	//
	public MinigameTargettableObject Collider { get { return m_Collider; } }
	public float TargetRatio { 
		get{ return m_TargetRatio; }
		// Out-of-range writes are clamped rather than rejected, so 1.4 is stored as 1 and -0.2 is
		// stored as 0.
		set{ m_TargetRatio = Mathf.Clamp01(value); }
	}

	public PuppetAnimation.AnimationController AnimationController {
		get{ return m_AnimController; }
	}

	public Transform WaistAnchor {
		get{ return m_WaistAnchor; }
	}

	public HumanBuilder HumanBuilder {
		get{ return m_HumanBuilder; }
	}

	protected bool m_IsSearchBehaviorDone = false;
	/// <summary>
	/// Outside code sets and reads this flag. Nothing in this class reads it.
	/// </summary>
	public bool IsSearchBehaviorDone {
		get{ return m_IsSearchBehaviorDone; }
		set{ m_IsSearchBehaviorDone = value; }
	}

	//===============================================================
	// METHODS
	//
	public virtual void PreInit()
	{
		// Looks the builder up directly instead of using m_HumanBuilder, so this call works before
		// Init has filled that field.
		GetComponentInChildren<HumanBuilder>().PreInit();
	}

	public virtual void Init()
	{
		//Visual modules
		m_HumanBuilder = GetComponentInChildren<HumanBuilder>();
		// The builder must be initialized before any voice method reads its Theme.
		m_HumanBuilder.Init();

		//Collider
		m_Collider = GetComponent<MinigameTargettableObject>();

		//Init animation controller
		if(m_AnimController == null)
		{
			// The controller is searched for only when none is set yet, but Initialize still runs
			// on every call to Init.
			m_AnimController = GetComponentInChildren<PuppetAnimation.AnimationController>();
		}
		m_AnimController.Initialize(null);

		//Set current animation
		SetCurrentState(eHumanStateId.NOT_SPAWNED_STATE);
	}


	public virtual void SetVisible(bool visible = true)
	{
		// Deactivating the GameObject also hides all its children and stops their components from
		// updating.
		gameObject.SetActive(visible);
	}

	public virtual void OnSpawned(eHumanStateId startingState)
	{
		SetCurrentState(startingState);
	}

    public virtual bool NeedsHelp()
    {
        // Only an exact match with NEED_HELP_STATE counts. Any other state returns false.
        return (m_CurrentState.StateId == eHumanStateId.NEED_HELP_STATE);
    }

	public virtual bool IsRescued()
    {
		return (m_CurrentState.StateId == eHumanStateId.RESCUED_STATE);
	}

	public virtual void OnMounting()
	{
		// Only the state changes here. Whoever drives the mount must call OnMounted separately
		// once it finishes.
		SetCurrentState(eHumanStateId.MOUNTING_STATE);
	}

	public virtual void OnMounted()
	{
		if(m_OnMountedDelegate != null)
		{
			m_OnMountedDelegate();
		}
	}

	public virtual void OnRescued()
	{
		// Rescue does not change the state here. The thanks line is requested first, and the
		// rescue listener runs after it.
		PlayThanksVO();

		if(m_OnRescuedDelegate != null)
		{
			m_OnRescuedDelegate();
		}
	}


	//======================================================
	// VOs and SFXs
	//======================================================

	public void PlayHelpVO()
	{
		// Each voice method returns without playing anything when no VOController exists or when a
		// voice line is already playing, so that call's line is dropped here rather than played
		// over the other. The help table holds four lines per theme.
		if(!VOController.IsInstanceNull && !VOController.Instance.IsVOPlaying)
		{
			// Voice tables only have Female and Male keys, so any other Theme throws
			// KeyNotFoundException. ToArray copies the shared static list on every call.
			VOController.Instance.PlayRandomVO( m_HelpVOs[m_HumanBuilder.Theme].ToArray(), null );
		}
	}

	public void PlayStrandedVO()
	{
		if(!VOController.IsInstanceNull && !VOController.Instance.IsVOPlaying)
		{
			// The stranded table holds four lines per theme, and none of them repeats a key from
			// the help table.
			VOController.Instance.PlayRandomVO( m_StrandedVOs[m_HumanBuilder.Theme].ToArray(), null );
		}
	}

	public void PlayHurtVO()
	{
		if(!VOController.IsInstanceNull && !VOController.Instance.IsVOPlaying)
		{
			// The hurt table holds two lines per theme.
			VOController.Instance.PlayRandomVO( m_HurtVOs[m_HumanBuilder.Theme].ToArray(), null );
		}
	}

	public void PlayStuckWithFireVO()
	{
		if(!VOController.IsInstanceNull && !VOController.Instance.IsVOPlaying)
		{
			// The stuck-with-fire table holds eight lines per theme. All of its keys also appear
			// in the help, stranded or hurt tables, so these calls can pick the same clip as those
			// methods.
			VOController.Instance.PlayRandomVO( m_StuckFireVOs[m_HumanBuilder.Theme].ToArray(), null );
		}
	}

	public void PlayThanksVO()
	{
		if(!VOController.IsInstanceNull && !VOController.Instance.IsVOPlaying)
		{
			// The thanks table holds two lines per theme, and OnRescued uses this same method.
			VOController.Instance.PlayRandomVO( m_ThanksVOs[m_HumanBuilder.Theme].ToArray(), null );
		}
	}

	public void PlayCoughSFX()
	{
		// Coughs ignore the voice check, so they can play over a voice line. A Theme other than
		// Female or Male throws here too.
		AudioManager.Instance.PlayRandomSFX( m_CoughtSFXs[m_HumanBuilder.Theme].ToArray(), false, 0f );
	}


	//======================================================
	// TARGETING
	//======================================================
	public virtual void OnTargeted()
	{
		// Targeting is handled by the current state, cast to HumanState. Before any state has been
		// set, the call does nothing.
		if(m_CurrentState != null)
		{
			(m_CurrentState as HumanState).OnTargeted();
		}
	}

	public virtual void OnUnTargeted()
	{
		// Mirrors OnTargeted, so every state that reacts to being targeted should also undo that
		// reaction here.
		if(m_CurrentState != null)
		{
			(m_CurrentState as HumanState).OnUnTargeted();
		}
	}


	//======================================================
	// PLAY VO FOR LADDER LIFT RESCUED
	//======================================================
	public virtual void PlayLiftLadderRescuedVo()
	{
		if(!VOController.IsInstanceNull && !VOController.Instance.IsVOPlaying)
		{
			// The ladder-lift table holds a single entry per theme, so that entry is the only line
			// this call can play.
			VOController.Instance.PlayRandomVO( m_ThanksLadderLiftVOs[m_HumanBuilder.Theme].ToArray(), null );
		}
	}


	//======================================================
	// HELP VO
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>> m_HelpVOs = new Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_01_F"), new VOController.sVOInfo("HINT_CIV_02_F"), new VOController.sVOInfo("HINT_CIV_06_F"), new VOController.sVOInfo("HINT_CIV_08_F")} 
		},
		{ HumanBuilder.eThemeKeys.Male, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_01_M"), new VOController.sVOInfo("HINT_CIV_02_M"), new VOController.sVOInfo("HINT_CIV_06_M"), new VOController.sVOInfo("HINT_CIV_08_M")} 
		}
	};

	//======================================================
	// STRANDED VO
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>> m_StrandedVOs = new Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_03_F"), new VOController.sVOInfo("HINT_CIV_04_F"), new VOController.sVOInfo("HINT_CIV_05_F"), new VOController.sVOInfo("HINT_CIV_07_F")} 
		},
		{ HumanBuilder.eThemeKeys.Male, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_03_M"), new VOController.sVOInfo("HINT_CIV_04_M"), new VOController.sVOInfo("HINT_CIV_05_M"), new VOController.sVOInfo("HINT_CIV_07_M")} 
		}
	};


	//======================================================
	// HURT VO
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>> m_HurtVOs = new Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_09_F"), new VOController.sVOInfo("HINT_CIV_10_F")} 
		},
		{ HumanBuilder.eThemeKeys.Male, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_09_M"), new VOController.sVOInfo("HINT_CIV_10_M")} 
		}
	};


	//======================================================
	// STUCK WITH FIRE VO
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>> m_StuckFireVOs = new Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<VOController.sVOInfo>()
			{new VOController.sVOInfo("HINT_CIV_01_F"), new VOController.sVOInfo("HINT_CIV_02_F"), new VOController.sVOInfo("HINT_CIV_03_F"), 
				new VOController.sVOInfo("HINT_CIV_05_F"), new VOController.sVOInfo("HINT_CIV_06_F"), new VOController.sVOInfo("HINT_CIV_07_F"), 
				new VOController.sVOInfo("HINT_CIV_08_F"), new VOController.sVOInfo("HINT_CIV_09_F")} 
		},
		{ HumanBuilder.eThemeKeys.Male, new List<VOController.sVOInfo>()
			{ new VOController.sVOInfo("HINT_CIV_01_M"), new VOController.sVOInfo("HINT_CIV_02_M"), new VOController.sVOInfo("HINT_CIV_03_M"), 
				new VOController.sVOInfo("HINT_CIV_05_M"), new VOController.sVOInfo("HINT_CIV_06_M"), new VOController.sVOInfo("HINT_CIV_07_M"), 
				new VOController.sVOInfo("HINT_CIV_08_M"), new VOController.sVOInfo("HINT_CIV_09_M")} 
		}
	};


	//======================================================
	// THANKS VO
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>> m_ThanksVOs = new Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<VOController.sVOInfo>()
			{
				new VOController.sVOInfo("HINT_CIV_11_F"), new VOController.sVOInfo("HINT_CIV_12_F")
			} 
		},
		{ HumanBuilder.eThemeKeys.Male, new List<VOController.sVOInfo>()
			{
				new VOController.sVOInfo("HINT_CIV_11_M"), new VOController.sVOInfo("HINT_CIV_12_M")
			} 
		}
	};

	//======================================================
	// THANKS LADDER LIFT VO
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>> m_ThanksLadderLiftVOs = new Dictionary<HumanBuilder.eThemeKeys, List<VOController.sVOInfo>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<VOController.sVOInfo>()
			{ new VOController.sVOInfo("HINT_CIV_14_F") }
		},
		{ HumanBuilder.eThemeKeys.Male, new List<VOController.sVOInfo>()
			{ new VOController.sVOInfo("HINT_CIV_13_M") }
		}
	};

	//======================================================
	// COUGH SFX
	//======================================================
	private static Dictionary<HumanBuilder.eThemeKeys, List<string>> m_CoughtSFXs = new Dictionary<HumanBuilder.eThemeKeys, List<string>>()
	{
		{ HumanBuilder.eThemeKeys.Female, new List<string>()
			{ "TRBGRH_CS_CivilianCough_Female_1", "TRBGRH_CS_CivilianCough_Female_2", "TRBGRH_CS_CivilianCough_Female_3" } 
		},
		{ HumanBuilder.eThemeKeys.Male, new List<string>()
			{ "TRBGRH_HL_MaleCivilianCough_1", "TRBGRH_HL_MaleCivilianCough_2", "TRBGRH_HL_MaleCivilianCough_3" } 
		}
	};

}
