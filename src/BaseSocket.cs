/*
 * Serves as the base for badge-shaped sockets made of a coloured background, silver and golden
 * badge sprites, and a disaster icon. Init applies the disaster type, which sets the icon sprite
 * and background colour. It then sets the completion state, forcing it to false when
 * DisasterManager reports that a payoff is possible for this same disaster. The IsCompleted setter
 * reacts only to real changes, and it swaps the badge visuals through the virtual
 * ChangeBadgeStatus. Rotate fakes a flip by squeezing the x scale to zero and back through four
 * chained iTween callbacks. The chain ends in the virtual OnRotationDone, which subclasses
 * override to continue their own sequences.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class BaseSocket : MonoBehaviour {


	#region MEMBERS
	[SerializeField]
	protected LandanoSprite m_Icon;

	[SerializeField]
	protected LandanoSprite m_ColoredBackground;

	[SerializeField]
	protected LandanoSprite m_SilverBadge;

	[SerializeField]
	protected LandanoSprite m_GoldenBadge;

	protected bool m_IsCompleted;

	/// <summary>
	/// While the type is NONE, SetDisasterType leaves the icon sprite and background colour
	/// untouched.
	/// </summary>
	protected GameEnums.eDisasterType m_DisasterType = GameEnums.eDisasterType.NONE;

	/// <summary>
	/// Rotate captures this scale and every flip step scales relative to it, so the chain ends
	/// exactly at the scale the flip started from.
	/// </summary>
	protected Vector3 m_InitialScale = Vector3.one;
	#endregion // MEMBERS
	#region ICONS
	protected const string ICON_SUFFIX					= "_Icon";
	#endregion // ICONS
	#region COLORS
	protected const string MORBOTS_BADGE_COLOR_HEX		= "#8545df";
	protected const string VOLCANO_BADGE_COLOR_HEX		= "#f1d019";
	protected const string WILDFIRE_BADGE_COLOR_HEX		= "#cc2322";
	protected const string EARTHQUAKE_BADGE_COLOR_HEX	= "#f26d02";
	protected const string AVALANCHE_BADGE_COLOR_HEX	= "#0c95db";
	#endregion // COLORS
	#region PROPERTIES
	public GameEnums.eDisasterType DisasterType {get{return m_DisasterType;}}
	/// <summary>
	/// ChangeBadgeStatus runs before the field is updated, so overrides still see the previous
	/// m_IsCompleted. Setting the value it already has does nothing.
	/// </summary>
	public bool IsCompleted {get{return m_IsCompleted;} set{if(m_IsCompleted != value){ChangeBadgeStatus(value); m_IsCompleted = value;}}}
	#endregion // PROPERTIES
	public virtual void Init(GameEnums.eDisasterType disasterType, bool isCompleted)
	{
		SetDisasterType(disasterType);
		// A completed badge is shown as not completed when the pending payoff belongs to its own
		// disaster. If no payoff is possible, the value passes through unchanged.
		bool isCompleted_Corrected =
			isCompleted
			&& (DisasterManager.Instance.IsPayoffPossible() == null
			|| DisasterManager.Instance.IsPayoffPossible().DisasterType != disasterType);
		// Unlike the setter, Init applies the visuals even when the state has not changed, so the
		// sprites always match the field after Init.
		m_IsCompleted = isCompleted_Corrected;
		ChangeBadgeStatus(isCompleted_Corrected);
	}
	public virtual void Reset()
	{
		// Goes through the setter, so nothing changes visually unless the badge was completed.
		IsCompleted = false;
	}

	public virtual void Rotate(float delay = 0f)
	{
		// The flip runs in four steps: 0.0165s up to 1.06 times x, then 0.075s down to zero, then
		// 0.075s back to 1.06 times, then 0.0165s back to the start. For example, an x of 2 goes
		// 2.12, then 0, then 2.12, then 2.
		m_InitialScale = gameObject.transform.localScale;
		Hashtable toScale = new Hashtable();
		toScale.Add("scale",			new Vector3(1.06f * m_InitialScale.x, m_InitialScale.y, m_InitialScale.z));
		toScale.Add("time",				0.0165f);
		toScale.Add("delay",			delay);
		toScale.Add("easetype",			iTween.EaseType.linear);
		toScale.Add("oncomplete",		"OnShowScaleUpAnticipationDone");
		toScale.Add("oncompletetarget",	gameObject);
		iTween.ScaleTo(gameObject,		toScale);
	}
	protected virtual void OnShowScaleUpAnticipationDone()
	{
		Hashtable toScale = new Hashtable();
		toScale.Add("scale",			new Vector3(0f, m_InitialScale.y, m_InitialScale.z));
		toScale.Add("time",				0.075f);
		toScale.Add("easetype",			iTween.EaseType.linear);
		toScale.Add("oncomplete",		"OnShowScaleDownDone");
		toScale.Add("oncompletetarget",	gameObject);
		iTween.ScaleTo(gameObject,		toScale);
	}

	protected virtual void OnShowScaleDownDone()
	{
		Hashtable toScale = new Hashtable();
		toScale.Add("scale",			new Vector3(1.06f * m_InitialScale.x, m_InitialScale.y, m_InitialScale.z));
		toScale.Add("time",				0.075f);
		toScale.Add("easetype",			iTween.EaseType.linear);
		toScale.Add("oncomplete",		"OnShowScaleUpDone");
		toScale.Add("oncompletetarget",	gameObject);
		iTween.ScaleTo(gameObject,		toScale);
	}

	protected virtual void OnShowScaleUpDone()
	{
		Hashtable toScale = new Hashtable();
		toScale.Add("scale",			m_InitialScale);
		toScale.Add("time",				0.0165f);
		toScale.Add("easetype",			iTween.EaseType.linear);
		toScale.Add("oncomplete",		"OnRotationDone");
		toScale.Add("oncompletetarget",	gameObject);
		iTween.ScaleTo(gameObject,		toScale);
	}

	/// <summary>
	/// An empty hook for the end of the flip. Subclasses override it to continue their sequences.
	/// </summary>
	protected virtual void OnRotationDone()
	{
	}

	protected virtual void SetDisasterType(GameEnums.eDisasterType disasterType)
	{
		m_DisasterType = disasterType;
		if (disasterType != GameEnums.eDisasterType.NONE)
		{
			m_Icon.SwitchSprite(disasterType.ToString().EnumToAssetName() + ICON_SUFFIX);
			SetBadgeBackgroundColor(GetDisasterColor());
		}
	}
	protected Color GetDisasterColor()
	{
		string colorStr	= string.Empty;
		Color color			= Color.white;
		// Each of the five listed disaster types maps to its own hex constant, and the result is
		// parsed by ColorUtility.
		switch (m_DisasterType)
		{
		case GameEnums.eDisasterType.VOLCANO:
			colorStr = VOLCANO_BADGE_COLOR_HEX;
			break;
		case GameEnums.eDisasterType.WILDFIRE:
			colorStr = WILDFIRE_BADGE_COLOR_HEX;
			break;
		case GameEnums.eDisasterType.AVALANCHE:
			colorStr = AVALANCHE_BADGE_COLOR_HEX;
			break;
		case GameEnums.eDisasterType.EARTHQUAKE:
			colorStr = EARTHQUAKE_BADGE_COLOR_HEX;
			break;
		case GameEnums.eDisasterType.MORBOTS:
			colorStr =  MORBOTS_BADGE_COLOR_HEX;
			break;
		}
		ColorUtility.TryParseHtmlString(colorStr, out color);
		return color;
	}
	protected void SetBadgeBackgroundColor(Color color)
	{
		// The background is optional, and a socket without one simply keeps no tint.
		if (m_ColoredBackground != null)
		{
			m_ColoredBackground.color = color;
		}
	}
	protected virtual void ChangeBadgeStatus(bool isCompleted)
	{
		// The silver badge shows while the badge is not completed; the gold badge and the icon
		// show once it is completed.
		m_SilverBadge.gameObject.SetActive(!isCompleted);
		m_GoldenBadge.gameObject.SetActive(isCompleted);
		m_Icon.gameObject.SetActive(isCompleted);
	}
}
