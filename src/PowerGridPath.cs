/*
 * Holds an ordered list of connectors that describes a route. FindPath fills it from goal back to
 * start and then reverses it, so index 0 is the start.
 */
using System.Collections.Generic;

public class PowerGridPath {
	protected List<CircuitConnector> m_ConnectionList = new List<CircuitConnector>();

	//------------------------------------------------------------------------/
	// Properties                                                             /
	//------------------------------------------------------------------------/

	public int ConnectionCount {
		// Returns 0 when the list is null.
		get { return m_ConnectionList == null ? 0 : m_ConnectionList.Count; }
	}

	/// <summary>
	/// Exposes the live list, so changes made by callers alter the path.
	/// </summary>
	public List<CircuitConnector> Connections {
		get { return m_ConnectionList; }
	}

	//------------------------------------------------------------------------/
	// Public Methods                                                         /
	//------------------------------------------------------------------------/

	public void AddConnector(CircuitConnector circuitNode) {
		// Appends to the end, so the order of calls sets the order of the route before any
		// reversal.
		m_ConnectionList.Add(circuitNode);
	}

	public void ReversePath() {
		m_ConnectionList.Reverse();
	}
}
