/*
 * Lays out a horizontal progress bar of objective icons and lights one icon per success. Init
 * applies the shader, measures the icon's rendered width, stretches the middle bar segment, then
 * places the left end and the icons leftward from the right end's position. Init should run once,
 * because each call appends more icons. AddSuccess lights the next icon and counts it, and
 * IsProgressComplete compares that count with the objective total. On Start the child UI panel is
 * registered with the current minigame context, and it is unregistered on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressionBar : MonoBehaviour
{
    protected const float SPACING = 10.0f;

    #region Inspector - Editable in Unity Editor

    [SerializeField] private ObjectiveIcon m_ObjectiveIcon;
    [SerializeField] protected float m_Spacing = SPACING;

    [SerializeField] protected LandanoSprite m_BarRightEnd;
    [SerializeField] protected LandanoSprite m_BarMiddle;
    [SerializeField] protected LandanoSprite m_BarLeftEnd;

    [SerializeField] protected Shader m_Shader;

#endregion Inspector - Editable in Unity Editor

    /// <summary>
    /// The default of 3 only matters until Init overwrites it.
    /// </summary>
    protected int m_NbObjectives = 3;
    protected List<ObjectiveIcon> m_ObjectiveIcons = new List<ObjectiveIcon>();
    protected UIPanel m_Panel;

    protected float m_ObjectiveWidth;
    protected int m_CurrentObjectifCount = 0;

    public int CurrentObjectifCount { get { return m_CurrentObjectifCount; } }
    

    // Use this for initialization
    protected virtual void Start()
    {
        m_Panel = GetComponentInChildren<UIPanel>();
        if (m_Panel != null)
        {
            MinigameController.Instance.Context.RegisterUIPanel(m_Panel);
        }
    }

    protected virtual void OnDestroy()
    {
        // The minigame controller or its context may already be gone during scene teardown, so
        // unregistering is skipped then.
        if (m_Panel != null && !MinigameController.IsInstanceNull
            && MinigameController.Instance.Context != null)
        {
            MinigameController.Instance.Context.UnregisterUIPanel(m_Panel);
        }
    }

    public virtual void Init(int nbObjective)
    {
        InitMaterial();

        m_NbObjectives = nbObjective;
        // The width is taken from world-space renderer bounds, so it includes the icon's scale,
        // and the template needs a MeshRenderer in its children.
        m_ObjectiveWidth = m_ObjectiveIcon.GetComponentInChildren<MeshRenderer>().bounds.size.x;

        GenerateProgressionBarBackground();
        PlaceObjectifIcons();

    }

    public bool IsProgressComplete()
    {
        // With Init(0) the bar counts as complete immediately.
        return m_CurrentObjectifCount >= m_NbObjectives;
    }

    public virtual void AddSuccess()
    {
        AudioManager.Instance.PlaySFX ("TRBGRH_UI_LightUp", false, 0.0f,1.0f);
        // Successes past the icon count still play the sound but light nothing, and the clamp
        // keeps the count at or below the icon count.
        if (m_CurrentObjectifCount < m_ObjectiveIcons.Count)
        {
            m_ObjectiveIcons[m_CurrentObjectifCount].ObjectiveSucceed();
            m_CurrentObjectifCount = Mathf.Clamp(m_CurrentObjectifCount + 1, 0, m_ObjectiveIcons.Count);
        }
    }
    
    protected virtual void GenerateProgressionBarBackground()
    {
        // Calcul longueur des Ends
        float lengthToSub = (m_BarRightEnd.GetComponent<MeshRenderer>().bounds.size.x / 2.0f);

        Vector3 initalPosition = m_BarRightEnd.transform.position;
        float middleSize = m_NbObjectives*m_ObjectiveWidth;
        // + n_Objectifs-1 * spacing
        middleSize += (m_NbObjectives-1) * m_Spacing;
        
        float basicSize = m_BarMiddle.GetComponent<MeshRenderer>().bounds.size.x;
        // The factor is relative to the middle mesh's current width: a 13-wide mesh needs a factor
        // of 2 to reach 26.
        float widthFactor = (middleSize)/(basicSize);

       
        m_BarMiddle.gameObject.transform.localScale = new Vector3(widthFactor, 1, 1);
        float middleLenght = m_BarMiddle.GetComponent<MeshRenderer>().bounds.size.x;
        
        
        // Centers the middle segment half its new length to the left of the right end's inner
        // edge, which is the right end's center minus half its width.
        m_BarMiddle.gameObject.transform.position = new Vector3((initalPosition.x-(lengthToSub)-(middleLenght/2.0f)),initalPosition.y,initalPosition.z);
        
        // The left end is placed using the right end's half-width, so the layout treats both ends
        // as equally wide.
        float leftLenght = (m_BarRightEnd.GetComponent<MeshRenderer>().bounds.size.x / 2.0f);
        m_BarLeftEnd.gameObject.transform.position = new Vector3((initalPosition.x-(lengthToSub)-(middleLenght)-leftLenght),initalPosition.y,initalPosition.z);
    }

    protected virtual void PlaceObjectifIcons()
    {
        // The first icon center sits flush against the right end's inner edge: half the end's
        // width plus half the icon's width.
        float initSpacing = (m_BarRightEnd.GetComponent<MeshRenderer>().bounds.size.x / 2.0f) + m_ObjectiveWidth / 2.0f;
        float currentSpacing = initSpacing;
        Vector3 initalPosition = m_BarRightEnd.gameObject.transform.position;

        for (int i = 0; i < m_NbObjectives; i++)
        {
            if (i == 0)
            {
                // The template icon itself becomes the first icon, and only the others are cloned
                // from it.
                m_ObjectiveIcons.Add(m_ObjectiveIcon);
            }
            else
            {
                m_ObjectiveIcons.Add(((ObjectiveIcon)Instantiate(m_ObjectiveIcon)));
            }
            
            
            m_ObjectiveIcons[i].gameObject.transform.parent = transform;
            m_ObjectiveIcons[i].gameObject.transform.position = new Vector3(initalPosition.x - currentSpacing, initalPosition.y, initalPosition.z-1);
            // Example: with an end 4 wide, icons 2 wide and spacing 10, icon centers land 3, 15
            // and 27 units left of the right end.
            currentSpacing += m_ObjectiveWidth + m_Spacing;
        }

    }

    protected virtual void InitMaterial()
    {
        // Renderer.material gives each segment its own material instance, so the shader change
        // does not alter the shared asset.
        m_BarRightEnd.GetComponent<Renderer>().material.shader = m_Shader;
        m_BarMiddle.GetComponent<Renderer>().material.shader = m_Shader;
        m_BarLeftEnd.GetComponent<Renderer>().material.shader = m_Shader;
        
    }
}
