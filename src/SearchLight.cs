/*
 * Sizes a searchlight each frame from the distance between its projection camera and its start
 * anchor. A longer distance gives a larger camera size, mask and collider, and a dimmer lens
 * flare. A cone drawn from the anchor toward the camera's x/y position stretches with the same
 * distance. ShowLight and StopLight switch the camera, mask and cone on or off together.
 */
using UnityEngine;

public class SearchLight : MonoBehaviour
{
	#region Variables

	private const float MINIMUM_LIGHT_SIZE = 50f;
	private const float MAXIMUM_LIGHT_SIZE = 150f;
	private const float MAXIMUM_DISTANCE = 600f;
	/// <summary>
	/// The hit circle is 20 units smaller than the visible light, so a human must be well inside
	/// the beam to count as lit.
	/// </summary>
	private const float LIGHT_COLLIDER_OFFSET = 20f;

	#region Serializable

	[SerializeField]
	protected Transform m_StartAnchorPoint;
	
	[SerializeField]
	protected Camera m_ProjectionCamera;

	[SerializeField]
	protected GameObject m_LightMaskGameObject;

	[SerializeField]
	protected CircleCollider2D m_LightCollider;

	[SerializeField]
	protected LensFlare m_LensFlare;

	[SerializeField]
	protected Transform m_LightCone;

	[SerializeField]
	protected Color m_SearchLightColor;

	[SerializeField]
	protected Material m_SearchLightMaterial;

	[SerializeField]
	protected float m_FlareBoost = 0.5f;

	#endregion Serializable

	#endregion Variables

	#region Properties

	public Transform StartAnchorPoint
	{
		get{ return m_StartAnchorPoint; }
	}

	#endregion Properties

	#region Methods

	#region MonoBehaviour

	// Use this for initialization
	public void Awake () 
	{
		if(m_SearchLightMaterial != null)
		{
			// This sets the color on the material asset itself, so every renderer sharing that
			// material takes this color.
			m_SearchLightMaterial.color = m_SearchLightColor;
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
		UpdateLight();
	}

	#endregion MonoBehaviour

	public virtual void ShowLight ()
	{
		m_ProjectionCamera.enabled = true;
		m_LightMaskGameObject.gameObject.SetActive(true);
		m_LightCone.gameObject.SetActive(true);
	}

	public virtual void StopLight ()
	{
		m_ProjectionCamera.enabled = false;
		m_LightMaskGameObject.gameObject.SetActive(false);
		m_LightCone.gameObject.SetActive(false);
	}

	/// <summary>
	/// Update the size of the light based on the distance to the translation
	/// </summary>
	public void UpdateLight()
	{
		float distance = Vector3.Distance(m_ProjectionCamera.transform.position, m_StartAnchorPoint.position);
		
		// Adjust the camera to simulate projection going textured
		float distanceRatio = distance / MAXIMUM_DISTANCE;
		// Mathf.Lerp clamps its t to 0–1, so the size stays between 50 and 150. At a distance of
		// 300, the ratio is 0.5 and the size is 100.
		float lightSize = Mathf.Lerp(MINIMUM_LIGHT_SIZE, MAXIMUM_LIGHT_SIZE, distanceRatio); 
		
		m_ProjectionCamera.orthographicSize = lightSize;
		// Orthographic size is half the view height, so the mask is scaled to twice the size. A
		// size of 100 gives a 200 by 200 mask and a collider radius of 80.
		m_LightMaskGameObject.transform.localScale = new Vector3(lightSize * 2f, lightSize * 2f, 1f);
		m_LightCollider.radius = lightSize - LIGHT_COLLIDER_OFFSET;

		m_LensFlare.transform.position = new Vector3(m_ProjectionCamera.transform.position.x, m_ProjectionCamera.transform.position.y, m_LensFlare.transform.position.z);
		// Brightness uses the raw ratio, so it keeps falling past 600 even though the size stops
		// at 150. At 300 it is 1 - 0.5 + 0.5 = 1; at 900 it is 0.
		m_LensFlare.brightness = 1f - distanceRatio + m_FlareBoost;

		SetLightCone();
	}

	protected virtual void SetLightCone()
	{
		// Match the anchor position
		m_LightCone.position = m_StartAnchorPoint.position;

		// Find direction from light projection to the initial anchor point
		Vector3 pointToProjectionDirection = (new Vector3(m_ProjectionCamera.transform.position.x, m_ProjectionCamera.transform.position.y, m_LightCone.position.z) 
		                                     - m_LightCone.position).normalized;

		// Set direction
		m_LightCone.right = pointToProjectionDirection;

		// Set size
		float distanceToProjection = Vector3.Distance(new Vector3(m_ProjectionCamera.transform.position.x,m_ProjectionCamera.transform.position.y, m_LightCone.position.z), m_LightCone.position);
		float lightSizeRatio = distanceToProjection / MAXIMUM_DISTANCE;
		// Here the ratio is clamped, so a distance of 300 gives a scale of 0.5, and anything from
		// 600 up gives 1.
		float lightSize = Mathf.Clamp01(lightSizeRatio);

		m_LightCone.localScale = new Vector3(lightSize, lightSize, 1f);
	}

	#endregion Methods
}
