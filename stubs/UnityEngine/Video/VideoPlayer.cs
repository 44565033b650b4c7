// Stand-in for the Unity engine's VideoPlayer and VideoClip: no picture; a clip plays for its length by game time (a placeholder clip file holds its length in seconds).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; private set; }

        internal void ReadLength(string file)
        {
            double seconds;
            double.TryParse(File.ReadAllText(file).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
            length = seconds;
        }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [SerializeField] private VideoClip m_Clip;
        [NonSerialized] private bool m_Playing, m_Paused;

        public event EventHandler loopPointReached;

        public VideoClip clip { get { return m_Clip; } set { Stop(); m_Clip = value; } }
        public double time { get; set; }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play()
        {
            if (m_Clip == null) return;
            if (!m_Playing) time = 0d;
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause() { m_Paused = m_Playing; }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0d; }

        private void Update()
        {
            if (!m_Playing || m_Paused) return;
            time += Time.deltaTime;
            // Unity also raises loopPointReached at the end, but it keeps playing when isLooping
            // is set; this stub has no looping and always stops.
            if (time < m_Clip.length) return;
            Stop();
            loopPointReached?.Invoke(this);
        }
    }
}
