/*
 * VO/SFX Controller.
 */

using UnityEngine;
using System.Collections.Generic;

public class VOController : MonoBehaviour
{
    protected const float DELAY_BETWEEN_VOS = 0.5f;
    public const float DEFAULT_DO_NOT_PLAY_TIME = 3.0f * 60; // In seconds

    // Static
    private static VOController m_Instance = null;

    // Del
    public delegate void OnStartPlayVO(string voPath);
    public delegate void OnQueuedVOEnded();
    public delegate void OnQueuedVOPlayed(string VOPath);

    // Events
    public event OnStartPlayVO m_OnPlayVO; // Called when we start playing a voice over
    public OnQueuedVOEnded m_OnQueuedVOsEnded; // Called when the last queued voice over ended
    public OnQueuedVOEnded m_OnDelayedQueuedVOsEnded; // Called when the last queued delayed voice over ended

    // Members
    private bool m_IsActive;
    private bool m_IsVOPlaying;
    private sVOInfo m_VOInfoToPlay; // Voice over path to play
    private AudioClip m_AudioClip;

    protected float m_Delay = DELAY_BETWEEN_VOS;
    protected float m_CurrentDelay = DELAY_BETWEEN_VOS;

    // Queued VO info
    protected Dictionary<string, float> m_CurrentDoNotPlays = new Dictionary<string, float>(); // <path, timeLeft>
    /// <summary>
    /// Keyed by the whole struct, so an equal info asked again while waiting restarts its delay and
    /// plays once.
    /// </summary>
    protected Dictionary<sVOInfo, float> m_CurrentDelayedVOs = new Dictionary<sVOInfo, float>(); // <VO info, secondsLeftToPlay>

    // private
    private List<sVOInfo> m_QueuedVOs = new List<sVOInfo>(); // VOs that are queued and need to be played
    /// <summary>
    /// Goes false when a VO starts and back to true only once Update sees audio idle and the queue
    /// empty, or on StopVO.
    /// </summary>
    private bool m_CanPlayVO = true; // false if we can't play any VO (ex currently playing any VO), true if we are free to play VO

    //--------------------------------------------------------------------
    // struct sVOInfo
    //--------------------------------------------------------------------
    public struct sVOInfo
    {
        public string m_VOPath; // The path for the voice over
        public bool m_IsQueued; // Whether the VO is queued
        public bool m_IsForced;
        public float m_DoNotPlayTime; // Time in seconds before we want that VO to play again. 0 = we want to play it 1 time
        public OnQueuedVOPlayed m_OnQueuedVOPlayed;
        public float m_DelayPlayTime; // Time in seconds before we can play that VO

        public sVOInfo(string voPath, bool isQueued, bool isForced, float doNotPlayTime = 0.0f, OnQueuedVOPlayed onQueuedVOPlayed = null, float delayPlayTime = 0.0f)
        {
            m_VOPath = voPath;
            m_IsQueued = isQueued;
            m_IsForced = isForced;
            m_DoNotPlayTime = doNotPlayTime;
            m_OnQueuedVOPlayed = onQueuedVOPlayed;
            m_DelayPlayTime = delayPlayTime;
        }

        public sVOInfo(string voPath)
        {
            m_VOPath = voPath;
            m_IsQueued = false;
            m_IsForced = true;
            m_DoNotPlayTime = 0.0f;
            m_OnQueuedVOPlayed = null;
            m_DelayPlayTime = 0.0f;
        }
    }

    //--------------------------------------------------------------------
    //
    //--------------------------------------------------------------------
    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static VOController Instance
    {
        get
        {
            // The first access builds a new GameObject; use IsInstanceNull to check without
            // creating one.
            if (m_Instance == null)
            {
                GameObject gameObj = new GameObject("VOController");
                m_Instance = gameObj.AddComponent<VOController>();
            }
            
            return m_Instance;
        }
    }

    /// <summary>
    /// Whether we can play a voice over
    /// </summary>
    public bool CanPlayVO
    {
        get { return m_CanPlayVO; }
    }

    /// <summary>
    /// Gets or sets the delay between VOs.
    /// </summary>
    public float DelayBetweenVOs
    {
        get { return m_Delay; }
        set { m_Delay = value; }
    }

    public bool IsVOPlaying
    {
        get { return m_IsVOPlaying; }
    }

