/*
 * Sets up and updates one boss marker's look. Initialize colours every child sprite, inactive ones
 * included, through the colour ramp using either the COMPLETED entry or a tier name built from the
 * danger index. It then shows either the Morbot icon or the completed icon, shows the danger icon
 * matching the index, and starts a pulsing hint on the current marker. GetPayoffAssets later stops
 * that hint and hands back clones of the inlay and completed-icon sprites. OnCompleted recolours
 * the sprite list that Initialize filled, so Initialize must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using RescueBots.Utilities;

public class BossMarker : MonoBehaviour
{
	/// <summary>
	/// Danger indices are zero-based but tier names are one-based: index 0 gives "TIER1" and index
	/// 2 gives "TIER3".
	/// </summary>
	private const string TIER_FORMAT = "TIER{0}";
	private const float TIME_BETWEEN_HINTS = 3.0f;
	/// <summary>
	/// Local offset given to each clone, placing it 0.01 along negative z from the sprite it is
	/// parented to.
	/// </summary>
	private static readonly Vector3 SPRITE_CLONE_POSITION = new Vector3(0.0f, 0.0f, -0.01f);

	[SerializeField]
	private Texture m_ColourRamp;

	[SerializeField]
	private GameObject m_MorbotIcon;

	[SerializeField]
	private GameObject m_CompletedIcon;

	[SerializeField]
	private LandanoSprite m_Inlay;

	[SerializeField]
	private List<GameObject> m_DangerIcons;

	private List<LandanoSprite> m_ColourRampedSprites = new List<LandanoSprite>();

	private Pulse m_Hint = null;

	public void Initialize(int dangerIndex, bool isCompleted, bool isCurrent, Dictionary<Material, Material> sharedMaterials)
	{
		// Inactive children are included, so icons that start hidden also get the ramp colour.
		GetComponentsInChildren(true, m_ColourRampedSprites);

		string setColour = ColourRampingUtilities.eConsoleBossMarker.COMPLETED.ToString();

		if (!isCompleted)
		{
			setColour = string.Format(TIER_FORMAT, dangerIndex + 1);
		}

		ColourRampingUtilities.SetSpriteColour(m_ColourRampedSprites, typeof(ColourRampingUtilities.eConsoleBossMarker), setColour, sharedMaterials, m_ColourRamp, ColourRampingUtilities.eRampingShader.REGULAR);

		m_MorbotIcon.SetActive(!isCompleted);
		m_CompletedIcon.SetActive(isCompleted);

		if (!isCompleted)
		{
			// Only the icon whose slot equals dangerIndex stays active and null slots are skipped.
			// An index outside the list hides every icon, and completed markers leave these icons
			// untouched.
			for (int iDange = 0; iDange < m_DangerIcons.Count; ++iDange)
			{
				if (m_DangerIcons[iDange] != null)
				{
					m_DangerIcons[iDange].SetActive(iDange == dangerIndex);
				}
			}

			if (isCurrent)
			{
				StartHint();
			}
		}
	}

	public void StartHint()
	{
		// The Pulse is looked up once and cached; without one on this object the hint does
		// nothing.
		if (m_Hint == null)
		{
			m_Hint = GetComponent<Pulse>();
		}

		if (m_Hint != null)
		{
			m_Hint.CountedPulse(null, TIME_BETWEEN_HINTS, true);
		}
	}

	public void GetPayoffAssets(out LandanoSprite inlay, out LandanoSprite iconSprite)
	{
		if (m_Hint != null)
		{
			m_Hint.Stop();
		}

		// The clone is parented to the original inlay so it follows it, then moved to the clone
		// offset.
		inlay = Instantiate<LandanoSprite>(m_Inlay, m_Inlay.transform);
		inlay.transform.localPosition = SPRITE_CLONE_POSITION;

		// Searches inactive children too, so this works while the completed icon is hidden; the
		// clone is activated explicitly below.
		LandanoSprite origional = m_CompletedIcon.GetComponentInChildren<LandanoSprite>(true);

		iconSprite = Instantiate<LandanoSprite>(origional, origional.transform);

		iconSprite.gameObject.SetActive(true);
		iconSprite.transform.localPosition = SPRITE_CLONE_POSITION;
	}

	public void TriggerComplete()
	{
		m_MorbotIcon.SetActive(false);
		m_CompletedIcon.SetActive(true);
	}

	public void OnCompleted()
	{
		ColourRampingUtilities.SetSpriteColour(m_ColourRampedSprites, typeof(ColourRampingUtilities.eConsoleBossMarker), ColourRampingUtilities.eConsoleBossMarker.COMPLETED.ToString());
	}
}
