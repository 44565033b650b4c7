/*
 * Drives the car's audio through the AudioManager: the engine and bullet time each run as a
 * looping sound under a fixed id, started with start, loop and end cues and stopped by that id,
 * while lane changes and accidents are one-shots. Pausing records which loops were playing and
 * stops them, and resuming restarts only those. Destroying the component stops both loops if an
 * AudioManager still exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the car's sounds: the engine and bullet time loops (start, loop and end cues), lane
/// changes and accidents.
/// </summary>
public class CarSFXHandler : MonoBehaviour
{
    /// <summary>
    /// Each loop is started, checked and stopped only through its id.
    /// </summary>
    private const string ENGINE_LOOP_ID = "CarEngineLoop";
    private const string BULLET_TIME_LOOP_ID = "CarBulletTimeLoop";

    [SerializeField] protected string m_EngineStartSFX = SFXConstants.TRBGRH_CR_Engine_START;
    [SerializeField] protected string m_EngineLoopSFX = SFXConstants.TRBGRH_CR_Engine_LOOP;
    [SerializeField] protected string m_EngineEndSFX = SFXConstants.TRBGRH_CR_Engine_END;
    [SerializeField] protected string m_BulletTimeStartSFX = SFXConstants.TRBGRH_CR_BulletTime_START;
    [SerializeField] protected string m_BulletTimeLoopSFX = SFXConstants.TRBGRH_CR_BulletTime_LOOP;
    [SerializeField] protected string m_BulletTimeEndSFX = SFXConstants.TRBGRH_CR_BulletTime_END;
    [SerializeField] protected string m_AccidentSFX = SFXConstants.TRBGRH_CR_Damage;
    /// <summary>
    /// One entry is picked at random for each lane change.
    /// </summary>
    [SerializeField] protected string[] m_ChangeLaneSFXs = { SFXConstants.TRBGRH_CR_LaneChange_1, SFXConstants.TRBGRH_CR_LaneChange_2, SFXConstants.TRBGRH_CR_LaneChange_3 };

    private List<string> m_PausedLoops = new List<string>();

    protected virtual void OnDestroy()
    {
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX(ENGINE_LOOP_ID, false);
            AudioManager.Instance.StopLoopingSFX(BULLET_TIME_LOOP_ID, false);
        }
    }

    public void PlayEngineIntroAndLoop()
    {
        AudioManager.Instance.PlayLoopingSFX(ENGINE_LOOP_ID, m_EngineStartSFX, m_EngineLoopSFX, m_EngineEndSFX);
    }

    public void PlayEngineOutro()
    {
        AudioManager.Instance.StopLoopingSFX(ENGINE_LOOP_ID);
    }

    public void PlayBulletTimeIntroAndLoop()
    {
        AudioManager.Instance.PlayLoopingSFX(BULLET_TIME_LOOP_ID, m_BulletTimeStartSFX, m_BulletTimeLoopSFX, m_BulletTimeEndSFX);
    }

    public void PlayBulletTimeOutro()
    {
        AudioManager.Instance.StopLoopingSFX(BULLET_TIME_LOOP_ID);
    }

    public void PlayChangeLaneSFX()
    {
        AudioManager.Instance.PlayRandomSFX(m_ChangeLaneSFXs);
    }

    public void PlayAccidentSFX()
    {
        AudioManager.Instance.PlaySFX(m_AccidentSFX);
    }

    /// <summary>
    /// Stops the loops that are on; ResumeAllCarLoops starts them again on their loop cue.
    /// </summary>
    public void PauseAllCarLoops()
    {
        // Cleared first, so a pause with nothing playing leaves nothing to resume.
        m_PausedLoops.Clear();
        PauseLoop(ENGINE_LOOP_ID);
        PauseLoop(BULLET_TIME_LOOP_ID);
    }

    public void ResumeAllCarLoops()
    {
        foreach (string id in m_PausedLoops)
        {
            // A null start cue resumes straight on the loop. Any id other than the engine's gets
            // the bullet time cues.
            AudioManager.Instance.PlayLoopingSFX(id, null, id == ENGINE_LOOP_ID ? m_EngineLoopSFX : m_BulletTimeLoopSFX, id == ENGINE_LOOP_ID ? m_EngineEndSFX : m_BulletTimeEndSFX);
        }

        m_PausedLoops.Clear();
    }

    private void PauseLoop(string id)
    {
        // Only loops found playing are recorded, so resuming never starts a loop that was off.
        if (AudioManager.Instance.IsLoopingSFXPlaying(id))
        {
            m_PausedLoops.Add(id);
            AudioManager.Instance.StopLoopingSFX(id, false);
        }
    }
}
