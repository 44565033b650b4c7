// Stand-in for the Unity engine's AudioSource, AudioClip and AudioListener: silent playback that keeps its settings and runs for the clip's length by game time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        // A placeholder .wav is a bare header: its data size gives the clip's length; the sound itself is blank.
        internal void ReadHeader(string file)
        {
            byte[] h = System.IO.File.ReadAllBytes(file);
            if (h.Length < 44 || System.Text.Encoding.ASCII.GetString(h, 0, 4) != "RIFF") return;
            channels = System.BitConverter.ToInt16(h, 22);
            frequency = System.BitConverter.ToInt32(h, 24);
            samples = System.BitConverter.ToInt32(h, 40) / System.Math.Max(1, channels * System.BitConverter.ToInt16(h, 34) / 8);
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [NonSerialized] private bool m_Playing, m_Paused;
        [NonSerialized] private float m_OneShotLeft;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return !m_Paused && (m_Playing || m_OneShotLeft > 0f); } }

        public void Play() { m_Playing = m_Clip != null; m_Paused = false; time = 0f; }
        public void Stop() { m_Playing = false; m_Paused = false; m_OneShotLeft = 0f; time = 0f; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_OneShotLeft = Math.Max(m_OneShotLeft, clip.length); }

        private void Awake() { if (playOnAwake && m_Clip != null) Play(); }

        private void Update()
        {
            if (m_Paused || AudioListener.pause) return;
            // Playback time advances by scaled game time multiplied by the absolute pitch, so
            // Time.timeScale slows or stops it and a negative pitch does not play backwards; Unity
            // plays audio in real time regardless of timeScale.
            float dt = Time.deltaTime * Math.Abs(pitch);
            m_OneShotLeft = Math.Max(0f, m_OneShotLeft - dt);
            if (!m_Playing) return;
            time += dt;
            if (time < m_Clip.length) return;
            if (loop && m_Clip.length > 0f) time %= m_Clip.length;
            else { m_Playing = false; time = 0f; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
