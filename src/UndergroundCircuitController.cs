/*
 * Runs the underground grid. At Awake it picks one broken-connection configuration at random. At
 * Start it marks those connections broken, marks all other child connections repaired, and powers
 * the generator connectors already reachable from the starting connector. Reachability comes from
 * a best-first search over connectors: a circuit can be traversed only if all its connections are
 * repaired, and each circuit costs one. GetNextProbe finds the first reachable generator connector
 * and spawns a probe that carries the path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UndergroundCircuitController : MonoBehaviour {
	protected const string PROBE_INSTANCE_PATH = "Prefabs/SonarMiniGame/Probe";

	/// <summary>
	/// Set in the inspector: an ID and the connections that start broken.
	/// </summary>
	[System.Serializable]
	public class CircuitConfiguration {
		public string ID;
		public List<CircuitConnection> BrokenConnections;
	}

	/// <summary>
	/// Chosen in Awake. The int overload of Range excludes the upper bound, so with 3
	/// configurations the index is 0, 1 or 2. An empty list gives 0, and later indexing throws.
	/// </summary>
	protected int m_CircuitConfigurationIndex;
	protected bool m_IsInitialized = false;

	[SerializeField]
	protected CircuitConnector m_StartingConnector;
	protected Probe m_Probe;

	protected List<Circuit> m_Curcuits = new List<Circuit>();

	[SerializeField]
	protected List<CircuitConfiguration> m_Configurations = new List<CircuitConfiguration>();

	[SerializeField]
	protected List<UndergroundGenerator> m_CircuitOutputs = new List<UndergroundGenerator>();

	/// <summary>
	/// Search state shared by FindPath calls and cleared at the start of each one.
	/// </summary>
	protected List<ConnectorRecord> m_OpenedNodeList = new List<ConnectorRecord>();
	protected List<ConnectorRecord> m_ClosedNodeList = new List<ConnectorRecord>();

	public List<CircuitConnection> BrokenCircuits {
		get {
			if(m_IsInitialized) {
				return m_Configurations[m_CircuitConfigurationIndex].BrokenConnections;
			}

			Debug.LogError("Trying to access broken objects before initialization");
			return null;
		}
	}

	public List<UndergroundGenerator> Generators {
		get { return m_CircuitOutputs; }
	}

	/// <summary>
	/// Counts the unrepaired entries of the chosen configuration. Unlike BrokenCircuits, it does
	/// not check initialization.
	/// </summary>
	public int NumberOfBrokenCircuits {
		get {
			int ret = 0;
			foreach (CircuitConnection brokenCircuit in m_Configurations [m_CircuitConfigurationIndex].BrokenConnections) {
				if(!brokenCircuit.IsRepaired) {
					ret++;
				}
			}
			return ret;
		}
	}
	public Vector3 StartPosition {
		get { return m_StartingConnector.transform.position; }
	}

	protected virtual void Awake() {
		m_Curcuits = GetComponentsInChildren<Circuit>().ToList<Circuit>();
		m_CircuitConfigurationIndex = UnityEngine.Random.Range(0, m_Configurations.Count);
	}
	
	protected virtual void Start() {
		this.Initiliaze();
	}

	/// <summary>
	/// Parents the probe to this controller. The probe does not move until StartMoving is called.
	/// </summary>
	private Probe CreateProbe(PowerGridPath path) {
		Probe probe = Instantiate(Resources.Load<Probe>(PROBE_INSTANCE_PATH));
		probe.transform.parent = this.transform;
		probe.Path = path;

		return probe;
	}

	public virtual Vector3 GetFTUXCircuitPosition() {
		// Throws once every broken connection is repaired, because GetNextBrokenCircuit then
		// returns null.
		return this.GetNextBrokenCircuit().transform.position;
	}

	/// <summary>
	/// Returns a probe for the first connector with a path, searching generators in order and then
	/// their connectors in order. Returns null when none is reachable. Each successful call
	/// instantiates a new probe.
	/// </summary>
	public Probe GetNextProbe() {
		foreach (UndergroundGenerator generator in m_CircuitOutputs) {
			foreach (CircuitConnector connector in generator.UnPoweredConnectors) {
				PowerGridPath path = this.FindPath(m_StartingConnector, connector);
				if (path != null) {
					Probe probe = this.CreateProbe(path);
					probe.Generator = generator;
					return probe;
				}
			}
		}

		return null;
	}

	public CircuitConnection GetNextBrokenCircuit() {
		foreach (CircuitConnection brokenCircuit in m_Configurations [m_CircuitConfigurationIndex].BrokenConnections) {
			if(!brokenCircuit.IsRepaired) {
				return brokenCircuit;
			}
		}

		return null;
	}

	public virtual void CanElectricityReachOutput(CircuitConnector output) {

	}

	/// <summary>
	/// Returns null when start equals goal or no path exists; otherwise returns the connectors from
	/// start to goal inclusive.
	/// </summary>
	public PowerGridPath FindPath(CircuitConnector startNode, CircuitConnector goalNode) {
		// In case there is no where to path
		if(startNode == goalNode) {
			return null;
		}

		m_OpenedNodeList.Clear();
		m_ClosedNodeList.Clear();

		ConnectorRecord startRecord = new ConnectorRecord();
		startRecord.m_CurrentConnector = startNode;
		startRecord.m_CostSoFar = 0;
		startRecord.m_PreviousRecord = null;
		startRecord.m_Heuristic = this.FindEstimatedCost(startNode, goalNode);
		startRecord.m_EstimatedTotalCost = (startRecord.m_CostSoFar + startRecord.m_Heuristic);

		this.m_OpenedNodeList.Add(startRecord);

		ConnectorRecord currentRecord = null;
		// The loop ends either on the goal through the break or when the opened list runs empty
		// after every reachable connector has been expanded.
		while(this.m_OpenedNodeList.Count > 0) {
			// The opened list is ordered by heuristic alone, so the record taken is the one
			// nearest the goal in straight-line distance, not the one with the lowest estimated
			// total.
			currentRecord = this.FindLessCostRecord();

			// Removes the same record FindLessCostRecord returned, which is at index 0.
			this.m_OpenedNodeList.RemoveAt(0);

			if(currentRecord.m_CurrentConnector == goalNode) {
				break;
			}

			List<Circuit> connectedCircuits = currentRecord.m_CurrentConnector.Circuits;
			foreach (Circuit circuit in connectedCircuits) {
				// Circuits with any unrepaired connection are skipped, so broken connections block
				// paths.
				if(!circuit.IsAccessible) {
					continue;
				}

				CircuitConnector nextConnector = circuit.GetNextConnector(currentRecord.m_CurrentConnector);
				// Every circuit costs 1, so the cost so far equals the number of edges.
				float cost = (currentRecord.m_CostSoFar + circuit.Cost);

				ConnectorRecord closedRecord = this.ClosedListContains(nextConnector);
				ConnectorRecord opendRecord = this.OpenedListContains(nextConnector);

				ConnectorRecord targetRecord = null;
				// A cheaper route reopens a closed connector. Only the cost fields change; the
				// parent link stays as first set.
				if(closedRecord != null) {
					targetRecord = closedRecord;
					if(targetRecord.m_CostSoFar <= cost) {
						continue;
					}

					this.RemoveFromClosedList(targetRecord.m_CurrentConnector);
					targetRecord.m_CostSoFar = cost;
					targetRecord.m_EstimatedTotalCost = targetRecord.m_CostSoFar + targetRecord.m_Heuristic;
					this.AddToOpenedList(targetRecord);
				}
				else if(opendRecord != null) {
					targetRecord = opendRecord;
					if(targetRecord.m_CostSoFar <= cost) {
						continue;
					}

					targetRecord.m_CostSoFar = cost;
					targetRecord.m_EstimatedTotalCost = targetRecord.m_CostSoFar + targetRecord.m_Heuristic;
				}
				else {
					targetRecord = new ConnectorRecord();
					targetRecord.m_CurrentConnector = nextConnector;
					targetRecord.m_CostSoFar = cost;
					targetRecord.m_PreviousRecord = currentRecord;
					targetRecord.m_Heuristic = FindEstimatedCost(targetRecord.m_CurrentConnector, goalNode);
					targetRecord.m_EstimatedTotalCost = targetRecord.m_CostSoFar + targetRecord.m_Heuristic;

					this.AddToOpenedList(targetRecord);
				}
			}
			this.m_ClosedNodeList.Add(currentRecord);
		}

		// If we didn't find the goal, no solution
		if (currentRecord == null || currentRecord.m_CurrentConnector != goalNode) {
			return null;
		}

		// Create the solution
		PowerGridPath solutionPath = new PowerGridPath();
		// Follows parent links from goal back to start, adds the start, then reverses. Example:
		// start A and goal C via B gives C, B, then C, B, A, reversed to A, B, C.
		while(currentRecord.m_CurrentConnector != startNode) {
			solutionPath.AddConnector(currentRecord.m_CurrentConnector);
			currentRecord = currentRecord.m_PreviousRecord;
		}

		solutionPath.AddConnector(startNode);

		solutionPath.ReversePath();

		return solutionPath;
	}

	public bool AreAllGeneratorActivated() {
		foreach (UndergroundGenerator generator in m_CircuitOutputs) {
			if (!generator.IsPoweredUp) {
				return false;
			}
		}

		return true;
	}

	public virtual void ShowHint() {
		foreach (UndergroundGenerator generator in m_CircuitOutputs) {
			if(!generator.IsPoweredUp)
				generator.ShowHint();
		}
	}

	public virtual void HideHint() {
		foreach (UndergroundGenerator generator in m_CircuitOutputs) {
			if(!generator.IsPoweredUp)
				generator.HideHint();	
		}
	}

	/// <summary>
	/// Start calls this, and BrokenCircuits only works after it runs. Connections outside the
	/// chosen configuration are explicitly set as repaired.
	/// </summary>
	protected virtual void Initiliaze() {
		m_IsInitialized = true;

		// Find all circuits connections
		List<CircuitConnection> allCircuitConnections = GetComponentsInChildren<CircuitConnection>().ToList<CircuitConnection>();

		CircuitConfiguration configuration = m_Configurations[m_CircuitConfigurationIndex];
		foreach (CircuitConnection connection in allCircuitConnections) {
			if(configuration.BrokenConnections.Contains(connection)) {
				connection.SetAsBroken();
			} else {
				connection.SetAsRepaired();
			}
		}

		// Power up main lines
		foreach (UndergroundGenerator generator in m_CircuitOutputs) {
			foreach (CircuitConnector connector in generator.UnPoweredConnectors) {
				// Connectors reachable through repaired circuits are powered here immediately,
				// without a probe.
				PowerGridPath path = this.FindPath(m_StartingConnector, connector);
				if(path != null) {
					connector.PowerUp();
				}
			}
		}
	}

	/// <summary>
	/// Inserts before the first record with an equal or larger heuristic, keeping the list sorted
	/// ascending. Example: heuristics [2, 5] plus a new 5 gives [2, 5, 5], with the new record in
	/// the middle.
	/// </summary>
	private void AddToOpenedList(ConnectorRecord newNodeRecord) {
		if(m_OpenedNodeList.Count == 0) {
			m_OpenedNodeList.Add(newNodeRecord);
			return;
		}

		for(int i = 0; i < m_OpenedNodeList.Count; ++i) {
			if(newNodeRecord.m_Heuristic <= m_OpenedNodeList[i].m_Heuristic) {
				m_OpenedNodeList.Insert(i, newNodeRecord);
				return;
			}
		}

		m_OpenedNodeList.Add(newNodeRecord);
	}

	/// <summary>
	/// Straight-line distance in xy; z is ignored.
	/// </summary>
	protected float FindEstimatedCost(CircuitConnector currentNode, CircuitConnector finalNode) {
		return Vector2.Distance(new Vector2(currentNode.transform.position.x, currentNode.transform.position.y), new Vector2(finalNode.transform.position.x, finalNode.transform.position.y));
	}

	protected ConnectorRecord OpenedListContains(CircuitConnector searchedNode) {
		foreach (ConnectorRecord record in m_OpenedNodeList) {
			if(record.m_CurrentConnector == searchedNode) {
				return record;
			}
		}

		return null;
	}

	protected ConnectorRecord ClosedListContains(CircuitConnector searchedNode) {
		foreach (ConnectorRecord record in m_ClosedNodeList) {
			if(record.m_CurrentConnector == searchedNode) {
				return record;
			}
		}

		return null;
	}

	protected void RemoveFromClosedList(CircuitConnector searchedNode) {
		for(int i = 0; i < m_ClosedNodeList.Count; ++i) {
			if(m_ClosedNodeList[i].m_CurrentConnector == searchedNode) {
				m_ClosedNodeList.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Relies on AddToOpenedList keeping the smallest heuristic at index 0.
	/// </summary>
	protected ConnectorRecord FindLessCostRecord() {
		return m_OpenedNodeList[0];
	}

	/// <summary>
	/// One search node: the connector, the parent record used to rebuild the path, cost so far,
	/// heuristic distance to the goal, and their sum.
	/// </summary>
	public class ConnectorRecord {
		public CircuitConnector m_CurrentConnector;
		public ConnectorRecord m_PreviousRecord;
		public float m_CostSoFar;
		public float m_EstimatedTotalCost;
		public float m_Heuristic;
	}
}
