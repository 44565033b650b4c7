/*
 * Scales a fire particle system's start size, start lifetime and emission rate, and a smoke
 * system's start size, by a ratio from 0 to 1. Awake records each system's authored constant
 * values as baselines. Update compares the requested ratio with the one last applied and, on a
 * change, rewrites the modules as baseline times ratio. Pause and Resume act on both systems and
 * their children.
 */
using DG.Tweening;
using UnityEngine;

public class DynamicFire : MonoBehaviour
{
  #region Properties
	[SerializeField]
	protected ParticleSystem m_FireSystem;

	[SerializeField]
	protected ParticleSystem m_SmokeSystem;

	[Range(0f, 1f)]
	[SerializeField]
	protected float m_Ratio = 0.1f;

	protected float m_FireInitialLifeTime;
	protected float m_FireInitialSize;
	protected float m_FireInitialRate;
	protected ParticleSystem.EmissionModule m_FireEmission;
	protected float m_SmokeInitialSize;

    protected float m_CurrentRatio;

	/// <summary>
	/// The getter returns the ratio last applied, while the setter only sets the requested one, so
	/// a new value reads back after the next Update.
	/// </summary>
	public float Ratio { get { return m_CurrentRatio; } set { m_Ratio = value; } }

    #endregion

    #region Methods

    public void Awake()
    {
		if(m_SmokeSystem != null)
		{
			m_SmokeInitialSize = m_SmokeSystem.main.startSize.constant;
		}
        if(m_FireSystem != null)
        {
			m_FireInitialSize = m_FireSystem.main.startSize.constant;
			m_FireInitialRate = m_FireSystem.emission.rateOverTime.constant;
			m_FireInitialLifeTime = m_FireSystem.main.startLifetime.constant;
			m_FireEmission = m_FireSystem.emission;
		}

		// Starting equal means Update changes nothing until Ratio is set to a different value.
		m_CurrentRatio = m_Ratio;
    }

	public void Update()
	{
		// Work happens only on frames where the ratio changed; for example, a baseline start size
		// of 2 with ratio 0.5 gives 1.
		if(m_CurrentRatio != m_Ratio)
		{
			m_CurrentRatio = m_Ratio;

			if(m_FireSystem != null)
			{
				var main = m_FireSystem.main;
				main.startSize = m_FireInitialSize * m_CurrentRatio;

				//Rate is available with or without Main Mdule
			    main.startLifetime = m_FireInitialLifeTime * m_CurrentRatio;
			    m_FireEmission.rateOverTime = m_FireInitialRate * m_CurrentRatio;	

				m_FireSystem.Play();
			}

			if(m_SmokeSystem != null)
			{
				var main = m_SmokeSystem.main;
				main.startSize = m_SmokeInitialSize * m_CurrentRatio;		
			}
		}
	} 

	public void Pause()
	{
        if(m_FireSystem != null)
		{
			m_FireSystem.Pause(true);
		}

		if(m_SmokeSystem != null)
		{
			m_SmokeSystem.Pause(true);
		}
	}

	public void Resume()
	{
		if(m_FireSystem != null)
		{
			m_FireSystem.Play(true);
		}

		if(m_SmokeSystem != null)
		{
			m_SmokeSystem.Play(true);
		}
	}
	#endregion
}
