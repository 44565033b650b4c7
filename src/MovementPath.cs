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
	/// Passing null gives the first anchor, which must exist.
	/// </summary>
	public virtual Transform GetNextPointAnchor(Transform previousPointAnchor = null)
	{
		if(previousPointAnchor == null)
		{
			return m_PointAnchors[0];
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
