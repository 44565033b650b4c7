/*
 * Extends the arm animation by moving the chase-search light's start anchor to one of three
 * configured local offsets, chosen from the animation ratio.
 */
using UnityEngine;

public class SearchArmController : ArmController
{
	#region Properties

	[SerializeField]
	protected ChaseSearchContext m_ChaseSearchContext;

	[SerializeField]
	protected Vector3 m_Position1OffSet;

	[SerializeField]
	protected Vector3 m_Position2OffSet;

	[SerializeField]
	protected Vector3 m_Position3OffSet;
	#endregion

	#region Methods

	public override void UpdateAnimation(float ratio)
	{
		base.UpdateAnimation(ratio);

		// Bands include their upper bound: 0.4 uses offset 1, 0.6 uses offset 2, and anything
		// above 0.8 uses offset 3.
		if(ratio <= 0.4f)
		{
			m_ChaseSearchContext.StartLightAnchor.transform.localPosition = m_Position1OffSet;
		}
		else if(ratio <= 0.8f)
		{
			m_ChaseSearchContext.StartLightAnchor.transform.localPosition = m_Position2OffSet;
		}
		else
		{
			m_ChaseSearchContext.StartLightAnchor.transform.localPosition = m_Position3OffSet;
		}
	}

	#endregion
}
