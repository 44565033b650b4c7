/*
 * A node of the power grid. It knows its adjacent circuits, holds the lightning effects it owns
 * toward neighbouring connectors, and carries a powered flag. Powering up or shutting down
 * notifies observers and, when a switch sprite is assigned, swaps it to the matching on or off
 * symbol.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircuitConnector : SubjectObserver {
	/// <summary>
	/// Symbol names passed to SwitchSprite; middle connections use the centre variants.
	/// </summary>
	protected const string POWER_ON_SWITCH_SYMBOL = "GreenOn";
	protected const string POWER_OFF_SWITCH_SYMBOL = "RedOn";
	protected const string POWER_ON_SWITCH_CENTER_SYMBOL = "GreenLightOnCenter";
	protected const string POWER_OFF_SWITCH_CENTER_SYMBOL = "RedLightOnCenter";

	[SerializeField]
	private bool m_IsMiddleConnection;

	protected bool m_IsPowerUp;

	[SerializeField]
	protected LandanoSprite m_ConnectedSwitch;

	[SerializeField]
	private List<Circuit> m_Circuits = new List<Circuit>();
	/// <summary>
	/// Keyed by the connector at the other end of a segment. Probe stores each lightning under only
	/// one of the two connectors, so lookups must check both sides.
	/// </summary>
	protected Dictionary<CircuitConnector, Lightning> m_Lightning = new Dictionary<CircuitConnector, Lightning>();

	//------------------------------------------------------------------------/
	// Properties                                                             /
	//------------------------------------------------------------------------/

	public bool IsPoweredUp {
		get { return m_IsPowerUp; }
	}

	public List<Circuit> Circuits {
		get { return m_Circuits; }
	}

	public Dictionary<CircuitConnector, Lightning> Lightning {
		get { return m_Lightning; }
	}

	//------------------------------------------------------------------------/
	// Public Methods                                                         /
	//------------------------------------------------------------------------/

	public virtual void PowerUp() {
		m_IsPowerUp = true;
		// Observers are notified with a null argument before the switch sprite changes.
		NotifyObservers(null);
		if(m_ConnectedSwitch != null) {
			SetPowerOn(true);
		}
	}

	public virtual void ShutDown() {
		m_IsPowerUp = false;
		NotifyObservers(null);
		if(m_ConnectedSwitch != null) {
			SetPowerOn(false);
		}
	}

	/// <summary>
	/// Example: with on true and m_IsMiddleConnection true, this picks
	/// POWER_ON_SWITCH_CENTER_SYMBOL. The null check is repeated so a direct call with no switch
	/// does nothing.
	/// </summary>
	protected virtual void SetPowerOn(bool on) {
		if(m_ConnectedSwitch != null) {
			string symbol = string.Empty;
			if(on) {
				symbol = m_IsMiddleConnection ? POWER_ON_SWITCH_CENTER_SYMBOL : POWER_ON_SWITCH_SYMBOL;
			} else {
				symbol = m_IsMiddleConnection ? POWER_OFF_SWITCH_CENTER_SYMBOL : POWER_OFF_SWITCH_SYMBOL;
			}
			m_ConnectedSwitch.SwitchSprite(symbol);
		}
	}
}