    /// <summary>
    /// Gets the path of the current VO - will be empty string if not currently playing VO.
    /// </summary>
    public string CurrentVOPath
    {
        get { return m_VOInfoToPlay.m_VOPath; }
    }

    //--------------------------------------------------------------------
    //      Update For Queued VOs
    //--------------------------------------------------------------------
    protected virtual void Update()
    {
        // VO handling
        if (!m_CanPlayVO)
        {
            if (m_IsVOPlaying || m_QueuedVOs.Count > 0)
            {
                // A paused clip counts as still playing, so the queue does not advance during a
                // pause.
                if (!AudioManager.Instance.IsVOSFXPlaying() && !AudioManager.Instance.IsVOSFXPaused)
                {
                    // Unload the current audio clip
                    if (m_AudioClip != null)
                    {
                        Resources.UnloadAsset(m_AudioClip);
                    }

                    m_IsVOPlaying = false;

                    // Are there queued VO?
                    if (m_QueuedVOs.Count > 0)
                    {
                        // Time to play?
                        if (m_CurrentDelay <= 0)
                        {
                            PlayQueuedVO(m_QueuedVOs[0]);
                            // Removed after playing, so the queue is first in, first out.
                            m_QueuedVOs.RemoveAt(0);
                            m_CurrentDelay = m_Delay;
                        }

                        // Not time yet
                        else
                        {
                            // The delay counts down only after the previous clip has ended, so
                            // with m_Delay 0.5 the next queued VO starts about half a second after
                            // it.
                            m_CurrentDelay -= Time.deltaTime;
                        }
                    }

                    // No more voice overs to play/queued
                    else
                    {
                        m_CanPlayVO = true;
                        // Empties CurrentVOPath before the end callback, which may start a new VO.
                        m_VOInfoToPlay.m_VOPath = string.Empty;
                        CallOnQueuedVOEnded();
                    }
                }
            }
        }

        // Update do not play list
        string[] voPaths = new string[m_CurrentDoNotPlays.Keys.Count];
        // Keys are copied because the dictionary cannot be changed while it is being enumerated.
        m_CurrentDoNotPlays.Keys.CopyTo(voPaths, 0);
        foreach (string voPath in voPaths)
        {
            if (!string.IsNullOrEmpty(voPath) && m_CurrentDoNotPlays.ContainsKey(voPath))
            {
                m_CurrentDoNotPlays[voPath] -= Time.deltaTime;
                if (m_CurrentDoNotPlays[voPath] <= 0.0f)
                {
                    m_CurrentDoNotPlays.Remove(voPath);
                }
            }
        }

        // Update delayed play voice overs
        sVOInfo[] delayedPlayVOInfos = new sVOInfo[m_CurrentDelayedVOs.Keys.Count];
        m_CurrentDelayedVOs.Keys.CopyTo(delayedPlayVOInfos, 0);
        foreach (sVOInfo voInfo in delayedPlayVOInfos)
        {
            if (m_CurrentDelayedVOs.ContainsKey(voInfo))
            {
                m_CurrentDelayedVOs[voInfo] -= Time.deltaTime;
                // When due, the VO is re-sent with no delay so it is not rescheduled, and with no
                // do-not-play time, so a delayed VO starts no cooldown. All delayed VOs share the
                // one m_OnDelayedQueuedVOsEnded.
                if (m_CurrentDelayedVOs[voInfo] <= 0.0f)
                {
                    // Play VO
                    PlayVO(new sVOInfo(voInfo.m_VOPath, voInfo.m_IsQueued, voInfo.m_IsForced, 0.0f, voInfo.m_OnQueuedVOPlayed), m_OnDelayedQueuedVOsEnded);
                    
                    // Update list
                    m_CurrentDelayedVOs.Remove(voInfo);
                }
            }
        }
    }

    //--------------------------------------------------------------------
    //      PlayVO
    //--------------------------------------------------------------------

