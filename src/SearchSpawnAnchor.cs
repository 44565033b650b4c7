/*
 * A spawn anchor that tells a search human which peek animation to loop and which way to face.
 * SearchController reads both values when it sets up the spawned humans.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchSpawnAnchor : SpawnAnchor
{
	public enum eRevealType
	{
		SIDEWAYS = 0,
		UP,
		HELP
	}

	public enum eAnimationDirection
	{
		RIGHT = 0,
		LEFT
	}

	#region Variables
	[SerializeField]
	protected eRevealType m_PeakAnimationType;
	/// <summary>
	/// This field is not serialized and has no setter here, so it stays LEFT unless a subclass
	/// changes it. With LEFT, SearchController picks SOUTH_WEST.
	/// </summary>
	protected eAnimationDirection m_AnimationDirection = eAnimationDirection.LEFT;

	private Dictionary<eRevealType, string> m_Translator = new Dictionary<eRevealType, string>
	{
		{eRevealType.SIDEWAYS, "RevealSide"},
		{eRevealType.UP, "RevealUp"},
		{eRevealType.HELP, "HelpCycle"},
	};
	#endregion Variables

	#region Properties

	public eAnimationDirection AnimationDirection
	{
		get{ return m_AnimationDirection; }
	}

	#endregion Properties

	#region Methods

	public string GetPeakAnimationID()
	{
		// The table has an entry for every eRevealType value.
		return m_Translator[m_PeakAnimationType];
	}

	#endregion Methods
}
