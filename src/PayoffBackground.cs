/*
 * Renders a rotating ray backdrop. Start spawns evenly spaced ray instances under m_RayAnchor and
 * then hides everything. While the backdrop is shown and the game is not paused, Update spins
 * m_RotatingAnchor around z at m_RotatingSpeed degrees per second. Show and Hide toggle the
 * background and the rotating anchor together with the flag that gates the rotation.
 */
using UnityEngine;

public class PayoffBackground : MonoBehaviour
{
	[SerializeField]
	private GameObject m_RayAnchorPrefab;

	[SerializeField]
	private Transform m_RotatingAnchor;

	[SerializeField]
	private Transform m_RayAnchor;

	[SerializeField]
	private Renderer m_Background;

	private bool m_IsShown;
    [SerializeField]
    private float m_AngleBetweenRays = 22.5f;
    [SerializeField]
    private float m_RotatingSpeed = 30f;

    private void Start()
	{
        Init();
        Hide();
	}
    
    private void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if(m_IsShown)
        {
            // Scaled by deltaTime, so the spin rate does not depend on frame rate.
            float rotatingSpeed = Time.deltaTime * m_RotatingSpeed;

            if (m_RotatingAnchor != null)
            {
                m_RotatingAnchor.transform.localEulerAngles = new Vector3(0, 0, m_RotatingAnchor.transform.localEulerAngles.z + rotatingSpeed);
            }
        }
    }

    public void Show()
	{
        m_IsShown = true;
		m_Background.gameObject.SetActive(true);
		m_RotatingAnchor.gameObject.SetActive(true);
	}

	public void Hide()
	{
        m_IsShown = false;
        m_Background.gameObject.SetActive(false);
        m_RotatingAnchor.gameObject.SetActive(false);
    }

	private void Init()
	{
        // With the default 22.5 this gives 16 rays; with 25 it gives floor(14.4) = 14 rays at 360
        // / 14 ≈ 25.71 degrees each, so the rays always close the full circle evenly.
        int nbRays = Mathf.FloorToInt(360 / m_AngleBetweenRays);
        float angles = 360f / nbRays;

        for (int i = 0; i < nbRays; i++)
		{
            GameObject ray = Instantiate(m_RayAnchorPrefab) as GameObject;
            ray.transform.parent = m_RayAnchor;
			// Setting parent keeps the world position, so the local position is zeroed to center
			// each ray on the anchor.
			ray.transform.localPosition = Vector3.zero;
			ray.transform.localEulerAngles = new Vector3(0, 0, i * angles);
		}
	}
}
