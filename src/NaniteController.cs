using System.Collections;
using UnityEngine;

public class NaniteController : MonoBehaviour
{
    /// <summary>
    /// How long should the nanites take to repair the circuits?
    /// </summary>
    protected const float REPAIRING_TIME = 2f;

    /// <summary>
    /// All nanite movement happens at this fixed z, regardless of boulder or circuit depth.
    /// </summary>
    protected const float NANITE_DEPTH = -25f;

    /// <summary>
    /// At what speed should the nanites travel?
    /// </summary>
    protected const float NANITES_MOVEMENT_SPEED = 350f;

    /// <summary>
    /// The nanite.
    /// </summary>
    [SerializeField]
    protected Nanite m_Nanite = null;

    /// <summary>
    /// The broken circuit.
    /// </summary>
    protected CircuitConnection m_BrokenCircuit = null;

    /// <summary>
    /// A timer for how long the nanites should take to repair a circuit.
    /// </summary>
    protected Timer m_RepairingTimer = new Timer(REPAIRING_TIME);

    /// <summary>
    /// Cleared for the last repair site so no keep-going line plays after the final circuit.
    /// </summary>
    bool m_PlayKeepGoingVO = false;

    /// <summary>
    /// How frequently Cody should provide some feedback.
    /// </summary>
    int m_VOFrequency = 2;
    int m_CurrentVOCount = 0;

    protected virtual void Awake()
    {
        m_RepairingTimer.IsHandlingPauseManager = true;
        m_RepairingTimer.m_OnDone = OnRepairCompleted;

        // Starting at the frequency makes the first repair eligible for a keep-going line.
        m_CurrentVOCount = m_VOFrequency;
    }

    protected virtual void Update()
    {
        m_RepairingTimer.Update();
    }

    /// <summary>
    /// Starts the nanite repair sequence.
    /// </summary>
    /// <param name="brokenCircuit">The broken circuit that needs to be repaired.</param>
    /// <param name="isLastRepairSite">Optional parameter to say if this is the last repair site as the nanites need to go back into the backpack.</param>
    public virtual void StartNaniteRepairSequence(CircuitConnection brokenCircuit, bool isLastRepairSite = false)
    {
        // The nanites always set off from the boulder's x and y.
        Vector3 boulderPosition = ((BoulderSonarController)MinigameController.Instance).Boulder.transform.position;
        m_Nanite.Activate(new Vector3(boulderPosition.x, boulderPosition.y, NANITE_DEPTH));

        MoveNanitesToBrokenCircuit(brokenCircuit);

        m_PlayKeepGoingVO = !isLastRepairSite;
    }

    /// <summary>
    /// Moves the nanites to the broken circuit.
    /// </summary>
    /// <param name="brokenCircuit">The broken circuit.</param>
    protected virtual void MoveNanitesToBrokenCircuit(CircuitConnection brokenCircuit)
    {
        m_BrokenCircuit = brokenCircuit;

        Hashtable moveNanitesHash = new Hashtable();
        moveNanitesHash.Add("position", new Vector3(brokenCircuit.transform.position.x, brokenCircuit.transform.position.y, NANITE_DEPTH));
        // iTween speed mode: travel time grows with distance instead of being fixed.
        moveNanitesHash.Add("speed", NANITES_MOVEMENT_SPEED);
        moveNanitesHash.Add("easetype", iTween.EaseType.easeInOutQuad);
        // iTween calls this by name on the target, so a rename breaks the sequence silently.
        moveNanitesHash.Add("oncomplete", "OnNanitesMovementCompleted");
        moveNanitesHash.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_Nanite.gameObject, moveNanitesHash);
    }

    /// <summary>
    /// Called when the nanites are in position in front of the broken circuit to repair.
    /// </summary>
    protected virtual void OnNanitesMovementCompleted()
    {
        m_Nanite.StartRepair();
        m_RepairingTimer.Start();

        AudioManager.Instance.PlayLoopingSFX("TRBGRH_BS_NanobotRepair_LOOP", "TRBGRH_BS_NanobotRepair_START", "TRBGRH_BS_NanobotRepair_LOOP", "TRBGRH_BS_NanobotRepair_END");
    }

    /// <summary>
    /// Called when the nanites have finished repairing the circuit.
    /// </summary>
    protected virtual void OnRepairCompleted()
    {
        // The circuit must be marked repaired before the controller is told, since the
        // controller's next searches skip repaired circuits.
        m_BrokenCircuit.SetAsRepaired();
        m_Nanite.Deactivate();

        ((BoulderSonarController)MinigameController.Instance).OnRepairFinished();

        if (m_PlayKeepGoingVO && m_CurrentVOCount % m_VOFrequency == 0)
        {
            SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarKeepGoingVOs.ToArray(), CodyController.eAnimationType.Idle, false);
        }

        // Counts even when the line is suppressed, keeping the cadence aligned to repairs.
        m_CurrentVOCount++;

        AudioManager.Instance.StopLoopingSFX("TRBGRH_BS_NanobotRepair_LOOP");
    }
}
