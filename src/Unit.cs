/*
 * Represents one scrolling segment of the level, bounded by start and end anchors, that carries
 * one or two pooled buildings on top. Init takes the unit data, reparents the object, reads the
 * camera borders and spawns the buildings. MoveBy then shifts the unit left and raises appearance
 * and disappearance callbacks against those borders. After disappearance, ReturnContentToPool
 * sends the unit and its buildings back to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


// Handles the unit
public class Unit : MonoBehaviour
{
    /// <summary>
    /// Margins in world units: a unit counts as appearing once its start anchor is within 300 of
    /// the right border, and as gone once its end anchor is 1200 past the left border.
    /// </summary>
    private const float X_START_OFFSET = 300f;
    private const float X_END_OFFSET = 1200f;
    [SerializeField] private Transform  m_StartAnchor = null;
    [SerializeField] private Transform  m_EndAnchor = null;
    [SerializeField] private Transform  m_TopBuildingMiddleAnchor = null;
    [SerializeField] private Transform m_TopBuildingLeftAnchor = null;
    [SerializeField] private Transform m_TopBuildingRightAnchor = null;
    [SerializeField] private TextMesh m_SequenceName = null;

    public Action<Unit> m_OnAppearance;
    public Action<Unit> m_OnDissapearance;

    private UnitData m_UnitData = null;
    public UnitData UnitData
    {
        get
        {
            return m_UnitData;
        }
    }
    private bool m_IsAvailable = true;
    public bool IsAvailable
    {
        get
        {
			return m_IsAvailable;
        }
    }
    /// <summary>
    /// Distance between the two anchors, whichever one lies further right.
    /// </summary>
    public float Width
    {
        get
        {
            float result = Mathf.Abs(m_EndAnchor.position.x - m_StartAnchor.position.x);
            return result;
        }
    }

    private float m_RightBorderXPosition = 0f;
    private float m_LeftBorderXPosition = 0f;

    private List<Building> m_Buildings = new List<Building>();
    public List<Building> Buildings
    {
        get
        {
            return m_Buildings;
        }
    }
    public TextMesh SequenceName {
        get
        {
            return m_SequenceName;
        }
    }

    /// <summary>
    /// Clears both callbacks so nothing is invoked through them after destruction.
    /// </summary>
    private void OnDestroy()
    {
        m_OnAppearance = null;
        m_OnDissapearance = null;
    }

    /// <summary>
    /// Must run before MoveBy or IsOnScreen, which compare positions against the borders computed
    /// here.
    /// </summary>
    public void Init(UnitData unitData, bool changeParentToSequenceController = true)
    {
        m_UnitData = unitData;

        m_IsAvailable = false;
        if (changeParentToSequenceController)
        {
            transform.parent = SequenceController.Instance.transform;
        }

        // Half the camera view width, for example about ±8.89 for size 5 and aspect 16/9.
        m_RightBorderXPosition = CameraManager.Instance.MainCamera.orthographicSize * 2f * CameraManager.Instance.MainCamera.aspect / 2f;
        m_LeftBorderXPosition = -m_RightBorderXPosition;

        AddBuilding(unitData);

        m_SequenceName.gameObject.SetActive(false);
    }

    /// <summary>
    /// Inclusive test on x only. It expects the start anchor to lie left of the end anchor;
    /// otherwise no position qualifies.
    /// </summary>
    public bool PositionIsInUnit(Vector3 pos)
    {
        // Check the anchors for the start and the end of the unit
        if (pos.x >= m_StartAnchor.position.x)
        {
            if (pos.x <= m_EndAnchor.position.x)
            {
                return true;
            }
        }

        // If we are here we didn't find any anchors where the position fits
        return false;
    }

    public void ReturnContentToPool()
    {
        m_IsAvailable = true;
        transform.parent = SequencePoolController.Instance.transform;
        transform.localPosition = Vector3.zero;

        for (int i = 0; i < m_Buildings.Count; i++)
        {
            m_Buildings[i].ReturnToPool();
        }
        // Cleared so the next Init rebuilds the list from index 0, which AddBuilding relies on.
        m_Buildings.Clear();

        m_SequenceName.gameObject.SetActive(false);
    }

    /// <summary>
    /// A positive distance moves the unit left in local space.
    /// </summary>
    public void MoveBy(float distance)
    {
        transform.localPosition -= new Vector3( distance,0f,0f );
		CheckObjectPosition();
    }

    public bool IsOnScreen()
    {
        bool result = m_StartAnchor.transform.position.x - X_START_OFFSET <= m_RightBorderXPosition;
        return result;
    }

	private void AddBuilding( UnitData unitData)
    {
        // Will spawn the unit one or two buildings next to the current building
        // coinFlip == 1 one building as 0 == two buildings
        int coinFlip = UnityEngine.Random.Range(0, 100) >= 50 ? 1 : 0;

        // Values 50..99 of Random.Range(0, 100) give one building and 0..49 give two, so each
        // layout is equally likely.
        m_Buildings.Add( SequencePoolController.Instance.GetNextAvailableBuilding());
        m_Buildings[0].Init();
        if (coinFlip == 1)
        {
            m_Buildings[0].transform.parent = m_TopBuildingMiddleAnchor;
        }
        else
        {
            // adding left and right anchors
            m_Buildings[0].transform.parent = m_TopBuildingLeftAnchor;
            m_Buildings.Add(SequencePoolController.Instance.GetNextAvailableBuilding());
            m_Buildings[1].Init();
            m_Buildings[1].transform.parent = m_TopBuildingRightAnchor;
        }

        for (int i = 0; i < m_Buildings.Count; i++)
        {
            m_Buildings[i].transform.localPosition = Vector3.zero;
            if (coinFlip == 1)
            {
                // A single building is also aligned in world x to the unit's own origin, after its
                // local offset was zeroed.
                m_Buildings[i].transform.position = new Vector3(transform.position.x, m_Buildings[i].transform.position.y, m_Buildings[i].transform.position.z);
            }
            m_Buildings[i].transform.localScale = Vector3.one;
            // Scale is reset before Randomize so reused buildings start from a uniform size.
            m_Buildings[i].Randomize();
        }
    }

	private void CheckObjectPosition()
	{
        // This runs on every MoveBy, so m_OnAppearance fires again on each move once the start
        // anchor is in range, not just the first time.
        if (m_StartAnchor.transform.position.x - X_START_OFFSET <= m_RightBorderXPosition)
        {
            if(m_OnAppearance != null)
            { 
                m_OnAppearance( this );
            }
        }

        // For example, with a left border of -8.89 and the end anchor at -1210, the sum -10 ≤
        // -8.89, so the unit counts as gone. Its content returns to the pool only when a
        // disappearance handler is attached.
        if (m_EndAnchor.transform.position.x + X_END_OFFSET <= m_LeftBorderXPosition)
        {
            if(m_OnDissapearance != null)
            { 
                m_OnDissapearance( this );

                ReturnContentToPool();
            }
        }
	}
}
