using UnityEngine;

/// <summary>
/// Plays the game's music, sound effects and voices.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
    [SerializeField]
    private AudioSource m_MusicSource;

    public void StopMusic()
    {
        if (m_MusicSource != null)
        {
            m_MusicSource.Stop();
        }
    }
}
