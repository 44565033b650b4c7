// Stand-in for the Unity engine's PlayableDirector (Timeline player): time runs with the game clock up to the asset's duration, then holds, loops or stops (firing stopped).
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }

    public class PlayableAsset : ScriptableObject
    {
        public double duration { get; set; }
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField] private PlayableAsset m_PlayableAsset;
        [NonSerialized] private bool m_Running;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get { return m_PlayableAsset; } set { m_PlayableAsset = value; } }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;
        public bool playOnAwake { get; set; } = true;
        public PlayState state { get; private set; }
        public double duration { get { return m_PlayableAsset != null ? m_PlayableAsset.duration : 0d; } }
        public double initialTime { get; set; }
        public double time { get; set; }

        public void Play()
        {
            if (state == PlayState.Playing) return;
            if (!m_Running) time = initialTime;
            m_Running = true;
            state = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            paused?.Invoke(this);
        }

        public void Resume() { Play(); }

        public void Stop()
        {
            bool wasPlaying = state == PlayState.Playing;
            state = PlayState.Paused;
            m_Running = false;
            time = initialTime;
            if (wasPlaying) stopped?.Invoke(this);
        }

        /// <summary>
        /// Does nothing here; in Unity, Evaluate applies the timeline at the current time to its
        /// bound objects.
        /// </summary>
        public void Evaluate() { }

        private void Awake() { if (playOnAwake && m_PlayableAsset != null) Play(); }

        private void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
            else if (extrapolationMode == DirectorWrapMode.Loop) time = duration > 0d ? time % duration : 0d;
            else Stop();
        }
    }
}