    /// <summary>
    /// Play vo with the given v o path, and with the options of queued or not, forced or not (forced means
    /// override the queued play queue and play 'now'. An optional onQueuedVOEnded arg can be passed in this case
    /// (note that this will be discarded if isForced is true, for obvious reasons. 
    /// </summary>
    public bool PlayVO(sVOInfo vo, OnQueuedVOEnded onQueuedVoEnded = null)
    {
        // Are we allowed to play this VO?
        if (vo.m_DoNotPlayTime > 0 && m_CurrentDoNotPlays.ContainsKey(vo.m_VOPath))
        {
            // Call the OnQueuedVOEnded cb so we can know the queue is finished
            if (onQueuedVoEnded != null)
            {
                // The end callback still fires on a refused VO so anyone waiting on it can go on.
                // The cooldown applies only when this VO has a do-not-play time; one with 0 plays
                // even while its path cools down.
                onQueuedVoEnded();
            }
            return false;
        }
        
        // Adding to delayed play ?
        if (vo.m_DelayPlayTime > 0)
        {
            // Overwrites any earlier delayed callback; only the latest one is kept.
            m_OnDelayedQueuedVOsEnded = onQueuedVoEnded;
            m_CurrentDelayedVOs[vo] = vo.m_DelayPlayTime;
            // False although the VO is scheduled; it plays from Update when its delay runs out.
            return false;
        }
        
        // Make sure to call the event before loosing it since the VOController is static?

        // If we have previously queued a bunch of VOs, let's get rid of the call back,
        // and call it
        CallOnQueuedVOEnded();
        // Stored even when the VO is then dropped, in which case it fires when the current queue
        // ends.
        m_OnQueuedVOsEnded = onQueuedVoEnded;

        if (vo.m_IsForced || m_CanPlayVO)
        {
            // Forcing, or playing while idle, drops everything still queued.
            m_CurrentDelay = m_Delay;
            m_QueuedVOs.Clear();
            PlayQueuedVO(vo);
            return true; // We played the VO
        }

        if (vo.m_IsQueued)
        {
            // A path already playing or already queued is not queued again, so a sequence
            // repeating a path plays it once.
            bool isSameVO = vo.m_VOPath == m_VOInfoToPlay.m_VOPath;
            foreach (sVOInfo voInQueue in m_QueuedVOs)
            {
                if (voInQueue.m_VOPath == vo.m_VOPath)
                {
                    isSameVO = true;
                    break;
                }
            }

            if (!isSameVO)
            {
                m_QueuedVOs.Add(vo);
                return true; // We queued the VO
            }
            else
            {
                return false; // We didn't queue the VO because it was the same as another poor VO
            }
        }

        return false; // We didn't play the VO
    }

    /// <summary>
    /// Stops the current VO and clears the queue.
    /// </summary>
    public void StopVO(bool ignoreVOEndedCallback = true)
    {
        m_CanPlayVO = true;
        m_IsVOPlaying = false;

        m_VOInfoToPlay.m_VOPath = string.Empty;
        if (!(AudioManager.IsInstanceNull))
        {
            AudioManager.Instance.StopVOSFX();
        }

        // Delayed VOs are not cleared and still play when their time runs out.
        ClearVOQueue(ignoreVOEndedCallback);
    }

    /// <summary>
    /// Clears the queue of VOs to play.
    /// </summary>
    public void ClearVOQueue(bool ignoreVOEndedCallback = true)
    {
        m_QueuedVOs.Clear();
        if (!ignoreVOEndedCallback)
        {
            CallOnQueuedVOEnded();
        }
        else
        {
            // Both callbacks are dropped without being called.
            m_OnQueuedVOsEnded = null;
            m_OnDelayedQueuedVOsEnded = null;
        }
    }

    /// <summary>
    /// Plays a sequence of given VO names, to be played one after another, with
    /// only the first VO allowed to be non-queued. All other VOs will be forced
    /// to be played after the  previously played VO.
    /// </summary>
    public void PlayVOSequence(string[] voPaths, bool isQueued = false, bool isForced = true,
                                float delayBetweenVOs = 0.0f, float doNotPlayTime = 0.0f,
                                OnQueuedVOPlayed onQueuedVOPlayed = null, OnQueuedVOEnded onVOSequenceEnded = null)
    {
        // The delay is shared and stays set after the sequence; the default 0 plays each queued VO
        // on the first frame after the previous one ends.
        m_Delay = delayBetweenVOs;
        if (voPaths.Length == 1)
        {
            PlayVO(new sVOInfo(voPaths[0], isQueued, isForced, doNotPlayTime, onQueuedVOPlayed), onVOSequenceEnded);
        }
        else
        {
            for (int i = 0; i < voPaths.Length; ++i)
            {
                // The first entry keeps the caller's flags; the rest are queued, not forced, so
                // they wait behind it, and only the last one carries the end callback.
                if (i == 0)
                {
                    // First one
                    PlayVO(new sVOInfo(voPaths[i], isQueued, isForced, doNotPlayTime, onQueuedVOPlayed), null);
                }
                else if (i == voPaths.Length - 1)
                {
                    // Last one
                    PlayVO(new sVOInfo(voPaths[i], true, false, doNotPlayTime, onQueuedVOPlayed), onVOSequenceEnded);
                }
                else
                {
                    // In between
                    PlayVO(new sVOInfo(voPaths[i], true, false, doNotPlayTime, onQueuedVOPlayed), null);
                }
            }
        }
    }

