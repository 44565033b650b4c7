/*
 * Poses an Animator clip from the object's world x position instead of letting it play over time.
 * Each frame inside the scroll window, the x is mapped to a normalized time and the clip is held
 * at that frame; Init plays the clip from its start.
 */
using UnityEngine;

public class AnimatedBackground : MonoBehaviour
{
	protected const string ANIMATION_NAME = "Anim";
	protected const float ANIMATION_HALF_SIZE = 700;
	protected const float START_ANIMATION_POSITION_X = 1900;
	protected const float END_ANIMATION_POSITION_X = -1900;

	[SerializeField]
	protected Animator m_Animator;
	protected AnimationDataController.PlayerAnimationData m_BuildingAnim;

	public float AnimationDistance
	{
		get { return Mathf.Abs(-3800f); }
	}
	
	// Update
	protected virtual void Update()
	{
		if (transform.position.x <= START_ANIMATION_POSITION_X)
		{
			if (transform.position.x >= END_ANIMATION_POSITION_X)
			{
				// x = 1900 gives 1 - (3800 / 3800) = 0, x = 0 gives 0.5, and x = -1900 gives 1, so
				// the clip advances as the object moves left.
				float normalizedTime = 1.0f - Mathf.Clamp01((transform.position.x + START_ANIMATION_POSITION_X) / AnimationDistance);

				m_Animator.Play(ANIMATION_NAME, -1, normalizedTime);

				// This band corresponds to x between about 380 and -380, where the local z is set
				// to 0.01.
				if (normalizedTime > 0.4f && normalizedTime < 0.6f)
				{
					Vector3 newPos = transform.localPosition;
					newPos.z = 0.01f;

					transform.localPosition = newPos;
				}
			}
		}
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void Init()
	{
		m_Animator.Play(ANIMATION_NAME);
	}
}
