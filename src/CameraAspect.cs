/*
 * ScriptableObject asset holding camera fit settings: which screen dimension to fit, whether
 * orthographic size may be changed, a hidden fixed camera width (768 by default), and two sample
 * screen sizes whose width-to-height ratios set the allowed aspect range returned by Get.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CameraAspect", menuName = "ScriptableObjects/Camera/CameraApsect", order = 0)]
public class CameraAspect : ScriptableObject
{
    private const float DEFAULT_CAMERA_WIDTH = 768f;

    // Screen Dimension Enum
    public enum eDimension
    {
        WIDTH,
        HEIGHT
    }

    [Header("Best Fit")]
    [SerializeField] private eDimension m_FitTo;

    [Header("Orthographic Camera Control")]
    [SerializeField] private bool m_ChangeOrthographicSize = true;

    [Header("Aspect Limits")]
    [SerializeField] private Vector2 m_ScreenSizeTallest = Vector2.one;
    [SerializeField] private Vector2 m_ScreenSizeWidest = Vector2.one;

    [SerializeField, HideInInspector] private float m_FixedCameraWidth = DEFAULT_CAMERA_WIDTH;


    public eDimension FitTo { get { return m_FitTo; } }
    public float FixedCameraWidth { get { return m_FixedCameraWidth; } }

    public bool ChangeOrthographicSize { get { return m_ChangeOrthographicSize; } }

    /// <summary>
    /// Each sample is turned into a width/height ratio, and the smaller becomes min and the larger
    /// max, whichever field holds it; e.g. tallest 9x16 gives 0.5625 and widest 16x9 gives about
    /// 1.78.
    /// </summary>
    public void Get(out float min, out float max)
    {
        float tallest = m_ScreenSizeTallest.x / m_ScreenSizeTallest.y;
        float widest = m_ScreenSizeWidest.x / m_ScreenSizeWidest.y;

        min = tallest <= widest ? tallest : widest;
        max = widest >= tallest ? widest : tallest;
    }
}