    public void PlayVOSequence(sVOInfo[] voInfos, float delayBetweenVOs = 0.0f, OnQueuedVOEnded onVOSequenceEnded = null) {
        m_Delay = delayBetweenVOs;

        if (voInfos.Length == 1) {
            PlayVO(voInfos[0], onVOSequenceEnded);
        } else {
            // Same rule as the path overload: copies of later entries are switched to queued and
            // not forced.
            for (int i = 0; i < voInfos.Length; ++i) {
                sVOInfo voInfo = voInfos[i];
                if (i == 0) {
                    // First one
                    PlayVO(voInfo);
                } else if (i == voInfos.Length - 1) {
                    // Last one
                    voInfo.m_IsQueued = true;
                    voInfo.m_IsForced = false;

                    PlayVO(voInfo, onVOSequenceEnded);
                } else {
                    // In between
                    voInfo.m_IsQueued = true;
                    voInfo.m_IsForced = false;

                    PlayVO(voInfo);
                }
            }
        }
    }

    /// <summary>
    /// Plays a random VO from the given array of paths, giving the VO options
    /// of being queued, forced, the length of time the VO should not be played
    /// after being played, an optional onQueuedVOPlayed callback and
    /// an optional callback to be made when the random VO option has finished.
    /// </summary>
    public void PlayRandomVO(string[] voPaths, bool isQueued = false, bool isForced = true,
                                float doNotPlayTime = 0.0f, OnQueuedVOPlayed onQueuedVOPlayed = null,
                                OnQueuedVOEnded onQueuedVoEnded = null, float delayedPlayTime = 0.0f)
    {
        // Random.Range with ints excludes the upper bound; an empty array plays nothing.
        int index = Random.Range(0, voPaths.Length);
        for (int i = 0; i < voPaths.Length; ++i)
        {
            // play the randomly selected VO
            if (i == index)
            {
                PlayVO(new sVOInfo(voPaths[index], isQueued, isForced, doNotPlayTime, onQueuedVOPlayed, delayedPlayTime), onQueuedVoEnded);
            }
            // if we want don't play time then add timer to all other vos
            else if (doNotPlayTime > 0.0f && !m_CurrentDoNotPlays.ContainsKey(voPaths[i])) {
                // Paths not chosen also get the cooldown, so PlayVO refuses them for that time
                // when asked with a do-not-play time.
                m_CurrentDoNotPlays.Add(voPaths[i], doNotPlayTime);
            }
        }
    }

    public void PlayRandomVO(sVOInfo[] voInfos, OnQueuedVOEnded onQueuedVOEnded = null) {
        int index = Random.Range(0, voInfos.Length);
        PlayVO(voInfos[index], onQueuedVOEnded);
    }

    /// <summary>
    /// Plays a random VO from the given array of path info, giving the VO options
    /// of being queued, forced, the length of time the VO should not be played
    /// after being played, an optional onQueuedVOPlayed callback and
    /// an optional callback to be made when the random VO option has finished.
    /// </summary>
    /// <param name="voPaths"></param>
    public void PlayRandomVONotSameTwiceInARow(string[] voPaths, ref int lastUsedIndex,
                                                bool queueVO, bool forceVO, 
                                                float doNotPlayTime = 0.0f,
                                                OnQueuedVOPlayed onQueuedVOPlayed = null, OnQueuedVOEnded onQueuedVoEnded = null,
                                                float delayedPlayTime = 0.0f)
    {
        int index = Random.Range(0, voPaths.Length);

        // if current random index is the same as the last used index
        // select next path.
        if (index == lastUsedIndex) {
            // Bumping a repeat to the next index makes that entry twice as likely. Length 3, last
            // 2, roll 2: plays 0. With one path it always repeats.
            index = (index + 1) % voPaths.Length;
        }

        Instance.PlayVO(new sVOInfo(voPaths[index], queueVO, forceVO, doNotPlayTime, onQueuedVOPlayed, delayedPlayTime), onQueuedVoEnded);
        lastUsedIndex = index;
    }

