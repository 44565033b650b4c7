/*
 * Turns an object 180 degrees about Y and mirrors the z of every child renderer about the object's
 * own z, so the front-to-back order of its parts reverses with the turn. Initialize records the
 * starting yaw and collects the renderers, and Flip does nothing until that has happened. Depths
 * are mirrored only when the yaw actually changes, because mirroring twice gives back the original
 * depths.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flipper : MonoBehaviour
{
    [SerializeField]
    private bool m_InitializeFlipped;

    [SerializeField]
    private bool m_InitializeOnAwake = true;

    private float m_InitialRotation;
    private Renderer[] m_Renderers;
    /// <summary>
    /// Target world z for each renderer transform. UpdateRendererDepths fills it and
    /// ApplyDepthOnChildren applies it.
    /// </summary>
    private Dictionary<Transform, float> m_NewPositionDepth = new Dictionary<Transform, float>();

    private void Awake()
    {
        if (m_InitializeOnAwake)
        {
            Initialize();

            if (m_InitializeFlipped)
            {
                FlipToReverse();
            }
        }
    }

    public void Initialize()
    {
        m_InitialRotation = transform.eulerAngles.y;

        Refresh();
    }

    public void Refresh()
    {
        // Inactive children are included, so hidden parts are mirrored too.
        m_Renderers = GetComponentsInChildren<Renderer>(true);
        m_NewPositionDepth.Clear();

        for (int i = 0; i < m_Renderers.Length; i++)
        {
            if (m_Renderers[i] != null)
            {
                m_NewPositionDepth.Add(m_Renderers[i].transform, 0.0f);
            }
        }

        //If the current rotation of the flipped object is different to it's initial rotation we need to set the renderer depths to correct itself
        if (!Mathf.Approximately(m_InitialRotation, transform.eulerAngles.y))
        {
            UpdateRendererDepths();
        }
    }

    [ContextMenu("Flip To Original")]
    public void FlipToOriginal()
    {
        Flip(m_InitialRotation);
    }

    [ContextMenu("Flip To Reverse")]
    public void FlipToReverse()
    {
        Flip(m_InitialRotation + 180.0f);
    }

    public void Flip(float rotation)
    {
        if (m_Renderers == null)
        {
            // Renderers are collected by Initialize, so Flip before Initialize is ignored.
            return;
        }

        // The read-back angle is taken to the turn of the target, since eulerAngles reads back in
        // the 0–360 range.
        if (!Mathf.Approximately(rotation, rotation + Mathf.DeltaAngle(rotation, transform.eulerAngles.y)))
        {
            // Reached only when the current yaw differs from the target modulo 360. For example,
            // from 270, FlipToReverse targets 450 and DeltaAngle(450, 270) is -180, so it turns.
            // The yaw now reads 90 and DeltaAngle(450, 90) is 0, so a second call leaves rotation
            // and depths alone.
            Vector3 eulers = transform.eulerAngles;
            eulers.y = rotation;
            transform.eulerAngles = eulers;
            UpdateRendererDepths();
        }
    }

    [ContextMenu("EDITOR Flip")]
    private void InitAndFlip()
    {
        Initialize();
        FlipToReverse();
    }

    private void UpdateRendererDepths()
    {
        for (int i = 0; i < m_Renderers.Length; i++)
        {
            if (m_Renderers[i] == null)
            {
                continue;
            }

            // Mirrors about this object's z: with the parent at 10, a child at 9 goes to 11. Every
            // target is computed before any renderer moves, so one move cannot change another's
            // input.
            m_NewPositionDepth[m_Renderers[i].transform] = 2.0f * transform.position.z - m_Renderers[i].transform.position.z;
        }

        // Walks from this transform downward, so a parent is set before its children and each
        // child's world z is written last, ending exactly at its own target.
        ApplyDepthOnChildren(transform);
    }

    Transform child;
    Vector3 pos = Vector3.zero;

    private void ApplyDepthOnChildren(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            child = parent.GetChild(i);
            if (m_NewPositionDepth.ContainsKey(child))
            {
                pos = child.position;
                pos.z = m_NewPositionDepth[child];
                child.position = pos;
            }

            // Recurses into every child, so renderers at any depth are reached, even under
            // transforms that have no renderer.
            ApplyDepthOnChildren(child);
        }
    }
}
