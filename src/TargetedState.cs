/*
 * Reveals a human gradually. Each OnTargeted call raises the shared TargetRatio, and each
 * OnUnTargeted call lowers it. Reaching exactly 1 finishes toward m_FoundNextState, and reaching
 * exactly 0 finishes toward m_HiddenNextState. Each call passes the new ratio to
 * UpdateRevealAnimation, a hook that is empty here.
 */
using UnityEngine;

public class TargetedState : HumanState
{
	protected const string ON_FOUND_LAYER = "SonarUnderground";
	/// <summary>
	/// Rates per second of deltaTime; at deltaTime 0.02 a call adds 0.03 when targeted or removes
	/// 0.02 when not.
	/// </summary>
	protected const float TARGET_SPEED = 1.5f;
	protected const float NOT_TARGET_SPEED = 1.0f;

	public delegate void OnHumanTargeted();
	public OnHumanTargeted m_OnHumanTargeted;
	public delegate void OnHumanUntargeted();
	public OnHumanUntargeted m_OnHumanUntargeted;

	[TypeSafeEnumAttribute(typeof(eHumanStateId))]
	public string m_FoundNextState;
	[TypeSafeEnumAttribute(typeof(eHumanStateId))]
	public string m_HiddenNextState;

	public override void OnTargeted()
	{
		base.OnTargeted();

		if (m_OnHumanTargeted != null)
		{
			// The targeted callback fires before the ratio changes, while the untargeted one below
			// fires after it.
			m_OnHumanTargeted();
		}

		m_Human.TargetRatio += TARGET_SPEED * Time.deltaTime;
		UpdateRevealAnimation(m_Human.TargetRatio);

		// Exact equality, so the state finishes only when TargetRatio lands exactly on 1.
		if (m_Human.TargetRatio == 1.0f)
		{
			OnFound();
		}
	}

	public override void OnUnTargeted()
	{
		base.OnUnTargeted();

		m_Human.TargetRatio -= NOT_TARGET_SPEED * Time.deltaTime;
		UpdateRevealAnimation(m_Human.TargetRatio);

		if (m_Human.TargetRatio == 0.0f)
		{
			OnHidden();
		}

		if (m_OnHumanUntargeted != null)
		{
			m_OnHumanUntargeted();
		}
	}

	protected virtual void OnFound()
	{
		m_Human.AnimationController.IsActive = true;
		m_Human.gameObject.layer = LayerMask.NameToLayer(ON_FOUND_LAYER);
		// The true argument includes inactive children, and the result also contains the root
		// itself.
		var children = m_Human.gameObject.GetComponentsInChildren<Transform>(true);
		foreach (var child in children)
		{
			// Moves every object in the human's hierarchy onto the found layer.
			child.gameObject.layer = LayerMask.NameToLayer(ON_FOUND_LAYER);
		}
		m_NextStateID = m_FoundNextState;
		m_IsDone = true;
	}

	protected virtual void OnHidden()
	{
		m_NextStateID = m_HiddenNextState;
		m_IsDone = true;
	}

	protected virtual void UpdateRevealAnimation(float ratio)
	{
	}
}