    public void PlayRandomVONotSameTwiceInARow(sVOInfo[] voList, ref int lastUsedIndex) {
        int index = Random.Range(0, voList.Length);

        if (index == lastUsedIndex) {
            index = (index + 1) % voList.Length;
        }

        PlayVO(voList[index]);

        lastUsedIndex = index;
    }

    /// <summary>
    /// Sets the length of time for given VO paths, which data is stored in struct sVOInfo
    /// </summary>
    /// <param name="voPaths"></param>
    /// <param name="doNotPlayTime"></param>
    public void DoNotPlayVOs(string[] voPaths, float doNotPlayTime = 0.0f)
    {
        for (int i = 0; i < voPaths.Length; ++i)
        {
            if (m_CurrentDoNotPlays.ContainsKey(voPaths[i])) {
                // A doNotPlayTime of 0 replaces any cooldown, and Update removes the entry on its
                // next frame.
                m_CurrentDoNotPlays[voPaths[i]] = doNotPlayTime;
            } else {
                m_CurrentDoNotPlays.Add(voPaths[i], doNotPlayTime);
            }
        }
    }

    //--------------------------------------------------------------------
    //      Internal functions
    //--------------------------------------------------------------------

    /// <summary>
    /// Called when we start playing a VO. It is a dispatcher for 2 events, the component event and the static event.
    /// 
    /// Things to do from this:
    /// Call m_OnPlayVO
    /// </summary>
    private void OnPlayVO()
    {
        if (!(AudioManager.IsInstanceNull) && !string.IsNullOrEmpty(m_VOInfoToPlay.m_VOPath))
        {
            // Set even when VO audio is disabled; Update then finds nothing playing and moves on.
            m_IsVOPlaying = true;

            // Play the VO
            if (AudioManager.Instance.IsVOEnabled)
            {
                // The clip is kept so Update can unload it once it ends.
                m_AudioClip = AudioManager.Instance.GetAndPlayVOSFX(m_VOInfoToPlay.m_VOPath);

                // if we have a onQueuedVOPlayReturnCb, call it
                if (m_VOInfoToPlay.m_OnQueuedVOPlayed != null)
                {
                    m_VOInfoToPlay.m_OnQueuedVOPlayed(m_VOInfoToPlay.m_VOPath);
                }

                // If we have a do not play time, add the last played vo and the time
				if(m_VOInfoToPlay.m_DoNotPlayTime > 0.0f)
				{
                    m_CurrentDoNotPlays[m_VOInfoToPlay.m_VOPath] = m_VOInfoToPlay.m_DoNotPlayTime;
                }
            }
            else
            {
                // hack to advance sequence if player is playing w/out vo / sfx
                if (m_VOInfoToPlay.m_OnQueuedVOPlayed != null)
                {
                    // Fired without audio too, so sequences that wait on it still progress.
                    m_VOInfoToPlay.m_OnQueuedVOPlayed(m_VOInfoToPlay.m_VOPath);
                }
            }

            // Call onPlayVO event
            if (m_OnPlayVO != null)
            {
                m_OnPlayVO(m_VOInfoToPlay.m_VOPath);
            }
        }
    }

    /// <summary>
    /// Plays the given VO
    /// </summary>
    /// <param name="queuedVO"></param>
    private void PlayQueuedVO(sVOInfo queuedVO)
    {
        m_CanPlayVO = false;

        m_VOInfoToPlay = queuedVO;

        // m_IsActive is never assigned in this class, so it stays false and OnPlayVO always runs.
        if (!m_IsActive)    // we really don't want an activation check here, since VOController is a singleton outside of scenes...
		{
			OnPlayVO();
		}
    }

    /// <summary>
    /// Calls the on queued VO ended.
    /// </summary>
    private void CallOnQueuedVOEnded()
    {
        if (m_OnQueuedVOsEnded != null)
        {
            // Cleared before the call so a callback that starts or registers a new VO is neither
            // wiped nor run twice.
            OnQueuedVOEnded cb = m_OnQueuedVOsEnded;
            m_OnQueuedVOsEnded = null;
            cb();
        }
    }
}
