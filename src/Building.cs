/*
 * Sets up a pooled building piece and randomizes which of its child props and alternative
 * buildings are shown. Awake finds the civilian anchors and overlays under the object, places them
 * from serialized transforms and depths, and records the direct children of the props container.
 * Init marks the piece as in use, and ReturnToPool hands it back to the pool object. Between those
 * calls, Randomize picks props by probability and one or two buildings from each conflict group,
 * then switches matching children on or off by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


// Manages the building
public class Building : AnimatedBackground
{
    /// <summary>
    /// Children returned by the lookup are accepted only when their name equals one of these
    /// exactly.
    /// </summary>
    protected const string CIVILIAN_HIGH_ANCHOR_NAME = "CivilianAnchorHigh";
    protected const string CIVILIAN_MEDIUM_ANCHOR_NAME = "CivilianAnchorMedium";

    /// <summary>
    /// Template transforms whose local position, rotation and scale Awake copies onto the matching
    /// anchor. Awake reads them without a null check, so they must be assigned whenever that anchor
    /// exists.
    /// </summary>
    [SerializeField] protected Transform m_CivilianHighAnchorProperties = null;
    [SerializeField] protected Transform m_CivilianMediumAnchorProperties = null;
    [SerializeField] protected string m_CivilianHighOverlayName = null;
    /// <summary>
    /// Overlays keep their own x and y; only their local z is replaced by these depths.
    /// </summary>
    [SerializeField] protected float m_CivilianHighOverlayDepth = 0f;
    [SerializeField] protected string m_CivilianMediumOverlayName = null;
    [SerializeField] protected float m_CivilianMediumOverlayDepth = 0f;
    [SerializeField] protected Transform m_PropsAndBuildingContainer = null;

    [Header("Remove Front Building Parameters")]
    [SerializeField] protected float m_RemoveFrontBuildingChance = 0f;

    /// <summary>
    /// One optional prop: Randomize shows children whose name contains m_Name when a random draw
    /// falls below m_FrequencyProbability.
    /// </summary>
    [System.Serializable]
    public class BuildingPropData
    {
        public string m_Name = null;
        public float m_FrequencyProbability = 0.5f;
    }
    /// <summary>
    /// A group of alternative building names; each Randomize call activates at most two of them.
    /// </summary>
    [System.Serializable]
    public class ConflictualBuildingsData
    {
        public List<string> m_Names = new List<string>();

        /// <summary>
        /// Returns the index of the first entry that occurs inside the given name, or -1. Matching
        /// is by substring, so a child called "House01_Night" matches the entry "House01"; when
        /// entries overlap, list order decides.
        /// </summary>
        public int IndexOf(string name)
        {
            int indexResult = -1;
            for(int b = 0; b < m_Names.Count; b++)
            {
                if (name.Contains(m_Names[b]))
                {
                    indexResult = b;
                    break;
                }
            }
            return indexResult;
        }
    }
    [SerializeField] protected List<BuildingPropData> m_BuildingPropsDatas = new List<BuildingPropData>();
    [SerializeField] protected List<ConflictualBuildingsData> m_ConflictualBuildingsDatas = new List<ConflictualBuildingsData>();
    /// <summary>
    /// Name checked against each conflict group; an entry contained in it fills the group's first
    /// slot instead of a random pick.
    /// </summary>
    [SerializeField] protected string m_BuildingWithCivilianName = string.Empty;

    protected Transform m_CivilianHighAnchor;
    public  Transform CivilianHighAnchor {
        get
        {
            return m_CivilianHighAnchor;
        }
    }
    protected Transform m_CivilianHighOverlay;
    protected Transform m_CivilianMediumAnchor;
    public  Transform CivilianMediumAnchor {
        get
        {
            return m_CivilianMediumAnchor;
        }
    }
    protected Transform m_CivilianMediumOverlay;

    /// <summary>
    /// False from Init until ReturnToPool.
    /// </summary>
    protected bool m_IsAvailable = true;
    public  bool IsAvailable
    {
        get
        {
            return m_IsAvailable;
        }
    }
    /// <summary>
    /// Direct children of m_PropsAndBuildingContainer, gathered once in Awake; Randomize only
    /// toggles these.
    /// </summary>
    protected List< Transform > m_AnimationChildren = new List< Transform >();

    /// <summary>
    /// Rebuilt on each Randomize call and then matched against child names.
    /// </summary>
    protected List<string> m_PropsToActivate = new List<string>();
    protected List<string> m_BuildingsToActivate = new List<string>();

    /// <summary>
    /// Each lookup runs only while its field is still null. It takes the first candidate from
    /// GenericFunctions.FindChildByName whose name is an exact match. If nothing matches, the field
    /// stays null and no transform is changed.
    /// </summary>
    protected virtual void Awake()
    {
        if (m_CivilianHighAnchor == null)
        {
            List<Transform> transformResult = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref transformResult, CIVILIAN_HIGH_ANCHOR_NAME);
            if (transformResult.Count > 0)
            {
                for (int i = 0; i < transformResult.Count; i++)
                {
                    if (transformResult[i].name == CIVILIAN_HIGH_ANCHOR_NAME)
                    {
                        m_CivilianHighAnchor = transformResult[i];
                        m_CivilianHighAnchor.localPosition = m_CivilianHighAnchorProperties.localPosition;
                        m_CivilianHighAnchor.localEulerAngles = m_CivilianHighAnchorProperties.localEulerAngles;
                        m_CivilianHighAnchor.localScale = m_CivilianHighAnchorProperties.localScale;
                        break;
                    }
                }
            }
        }

        if (m_CivilianMediumAnchor == null)
        {
            List<Transform> transformResult = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref transformResult, CIVILIAN_MEDIUM_ANCHOR_NAME);
            if (transformResult.Count > 0)
            {
                for (int i = 0; i < transformResult.Count; i++)
                {
                    if (transformResult[i].name == CIVILIAN_MEDIUM_ANCHOR_NAME)
                    {
                        m_CivilianMediumAnchor = transformResult[i];
                        m_CivilianMediumAnchor.localPosition = m_CivilianMediumAnchorProperties.localPosition;
                        m_CivilianMediumAnchor.localEulerAngles = m_CivilianMediumAnchorProperties.localEulerAngles;
                        m_CivilianMediumAnchor.localScale = m_CivilianMediumAnchorProperties.localScale;
                        break;
                    }
                }
            }
        }

        if (m_CivilianHighOverlay == null)
        {
            List<Transform> transformResult = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref transformResult, m_CivilianHighOverlayName);
            if (transformResult.Count > 0)
            {
                for (int i = 0; i < transformResult.Count; i++)
                {
                    if (transformResult[i].name == m_CivilianHighOverlayName)
                    {
                        m_CivilianHighOverlay = transformResult[i];
                        // Only the local z changes, so the overlay keeps its authored x and y but
                        // sits at the configured depth.
                        m_CivilianHighOverlay.localPosition = new Vector3(
                            m_CivilianHighOverlay.localPosition.x,
                            m_CivilianHighOverlay.localPosition.y,
                            m_CivilianHighOverlayDepth
                        );
                        break;
                    }
                }
            }
        }

        if (m_CivilianMediumOverlay == null)
        {
            List<Transform> transformResult = new List<Transform>();
            GenericFunctions.FindChildByName(transform, ref transformResult, m_CivilianMediumOverlayName);
            if (transformResult.Count > 0)
            {
                for (int i = 0; i < transformResult.Count; i++)
                {
                    if (transformResult[i].name == m_CivilianMediumOverlayName)
                    {
                        m_CivilianMediumOverlay = transformResult[i];
                        m_CivilianMediumOverlay.localPosition = new Vector3(
                            m_CivilianMediumOverlay.localPosition.x,
                            m_CivilianMediumOverlay.localPosition.y,
                            m_CivilianMediumOverlayDepth
                        );
                        break;
                    }
                }
            }
        }

        if (m_PropsAndBuildingContainer != null)
        {
            // Iterating a Transform yields only its direct children, so deeper descendants are
            // never toggled by Randomize.
            foreach (Transform child in m_PropsAndBuildingContainer)
            {
                m_AnimationChildren.Add(child);
            }
        }
    }

    public override void Init()
    {
        base.Init();

        // Marks the piece as taken; within this class only ReturnToPool sets it back.
        m_IsAvailable = false;
    }

    public virtual void ReturnToPool()
    {
        m_IsAvailable = true;
        // Reparents the piece under the pool object and zeroes its local offset, so the next Unit
        // places it from a known state.
        transform.parent = SequencePoolController.Instance.transform;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Rolls a fresh selection on each call and applies it to m_AnimationChildren. Children whose
    /// names match neither a prop nor a conflict entry keep their current active state.
    /// </summary>
    public virtual void Randomize()
    {
        m_PropsToActivate.Clear();
        // Each prop is drawn independently. With m_FrequencyProbability 0.5, a draw of 0.3 keeps
        // the prop and 0.7 drops it; a value of 0 or less never keeps it, and a value above 1
        // always does.
        for(int p = 0; p < m_BuildingPropsDatas.Count; p++)
        {
            // Random the possibility of the prop being present
            if(UnityEngine.Random.Range(0f, 1f) < m_BuildingPropsDatas[p].m_FrequencyProbability)
            {
                m_PropsToActivate.Add(m_BuildingPropsDatas[p].m_Name);
            }
        }

        m_BuildingsToActivate.Clear();
        for (int b = 0; b < m_ConflictualBuildingsDatas.Count; b++)
        {
            // Select the civilian building if exist
            int indexOfNameInBuildingList = m_ConflictualBuildingsDatas[b].IndexOf(m_BuildingWithCivilianName);
            // When the civilian name contains one of the group's entries, that entry fills the
            // first slot; otherwise a random entry does. Integer Random.Range excludes the upper
            // bound, so the index stays below Count.
            if (indexOfNameInBuildingList != -1)
            {
                m_BuildingsToActivate.Add(m_ConflictualBuildingsDatas[b].m_Names[indexOfNameInBuildingList]);
            }
            else
            {
                int randomIndex = UnityEngine.Random.Range(0, m_ConflictualBuildingsDatas[b].m_Names.Count);
                m_BuildingsToActivate.Add(m_ConflictualBuildingsDatas[b].m_Names[randomIndex]);
            }

            // Select the rear building
            if (!(b == 0 && UnityEngine.Random.Range(0f, 1f) < Mathf.Clamp01(m_RemoveFrontBuildingChance)))
            {
                // This second pick is drawn independently and may repeat the first: for group [A,
                // B, C] with first pick B and a second draw of B, only B ends up active. For group
                // 0 the pick is skipped with probability m_RemoveFrontBuildingChance.
                int randomIndex = UnityEngine.Random.Range(0, m_ConflictualBuildingsDatas[b].m_Names.Count);
                m_BuildingsToActivate.Add(m_ConflictualBuildingsDatas[b].m_Names[randomIndex]);
            }
        }

        // On objects whose name contains "Frostburg", picking "TallS02" removes "Prop03" even if
        // its draw kept it, so children matching that prop stay hidden.
        if (gameObject.name.Contains("Frostburg") && m_BuildingsToActivate.Contains("TallS02"))
        {
            m_PropsToActivate.Remove("Prop03");
        }

        // Activate the random building according to the randomized building list
        for (int a = 0; a < m_AnimationChildren.Count; a++)
        {
            string childrenName = m_AnimationChildren[a].name;

            // Check for props
            bool doesNameIsFromProps = false;
            // The first prop whose name occurs in the child's name decides the child's state, and
            // such a child is never treated as a building.
            for(int p = 0; p < m_BuildingPropsDatas.Count; p++)
            {
                string propsRawName = m_BuildingPropsDatas[p].m_Name;
                if (childrenName.Contains(propsRawName))
                {
                    doesNameIsFromProps = true;
                    m_AnimationChildren[a].gameObject.SetActive(
                        m_PropsToActivate.Contains(propsRawName)
                    );
                    break;
                }
            }
            if (doesNameIsFromProps)
            {
                continue;
            }

            int indexOfBuilding = -1;
            // The child name is matched by substring against each group in order. The first hit
            // gives the group and the entry, and the child is shown only if that entry was picked.
            int indexOfBuildingList = IndexOfBuildingList(childrenName, ref indexOfBuilding);
            if (indexOfBuildingList != -1 && indexOfBuilding != -1)
            {
                string name = m_ConflictualBuildingsDatas[indexOfBuildingList].m_Names[indexOfBuilding];
                m_AnimationChildren[a].gameObject.SetActive(m_BuildingsToActivate.Contains(name));
            }
        }
    }
    /// <summary>
    /// Returns the index of the first group that has an entry contained in name and writes that
    /// entry's index to refIndexOfBuilding. With no match it returns -1 and leaves
    /// refIndexOfBuilding untouched.
    /// </summary>
    protected virtual int IndexOfBuildingList(string name, ref int refIndexOfBuilding)
    {
        for (int b = 0; b < m_ConflictualBuildingsDatas.Count; b++)
        {
            int indexOfName = m_ConflictualBuildingsDatas[b].IndexOf(name);
            if (indexOfName != -1)
            {
                refIndexOfBuilding = indexOfName;
                return b;
            }
        }
        return -1;
    }
}
