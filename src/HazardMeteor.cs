/*
 * Flies one meteor object in a straight line from a start marker to an end marker and plays its
 * effects. Fall aims the meteor, optionally animates the camera filter, shows the meteor at the
 * start and hands movement to a linear iTween move whose update and completion callbacks run by
 * name on this object. OnItweenUpdate keeps a smoke trail on the meteor, and OnMeteorFallen
 * optionally shakes the camera, hides the meteor and swaps the flyby loop for an explosion sound.
 * The looping sound key includes the ID, keeping each meteor's loop separate.
 */
using System.Collections;
using UnityEngine;

public class HazardMeteor : MonoBehaviour
{
	#region Properties

	private const float CAMERA_SHAKE_DURATION = 1.0f;
    private const float SFX_VOLUME = 0.4f;

	[SerializeField]
	protected GameObject m_FallingMeteor;

	[SerializeField]
	protected Transform m_FallingMeteorStart;

	[SerializeField]
	protected Transform m_FallingMeteorEnd;

	[SerializeField]
	protected ParticleSystem m_MeteorSmoke;

	[SerializeField]
	protected float m_MovementDuration = 2.0f;

	[SerializeField]
	protected bool m_AnimateCameraFilter = true;

	[SerializeField]
	protected bool m_DoCameraShake = true;

    protected bool m_CanPlaySFX = true;

	protected int m_Id;
    
	public float MovementDuration { get { return m_MovementDuration; } set { m_MovementDuration = value; } }
	public bool AnimateCameraFilter { get { return m_AnimateCameraFilter; } set { m_AnimateCameraFilter = value; } }
	public bool DoCameraShake { get { return m_DoCameraShake; } set { m_DoCameraShake = value; } }
    public bool CanPlaySFX { get { return m_CanPlaySFX; } set { m_CanPlaySFX = value; } }
	public int ID { get { return m_Id; } set { m_Id = value; } }

	#endregion 

	#region Methods

    /// <summary>
    /// Stops this meteor's ID-keyed loop if the object is destroyed mid-flight; skipped when SFX is
    /// off or no AudioManager exists.
    /// </summary>
    protected virtual void OnDestroy()
    {
		if (m_CanPlaySFX && !AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP" + m_Id.ToString());
		}
    }

	public void StartMeteor()
	{
		Fall();
	}

	protected virtual void Fall()
	{
        // The end marker's z is replaced by the meteor's own z before subtracting, and the
        // normalized result becomes the meteor's local right axis, so it points along its flight.
        Vector3 direction = (new Vector3(m_FallingMeteorEnd.position.x, m_FallingMeteorEnd.position.y, m_FallingMeteor.transform.position.z) - m_FallingMeteorStart.position).normalized;
        m_FallingMeteor.transform.right = direction;

        if (MiniGameCameraHandler.Instance != null && m_AnimateCameraFilter)
		{
			MiniGameCameraHandler.Instance.AnimateCameraFilter( m_MovementDuration);
		}

		m_FallingMeteor.SetActive(true);
		m_FallingMeteor.transform.position = m_FallingMeteorStart.position;

		// Both target keys point at this object so the named callbacks run here rather than on the
		// moving meteor.
		Hashtable itweenParams = new Hashtable();
        itweenParams.Add("position", m_FallingMeteorEnd.position);
		itweenParams.Add("time", m_MovementDuration);
        itweenParams.Add("easetype", iTween.EaseType.linear);
		itweenParams.Add("oncomplete", "OnMeteorFallen");
		itweenParams.Add("onupdate", "OnItweenUpdate");
		itweenParams.Add("onupdatetarget", gameObject);
		itweenParams.Add("oncompletetarget", gameObject);
		iTween.MoveTo(m_FallingMeteor.gameObject, itweenParams);

        if(m_CanPlaySFX)
		{
			AudioManager.Instance.PlayLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP" + m_Id, "TRBGRH_CR_CometFliesBy_START", "TRBGRH_CR_CometFliesBy_LOOP", "TRBGRH_CR_CometFliesBy_END", SFX_VOLUME);
		}
	}

    protected void OnItweenUpdate()
	{
		if (m_FallingMeteor.activeSelf)
		{
			if (!m_MeteorSmoke.isPlaying)
			{
				m_MeteorSmoke.Play();
			}
			
			// Each tween step puts the smoke on the meteor with a fixed z offset of -16.
			m_MeteorSmoke.transform.position = m_FallingMeteor.transform.position + new Vector3(0.0f, 0.0f, -16.0f);

		}
	}

	protected virtual void OnMeteorFallen()
	{
		if (MiniGameCameraHandler.Instance != null && m_DoCameraShake)
		{
			MiniGameCameraHandler.Instance.ShakeCamera(CAMERA_SHAKE_DURATION);
		}

		m_MeteorSmoke.Stop();
		m_FallingMeteor.SetActive(false);

        if(m_CanPlaySFX)
        {
            AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP" + m_Id);
            AudioManager.Instance.PlaySFX("TRBGRH_CR_CometExplodes", false, 0f, SFX_VOLUME);
        }
	}
  #endregion
}
