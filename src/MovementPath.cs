using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Container of movement paths for VFX Human for search MiniGame
/// </summary>
public class MovementPath : MonoBehaviour
{
	#region Variables

	[SerializeField]
	protected List<Transform> m_PointAnchors = new List<Transform>();	

	#endregion Variables

	#region Methods

	/// <summary>
	/// Passing null gives the first anchor, or null when the path has none.
	/// </summary>
	public virtual Transform GetNextPointAnchor(Transform previousPointAnchor = null)
	{
		if(previousPointAnchor == null)
		{
			return m_PointAnchors.Count > 0 ? m_PointAnchors[0] : null;
		}

		for(int index = 0; index < m_PointAnchors.Count; index++)
		{
			if(m_PointAnchors[index] == previousPointAnchor)
			{
				if(index + 1 < m_PointAnchors.Count)
				{
					return m_PointAnchors[index + 1];
				}
				else
				{
					return null;
				}
			}
		}

		// An anchor not in the list also ends the path, as if it were the last.
		return null;
	}

	#endregion Methods
}
