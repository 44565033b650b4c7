/*
 * Gives the disaster map debug shortcuts that mark a disaster as complete and replay the main
 * menu's opening. The class observes five UIButtons: OnNotify acts only when the subject is a
 * UIButton in the ButtonFire state, and it finds the matching serialized button by reference. It
 * then completes that disaster through DisasterManager, makes it the current disaster, and calls
 * Init(false). RegisterButtons subscribes this observer to the five buttons, and OnDestroy calls
 * UnregisterButtons to remove it again.
 */
using UnityEngine;
using DG.Tweening;

/*=================================================================================================*/
public class DisasterMapDebugButtons : SubjectObserver 
{
	//------------------------------------------
	#region ATTRIBUTES

	//------------------------------------------
	[SerializeField]
	protected DisasterMapView 	m_DisasterMapView;
	
	//------------------------------------------
	[SerializeField]
	protected UIButton 	m_MinigamesMenuButton;

	//------------------------------------------
	[SerializeField]
	protected UIButton 	m_CompleteVolcanoButton;

	//------------------------------------------
	[SerializeField]
	protected UIButton 	m_CompleteWildfireButton;

	//------------------------------------------
	[SerializeField]
	protected UIButton 	m_CompleteEarthquakeButton;

	//------------------------------------------
	[SerializeField]
	protected UIButton 	m_CompleteAvalancheButton;
	
	//------------------------------------------
	[SerializeField]
	protected UIButton 	m_MorbotsButton;

	
	#endregion
	//------------------------------------------

	//------------------------------------------
	#region METHODS

	protected override void Start()
	{
		base.Start();

		// All six buttons start hidden, so none of them can be clicked until other code activates
		// them; m_MinigamesMenuButton is hidden here but is neither registered nor handled in
		// OnNotify.
		m_MinigamesMenuButton.gameObject.SetActive(false);
		m_CompleteVolcanoButton.gameObject.SetActive(false);
		m_CompleteWildfireButton.gameObject.SetActive(false);
		m_CompleteEarthquakeButton.gameObject.SetActive(false);
		m_CompleteAvalancheButton.gameObject.SetActive(false);
		m_MorbotsButton.gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Runs after base.OnDestroy and detaches this observer from all five buttons, so they stop
		// notifying an object that is being destroyed.
		UnregisterButtons();
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// Other subjects can also notify this observer; anything that is not a UIButton is
		// ignored.
		bool validSubject = subject is UIButton;

		if(validSubject)
		{
			// Buttons can notify on other state changes, and only the ButtonFire state triggers an
			// action.
			bool buttonFired = (subject as UIButton).State == ButtonComponent.ButtonState.ButtonFire;

			if(buttonFired)
			{
				// The buttons are compared by reference, so only the exact serialized instances
				// match; an unassigned field never matches a live subject.
				if(subject == m_CompleteVolcanoButton)
				{
					Disaster disaster = DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.VOLCANO);
					disaster.Complete();

					// The disaster is completed before it becomes current, so the menu restart
					// that follows already sees it as completed.
					DisasterManager.Instance.SetCurrentDisaster(GameEnums.eDisasterType.VOLCANO);
					this.Init(false);
				}
				else if(subject == m_CompleteWildfireButton)
				{
					Disaster disaster = DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.WILDFIRE);
					disaster.Complete();

					DisasterManager.Instance.SetCurrentDisaster(GameEnums.eDisasterType.WILDFIRE);
					this.Init(false);
				}
				else if(subject == m_CompleteEarthquakeButton)
				{
					Disaster disaster = DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.EARTHQUAKE);
					disaster.Complete();

					DisasterManager.Instance.SetCurrentDisaster(GameEnums.eDisasterType.EARTHQUAKE);
					this.Init(false);
				}
				else if(subject == m_CompleteAvalancheButton)
				{
					Disaster disaster = DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.AVALANCHE);
					disaster.Complete();

					DisasterManager.Instance.SetCurrentDisaster(GameEnums.eDisasterType.AVALANCHE);
					this.Init(false);
				}
				else if(subject == m_MorbotsButton)
				{
					Disaster disaster = DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.MORBOTS);
					disaster.Complete();
					
					DisasterManager.Instance.SetCurrentDisaster(GameEnums.eDisasterType.MORBOTS);
					this.Init(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Puts the main menu back into INIT_STATE and then restarts its opening sequence;
	/// forceShowButtons is passed straight through, and OnNotify always passes false.
	/// </summary>
	protected virtual void Init(bool forceShowButtons = false)
	{
		m_DisasterMapView.MainMenu.SetCurrentState(eMainMenuStateId.INIT_STATE);
		m_DisasterMapView.MainMenu.RestartOpeningSequence(forceShowButtons);
	}

	protected virtual void RegisterButtons()
	{
		m_CompleteVolcanoButton.RegisterObserver(this);
		m_CompleteWildfireButton.RegisterObserver(this);
		m_CompleteEarthquakeButton.RegisterObserver(this);
		m_CompleteAvalancheButton.RegisterObserver(this);
		m_MorbotsButton.RegisterObserver(this);
	}
	
	protected virtual void UnregisterButtons()
	{
		m_CompleteVolcanoButton.UnregisterObserver(this);
		m_CompleteWildfireButton.UnregisterObserver(this);
		m_CompleteEarthquakeButton.UnregisterObserver(this);
		m_CompleteAvalancheButton.UnregisterObserver(this);
		m_MorbotsButton.UnregisterObserver(this);
	}
		
	#endregion
	//------------------------------------------
}
