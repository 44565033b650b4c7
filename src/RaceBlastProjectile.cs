/*
 * Moves a reusable projectile from a start anchor to an end anchor with iTween, either straight
 * (laser) or along an arc taken from a BezierPath (mortar). StartProjectile marks it in use, shows
 * the renderer for the chosen type, starts the heat particles and launches the tween.
 * OnProjectileMovementUpdated keeps the particles on the projectile during the tween, and
 * OnProjectileMovementEnded stops them, raises m_OnProjectileDone with the type, hides both
 * renderers and frees the projectile. SetProjectileOrientation only places and aims it without
 * moving it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceBlastProjectile : MonoBehaviour
{
    public enum eProjectileType
    {
        MORTAR,
        LASER
    }
    /// <summary>
    /// Raised once at the end of each tween, receiving the type that was fired.
    /// </summary>
    public delegate void OnProjectileDone(eProjectileType projectileType); public OnProjectileDone m_OnProjectileDone;

    /// <summary>
    /// Set by StartProjectile and cleared only when the tween ends; SetProjectileOrientation leaves
    /// it unchanged.
    /// </summary>
    protected bool m_IsBeingUsed = false;
    [SerializeField]
    protected Renderer m_LaserRenderer;
    [SerializeField]
    protected Renderer m_MortarRenderer;
    [SerializeField]
    protected ParticleSystem m_BlastHeat;

    /// <summary>
    /// Speeds are passed to iTween as "speed", so travel time depends on path length: a 1450-unit
    /// laser shot at 2900 takes 0.5 s.
    /// </summary>
    protected float m_BulletSpeed = 2900.0f;
    protected float m_MortarSpeed = 1700.0f;
    [SerializeField]
    protected bool m_AnimateVignette = true;

    [SerializeField]
    protected BezierPath m_Path;
    /// <summary>
    /// Waypoints handed to iTween: two points for a laser, or the path's precalculated world points
    /// for a mortar.
    /// </summary>
    private List<Vector3> pathNodes = new List<Vector3>();

    private readonly Vector3 PARTICLES_OFFSET = new Vector3(0, 0, -15);

    private eProjectileType m_CurrentType = eProjectileType.LASER;

    public bool IsBeingUsed
    {
        get { return m_IsBeingUsed; }
    }

    public float BulletSpeed
    {
        get { return m_BulletSpeed; }
        set { m_BulletSpeed = value; }
    }

    protected void Awake()
    {
        m_LaserRenderer.enabled = false;
        m_MortarRenderer.enabled = false;
    }

    /// <summary>
    /// Call this to fire; when the tween ends, OnProjectileMovementEnded reports the result through
    /// m_OnProjectileDone.
    /// </summary>
    public void StartProjectile(Vector3 startAnchor, Vector3 endAnchor, eProjectileType projectileType = eProjectileType.LASER)
    {
        m_IsBeingUsed = true;
        m_CurrentType = projectileType;

        // m_CurrentType must be assigned before this, since the speed is chosen from it.
        float speed = GetProjectileSpeed();

        pathNodes.Clear();

        if (m_CurrentType == eProjectileType.MORTAR)
        {
            // Move by path to give it an arced trajectory.
            m_Path.transform.position = startAnchor;
            // The path is moved to the start and its last point is replaced with the target, so
            // PreCalculatePoints rebuilds the arc between the two anchors.
            m_Path.Points[m_Path.Points.Count - 1] = endAnchor;
            m_Path.PreCalculatePoints();
            pathNodes = m_Path.PathWorldPoints;
        }
        else
        {
            pathNodes.Add(startAnchor);
            pathNodes.Add(endAnchor);
        }

        transform.position = startAnchor;

        ActivateProjectileRenderer();

        m_BlastHeat.transform.position = transform.position + PARTICLES_OFFSET;
        m_BlastHeat.Play();

        // Points the local x axis along the straight line to the target; for a mortar this does
        // not follow the arc's tangent.
        transform.right = endAnchor - startAnchor;

        // iTween invokes the callbacks by method name on this gameObject, so renaming the handler
        // methods breaks them.
        Hashtable ht = new Hashtable();
        ht.Add("islocal", false);
        ht.Add("path", pathNodes.ToArray());
        ht.Add("speed", speed);
        ht.Add("onupdate", "OnProjectileMovementUpdated");
        ht.Add("onupdatetarget", gameObject);
        ht.Add("oncomplete", "OnProjectileMovementEnded");
        ht.Add("oncompletetarget", gameObject);
        ht.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(gameObject, ht);

        if(MiniGameCameraHandler.Instance != null && m_AnimateVignette)
        {
            MiniGameCameraHandler.Instance.AnimateCameraFilter(2.0f, false);
        }
    }

    /// <summary>
    /// Places the projectile and shows the renderer and heat for a type without starting any
    /// movement or marking it in use.
    /// </summary>
    public void SetProjectileOrientation(Vector3 startAnchor, Vector3 endAnchor, eProjectileType projectileType = eProjectileType.LASER)
    {
        m_CurrentType = projectileType;
        transform.position = startAnchor;

        ActivateProjectileRenderer();

        m_BlastHeat.Play();

        transform.right = endAnchor - startAnchor;
    }

    protected void OnProjectileMovementUpdated()
    {
        m_BlastHeat.transform.position = transform.position + PARTICLES_OFFSET;
    }

    /// <summary>
    /// IsBeingUsed stays true while the done callback runs and is cleared only after the renderers
    /// are hidden.
    /// </summary>
    protected void OnProjectileMovementEnded()
    {
        m_BlastHeat.Stop();

        if (m_OnProjectileDone != null)
        {
            m_OnProjectileDone(m_CurrentType);
        }

        HideProjectileRenderer();

        m_IsBeingUsed = false;
    }

    /// <summary>
    /// The default branch is reached only by a value outside the two declared types.
    /// </summary>
    protected float GetProjectileSpeed()
    {
        switch(m_CurrentType)
        {
            case eProjectileType.LASER:
                return m_BulletSpeed;
            case eProjectileType.MORTAR:
                return m_MortarSpeed;
            default:
                return m_BulletSpeed;
        }
    }

    /// <summary>
    /// Only the renderer for the current type ends up enabled; a value outside the two cases leaves
    /// both renderers unchanged.
    /// </summary>
    protected void ActivateProjectileRenderer()
    {
        switch(m_CurrentType)
        {
            case eProjectileType.LASER:
                m_LaserRenderer.enabled = true;
                m_MortarRenderer.enabled = false;
                break;
            case eProjectileType.MORTAR:
                m_LaserRenderer.enabled = false;
                m_MortarRenderer.enabled = true;
                break;
        }
    }

    protected void HideProjectileRenderer()
    {
        m_LaserRenderer.enabled = false;
        m_MortarRenderer.enabled = false;
    }
}
