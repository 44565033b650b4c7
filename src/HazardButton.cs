using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button object containing a hazard's name and icon to display on the character box detail page.
/// </summary>
public class HazardButton : UIButton
{
    #region Private members

	private const string ALERT_MEDAL_SPRITE_NAME = "ALERT_MEDAL";
	private const string PRESSED_SUFFIX = "_PRESSED";

	[SerializeField]
	protected PulseHint m_PulseHint;

	[SerializeField]
	protected GameObject m_AlertAnimatedUnderlay;

	[SerializeField]
	protected GameObject m_BackAndIconContainer;

	protected Hazard m_Hazard;
	protected Vector3 m_InitialPosition = Vector3.zero;

	protected Vector3 m_InitialScale = Vector3.one;

    #endregion

    #region Public members

    public Vector3 InitialScale { get { return m_InitialScale; } }
    public Vector3 InitialPosition { get { return m_InitialPosition; } set { m_InitialPosition = value; } }

    #endregion

    #region Public functions

    /// <summary>
    /// Fully populates the button with it's corresponding hazard's data.
    /// </summary>
    /// <param name="hazard">Hazard.</param>
    public virtual void Show(Hazard hazard)
	{
		m_Hazard = hazard;
		m_InitialPosition = transform.position;
		// The scale is recorded when shown and exposed as InitialScale.
		m_InitialScale = transform.localScale;

		ShowButtonSprite();
		SetBotIcon();
	}

	#endregion

	#region Eventhandling

	/// <summary>
	/// Sets this button's hazard as the current one and opens the transformation popup.
	/// </summary>
	public override void OnButtonFire()
	{
		// The current hazard is set before the popup action fires, so the popup can read it.
		Singleton<MissionManager>.Instance.CurrentMission.SetCurrentHazard(m_Hazard.HazardType);
		base.OnButtonFire();
		SingletonComponent<FlowManager>.Instance.TriggerAction("GO_TO_TRANSFORMATION_POPUP", null);
	}

	#endregion

	#region Private functions

	private void ShowButtonSprite()
	{
		SetAlertSprite();
		m_PulseHint.StartHint();

		m_BackAndIconContainer.SetActive(true);
	}

	private void SetAlertSprite()
	{
		// The alert medal is used while the hazard is incomplete or its completion has not been
		// shown yet. Otherwise the sprite names are left unchanged.
		if (!m_Hazard.IsCompleted || !m_Hazard.IsCompletionShown)
		{
			m_ButtonUpSpriteName = ALERT_MEDAL_SPRITE_NAME;
			m_ButtonDownSpriteName = ALERT_MEDAL_SPRITE_NAME + PRESSED_SUFFIX;
		}

		if (m_AlertAnimatedUnderlay != null)
		{
			// The underlay follows the same condition, and buttons without one are allowed.
			m_AlertAnimatedUnderlay.SetActive(!m_Hazard.IsCompleted || !m_Hazard.IsCompletionShown);
		}
	}

	private void SetBotIcon()
	{
		// A hazard type missing from the map throws here. Enabled and disabled states share one
		// icon.
		m_IconEnableSpriteName = HAZARD_TYPE_TO_BOT_ICON[m_Hazard.HazardType];
		m_IconDisableSpriteName = HAZARD_TYPE_TO_BOT_ICON[m_Hazard.HazardType];

		RefreshVisualStartState();
	}

	/// <summary>
	/// Event handling for button being pressed.
	/// </summary>
	/// <returns>False if the button is disabled, true otherwise.</returns>
	public override bool OnButtonDown()
	{
		// Icon state is reapplied before the base handler on every press, release and cancel.
		RefreshVisualStartState();

		return base.OnButtonDown();
	}

	/// <summary>
	/// Event handling for button being released.
	/// </summary>
	public override void OnButtonUp()
	{
		RefreshVisualStartState();

		base.OnButtonUp();
	}

	public override void OnButtonCancel()
	{
		RefreshVisualStartState();

		base.OnButtonCancel();
	}

	#endregion

	/// <summary>
	/// Every hazard type shown on a button needs an entry here.
	/// </summary>
	private static Dictionary<GameEnums.eHazardType, string> HAZARD_TYPE_TO_BOT_ICON =
		new Dictionary<GameEnums.eHazardType, string>()
		{
			{ GameEnums.eHazardType.LADDER, "HEATWAVETRUCK_ICON" },
			{ GameEnums.eHazardType.SPRAY, "HEATWAVE_ICON" },
			{ GameEnums.eHazardType.RACE, "CHASECAR_ICON" },
			{ GameEnums.eHazardType.SEARCH, "CHASE_ICON" },
			{ GameEnums.eHazardType.LIFT, "BLADESCOPTER_ICON" },
			{ GameEnums.eHazardType.HOOK, "BLADES_ICON" },
			{ GameEnums.eHazardType.DIG, "BOULDERBULDOZER_ICON" },
			{ GameEnums.eHazardType.SONAR, "BOULDER_ICON" },
			{ GameEnums.eHazardType.LASER, "MissionIcon_Bumblebee_Robot_32" },
			{ GameEnums.eHazardType.NITRO, "MissionIcon_Bumblebee_Vehicle_32" },
			{ GameEnums.eHazardType.SMASH, "MissionIcon_ZalvimexPrime_Vehicle" },
			{ GameEnums.eHazardType.DODGE, "MissionIcon_ZalvimexPrime_Robot" }
		};
}
