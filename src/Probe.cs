/*
 * Animates a probe along a path one connector at a time. At each stop it powers up the connector
 * and creates a lightning effect toward the next connector if neither end already has one. It then
 * retargets the lightning between the previous and current stops. Movement uses iTween, whose
 * completion callback waits one frame and repeats the step; at the last connector the child
 * particle systems stop. Path must be assigned before StartMoving.
 */
using System.Collections;
using UnityEngine;

public class Probe : MonoBehaviour {
	/// <summary>
	/// Speeds passed to iTween for each segment.
	/// </summary>
	private const float REGULAR_SPEED = 800f;
	private const float FAST_SPEED = 2000f;

	private PowerGridPath m_Path;
	private int m_PathIndex;
	private float m_Speed;
	private UndergroundGenerator m_Generator;

	public PowerGridPath Path {
		get { return m_Path; }
		set { m_Path = value; }
	}

	public UndergroundGenerator Generator {
		get { return m_Generator; }
		set { m_Generator = value; }
	}

	public bool HasReachedGenerator {
		get {
			// True when no path is set or the index has passed the last entry, meaning every
			// connector has been processed.
			return m_Path == null || !(m_PathIndex < m_Path.Connections.Count);
		}
	}

	//------------------------------------------------------------------------/
	// Public Methods                                                         /
	//------------------------------------------------------------------------/

	public void MoveOnPath(PowerGridPath path) {
		m_PathIndex = 0;
		m_Path = path;
		// Snaps to the first connector at z = 1. It needs at least one connector, otherwise the
		// indexing throws.
		transform.position = new Vector3(m_Path.Connections[m_PathIndex].transform.position.x, m_Path.Connections[m_PathIndex].transform.position.y, 1);
		MoveToNextConnection();
	}

	/// <summary>
	/// Does nothing while Path is unset; fast selects 2000 instead of 800 as the iTween speed.
	/// </summary>
	public void StartMoving(bool fast = false) {
		if(m_Path != null) {
			m_Speed = fast ? FAST_SPEED : REGULAR_SPEED;
			MoveOnPath(m_Path);
			ParticleSystem[] emitter = gameObject.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem particleEmitter in emitter)
			{
				particleEmitter.Play();
			}
		}
	}

	//------------------------------------------------------------------------/
	// Private Methods                                                        /
	//------------------------------------------------------------------------/

	private void MoveToNextConnection() {
		// Each connector is powered when the probe arrives, so observers learn of power in path
		// order.
		m_Path.Connections[m_PathIndex].PowerUp();

		// Verify if Lightning exists between of these connector
		if(m_PathIndex < m_Path.Connections.Count - 1) {
			// Runs only when a next connector exists, because the last stop has no outgoing
			// segment.
			CircuitConnector firstConnector = m_Path.Connections[m_PathIndex];
			CircuitConnector secondConnector = m_Path.Connections[m_PathIndex + 1];

			bool haveLightning = firstConnector.Lightning.ContainsKey(secondConnector);
			haveLightning |= secondConnector.Lightning.ContainsKey(firstConnector);
			if(!haveLightning) {
				Lightning lightningInstance = Instantiate(Resources.Load<Lightning>("Prefabs/common/Lightning"));
				lightningInstance.transform.parent = firstConnector.transform;
				lightningInstance.transform.position = new Vector3(firstConnector.transform.position.x, firstConnector.transform.position.y, lightningInstance.transform.position.z);
				// The new lightning starts from the probe object and is stored under the first
				// connector, keyed by the second.
				lightningInstance.StartLightning(base.gameObject);
				firstConnector.Lightning[secondConnector] = lightningInstance;
			}
		}

		// Retargets the lightning linking the previous and current connectors to end at the other
		// endpoint. The pair may be stored under either connector, so the reverse key is used when
		// the forward key is absent.
		if(m_PathIndex > 0) {
			CircuitConnector previousConnector = m_Path.Connections[m_PathIndex - 1];
			CircuitConnector currentConnector = m_Path.Connections[m_PathIndex];
			if(previousConnector.Lightning.ContainsKey(currentConnector)) {
				previousConnector.Lightning[currentConnector].SetLightning(currentConnector.gameObject);
			} else {
				currentConnector.Lightning[previousConnector].SetLightning(previousConnector.gameObject);
			}
		}

		// The index advances after processing, so HasReachedGenerator turns true right after the
		// last connector is powered.
		++m_PathIndex;
		if(m_PathIndex < m_Path.Connections.Count) {
			Hashtable optionsMove = new Hashtable();
			optionsMove.Add("speed", m_Speed);
			optionsMove.Add("position", new Vector3(m_Path.Connections[m_PathIndex].transform.position.x, m_Path.Connections[m_PathIndex].transform.position.y, 1));
			optionsMove.Add("easetype", iTween.EaseType.linear);
			// When the move ends, iTween invokes WaitForNext by name on this object.
			optionsMove.Add("oncomplete", "WaitForNext");
			optionsMove.Add("oncompletetarget", gameObject);

			iTween.MoveTo(gameObject, optionsMove);
		} else {
			ParticleSystem[] emitter = gameObject.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem particleEmitter in emitter)
			{
				particleEmitter.Stop();
			}
		}
	}

	private void WaitForNext() {
		StartCoroutine(WaitForNextCoroutine());
	}

	private System.Collections.IEnumerator WaitForNextCoroutine() {
		// Yields one frame before the next step, so each step runs from a coroutine rather than
		// inside the tween callback.
		yield return null;

		MoveToNextConnection();
	}
}
