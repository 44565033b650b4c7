using System;

/// <summary>
/// Cody, the guide who speaks the game's voice lines. His lines go through VOController's queue;
/// a line lasts as long as its clip. QueueComplete is raised each time the queue runs empty after
/// Cody has spoken.
/// </summary>
public class CodyController : SingletonComponent<CodyController>
{
    public enum eAnimationType
    {
        Idle,
        ShowingSomething
    }

    /// <summary>
    /// A line for Cody: the VO to play and the seconds to wait before it plays. A line without a VO
    /// plays nothing.
    /// </summary>
    public struct sCodyVOData
    {
        public string m_VOName;
        public float m_Delay;

        public sCodyVOData(string voName)
        {
            m_VOName = voName;
            m_Delay = 0f;
        }

        public sCodyVOData(float delay)
        {
            m_VOName = null;
            m_Delay = delay;
        }
    }

    private bool m_IsBusy;

    public Action QueueComplete { get; set; }

    public bool IsCodyTalking
    {
        get { return !VOController.IsInstanceNull && VOController.Instance.IsVOPlaying; }
    }

    /// <summary>
    /// False while a line plays or waits in the queue.
    /// </summary>
    public bool IsQueueEmpty
    {
        get { return VOController.IsInstanceNull || VOController.Instance.CanPlayVO; }
    }

    /// <summary>
    /// A forced line cuts the one playing and drops the queue; otherwise the line plays when Cody
    /// is silent, waits in the queue when queued, or is dropped.
    /// </summary>
    public void Play(sCodyVOData vo, eAnimationType animationType = eAnimationType.Idle, bool isForced = false, bool isQueued = true)
    {
        if (!string.IsNullOrEmpty(vo.m_VOName))
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo(vo.m_VOName, isQueued, isForced, 0f, null, vo.m_Delay));
            m_IsBusy |= !IsQueueEmpty;
        }
    }

    public void Play(string vo, eAnimationType animationType = eAnimationType.Idle, bool isForced = false, bool isQueued = true)
    {
        Play(new sCodyVOData(vo), animationType, isForced, isQueued);
    }

    /// <summary>
    /// Plays one of the lines, picked at random.
    /// </summary>
    public void Play(string[] vos, eAnimationType animationType = eAnimationType.Idle, bool isForced = false, bool isQueued = true)
    {
        if (vos != null && vos.Length > 0)
        {
            Play(vos[UnityEngine.Random.Range(0, vos.Length)], animationType, isForced, isQueued);
        }
    }

    /// <summary>
    /// Stops the line playing and drops the queue; QueueComplete is raised unless it is ignored.
    /// </summary>
    public void Stop(bool ignoreQueueComplete = true)
    {
        bool wasBusy = m_IsBusy;
        m_IsBusy = false;

        if (!VOController.IsInstanceNull)
        {
            VOController.Instance.StopVO(ignoreQueueComplete);
        }

        if (wasBusy && !ignoreQueueComplete)
        {
            CallQueueComplete();
        }
    }

    /// <summary>
    /// Drops the lines still waiting; the one playing goes on.
    /// </summary>
    public void ClearQueue()
    {
        if (!VOController.IsInstanceNull)
        {
            VOController.Instance.ClearVOQueue();
        }
    }

    /// <summary>
    /// VOController plays a line only once the AudioManager exists.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        AudioManager.PrewarmInstance();
    }

    private void Update()
    {
        if (!IsQueueEmpty)
        {
            m_IsBusy = true;
        }
        else if (m_IsBusy)
        {
            m_IsBusy = false;
            CallQueueComplete();
        }
    }

    private void CallQueueComplete()
    {
        if (QueueComplete != null)
        {
            QueueComplete();
        }
    }
}
