/*
 * Models an edge between two connectors. It can be passed only when every child connection is
 * repaired, and given one end it returns the other. Pathfinding walks these edges at a fixed cost
 * of one each.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Circuit : MonoBehaviour {
	[SerializeField]
	private CircuitConnector m_FirstConnector;

	[SerializeField]
	private CircuitConnector m_SecondConnector;

	protected List<CircuitConnection> m_Connections = new List<CircuitConnection>();

	public bool IsAccessible {
		get {
			foreach (CircuitConnection connection in m_Connections) {
				if (!connection.IsRepaired) {
					return false;
				}
			}
			// With no child connections the loop never runs, so an empty circuit counts as
			// accessible.
			return true;
		}
	}

	public int Cost {
		get { return 1; }
	}

	protected virtual void Awake() {
		// Collected once at Awake, so connections added as children later are not considered by
		// IsAccessible.
		m_Connections = GetComponentsInChildren<CircuitConnection>().ToList<CircuitConnection>();
	}

	/// <summary>
	/// Maps one serialized end to the opposite end. Any other connector is logged as an error and
	/// yields null.
	/// </summary>
	public virtual CircuitConnector GetNextConnector(CircuitConnector connector) {
		if (connector == m_FirstConnector) {
			return m_SecondConnector;
		}
		else if (connector == m_SecondConnector) {
			return m_FirstConnector;
		}

		Debug.LogError("Tried to find connection to an unkwnown connector : connector name " + connector.name);
		return null;
	}
}
