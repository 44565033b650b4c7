/*
 * Plays music, pooled sound effects, a queue of effects played one after another, id-keyed sounds
 * with start, loop and end clips, and voices, each on AudioSource components added to this
 * GameObject. Update drives the timed parts each frame: it advances every id-keyed sound through
 * its stages and starts the next queued effect once the queue source falls silent. Pause and mute
 * flags are kept alongside the sources so that sources created later pick them up and resume calls
 * touch only what was paused. Initialize must run before any play call, since it creates the
 * music, voice and queue sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music, sound effects and voices. Clips given by name load from Resources
/// "Audio/Music/", "Audio/SFX/" and "Audio/VO/"; an unknown name plays nothing. Every sound plays
/// on an AudioSource of its own, so it lasts as long as its clip.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
    private const string MUSIC_PATH = "Audio/Music/";
    private const string SFX_PATH = "Audio/SFX/";
    private const string VO_PATH = "Audio/VO/";

    /// <summary>
    /// A sound kept on by id: its start clip, then its loop clip (repeated until it is stopped when
    /// m_IsLooping, else played once), then its end clip.
    /// </summary>
    private class LoopingSFX
    {
        /// <summary>
        /// The source is made for this sound alone and is destroyed when the sound is removed.
        /// </summary>
        public AudioSource m_Source;
        public AudioClip m_Loop;
        public AudioClip m_End;
        public bool m_IsLooping;
        public bool m_IsPaused;
        /// <summary>
        /// START_STAGE, LOOP_STAGE or END_STAGE; it starts at 0, so a new entry begins in the start
        /// stage.
        /// </summary>
        public int m_Stage;
    }

    private const int START_STAGE = 0;
    private const int LOOP_STAGE = 1;
    private const int END_STAGE = 2;

    [SerializeField]
    private AudioSource m_MusicSource;

    [SerializeField]
    private float m_SFXVolume = 1f;

    private AudioSource m_VOSource;
    private AudioSource m_QueueSource;
    private readonly List<AudioSource> m_SFXSources = new List<AudioSource>();
    /// <summary>
    /// Sources paused by PauseSource. PlaySFX skips them so a paused sound is not overwritten, and
    /// ResumeSFX unpauses only these.
    /// </summary>
    private readonly List<AudioSource> m_PausedSources = new List<AudioSource>();
    private readonly Dictionary<string, LoopingSFX> m_LoopingSFXs = new Dictionary<string, LoopingSFX>();
    /// <summary>
    /// Each entry pairs a clip with its loop flag; entries play in order on m_QueueSource.
    /// </summary>
    private readonly Queue<KeyValuePair<AudioClip, bool>> m_QueuedSFXs = new Queue<KeyValuePair<AudioClip, bool>>();

    private bool m_IsMusicLooping = true;
    private bool m_IsMusicMuted;
    private bool m_IsSFXMuted;
    private bool m_IsSFXPaused;
    private bool m_IsVOEnabled = true;
    private bool m_IsVOPaused;
    /// <summary>
    /// Set only while a jingle is playing; StopJingle uses it to cancel the wait and drop the
    /// callback.
    /// </summary>
    private Coroutine m_JingleCoroutine;

    public float SFXVolume
    {
        get { return m_SFXVolume; }
    }

    public bool IsVOEnabled
    {
        get { return m_IsVOEnabled; }
    }

    public bool IsVOSFXPaused
    {
        get { return m_IsVOPaused; }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // The music source may come from the inspector; otherwise one is added here.
        if (m_MusicSource == null)
        {
            m_MusicSource = NewSource();
        }
        m_VOSource = NewSource();
        m_QueueSource = NewSource();
    }

    private void Update()
    {
        // The keys are copied because RemoveLoopingSFX deletes entries while this loop runs.
        foreach (string id in new List<string>(m_LoopingSFXs.Keys))
        {
            LoopingSFX sfx = m_LoopingSFXs[id];
            // A paused source reports isPlaying false, so m_IsPaused keeps a paused sound from
            // moving to its next stage; a looping loop clip stays in its stage until
            // StopLoopingSFX.
            if (sfx.m_IsPaused || sfx.m_Source.isPlaying || (sfx.m_Stage == LOOP_STAGE && sfx.m_IsLooping))
            {
                continue;
            }

            if (sfx.m_Stage == START_STAGE)
            {
                sfx.m_Stage = LOOP_STAGE;
                // The loop clip keeps the volume the start clip had, including any
                // SetLoopingSFXVolume change.
                Play(sfx.m_Source, sfx.m_Loop, sfx.m_IsLooping, sfx.m_Source.volume);
            }
            else if (sfx.m_Stage == LOOP_STAGE && sfx.m_End != null)
            {
                sfx.m_Stage = END_STAGE;
                Play(sfx.m_Source, sfx.m_End, false, sfx.m_Source.volume);
            }
            else
            {
                // Reached when the end clip has finished, or when a loop clip played once has
                // ended and there is no end clip.
                RemoveLoopingSFX(id);
            }
        }

        // Only one queued effect plays at a time; a looping entry keeps the source playing, so
        // later entries wait as long as it does.
        if (!m_IsSFXPaused && m_QueuedSFXs.Count > 0 && !m_QueueSource.isPlaying)
        {
            KeyValuePair<AudioClip, bool> next = m_QueuedSFXs.Dequeue();
            // Queued effects play at m_SFXVolume, with no per-call volume.
            Play(m_QueueSource, next.Key, next.Value, m_SFXVolume);
        }
    }

    #region Music

    public void PlayMusic(string musicName)
    {
        PlayMusic(Resources.Load<AudioClip>(MUSIC_PATH + musicName));
    }

    /// <summary>
    /// Keeps the music going when it is already the one playing.
    /// </summary>
    public void PlayMusic(AudioClip music)
    {
        // A pending jingle wait is cancelled first, so its callback never runs once music is
        // requested.
        StopJingle();
        // Once a jingle has played, the source holds the jingle clip, so asking for the earlier
        // music starts it again from the beginning.
        if (music == null || (m_MusicSource.clip == music && m_MusicSource.isPlaying))
        {
            return;
        }

        m_MusicSource.mute = m_IsMusicMuted;
        Play(m_MusicSource, music, m_IsMusicLooping, 1f);
    }

    public void SetMusicAsLooping(bool isLooping)
    {
        m_IsMusicLooping = isLooping;
        m_MusicSource.loop = isLooping;
    }

    public void StopMusic()
    {
        StopJingle();
        m_MusicSource.Stop();
    }

    public void MuteMusic(bool isMuted)
    {
        m_IsMusicMuted = isMuted;
        m_MusicSource.mute = isMuted;
    }

    /// <summary>
    /// Plays the jingle once in place of the music, then calls onJingleEnded.
    /// </summary>
    public void PlayJingleWithCallback(AudioClip jingle, Action onJingleEnded)
    {
        StopJingle();
        if (jingle == null)
        {
            if (onJingleEnded != null)
            {
                onJingleEnded();
            }
            return;
        }

        m_MusicSource.mute = m_IsMusicMuted;
        // The jingle takes the music source and plays once, whatever m_IsMusicLooping says.
        Play(m_MusicSource, jingle, false, 1f);
        m_JingleCoroutine = StartCoroutine(WaitForJingleEnd(onJingleEnded));
    }

    private IEnumerator WaitForJingleEnd(Action onJingleEnded)
    {
        // Polled each frame; isPlaying also goes false if the music source is paused or stopped,
        // and the callback then runs.
        while (m_MusicSource.isPlaying)
        {
            yield return null;
        }

        m_JingleCoroutine = null;
        if (onJingleEnded != null)
        {
            onJingleEnded();
        }
    }

    private void StopJingle()
    {
        if (m_JingleCoroutine != null)
        {
            StopCoroutine(m_JingleCoroutine);
            m_JingleCoroutine = null;
        }
    }

    #endregion

    #region SFX

    public AudioClip FindSFX(string sfxName)
    {
        return string.IsNullOrEmpty(sfxName) ? null : Resources.Load<AudioClip>(SFX_PATH + sfxName);
    }

    public void PlaySFX(string sfxName, bool loop = false, float delay = 0f, float volume = 1f)
    {
        PlaySFX(FindSFX(sfxName), loop, delay, volume);
    }

    /// <summary>
    /// The delay runs on the game clock.
    /// </summary>
    public void PlaySFX(AudioClip clip, bool loop = false, float delay = 0f, float volume = 1f)
    {
        if (clip == null)
        {
            return;
        }

        if (delay > 0f)
        {
            StartCoroutine(PlaySFXAfterDelay(clip, loop, delay, volume));
            return;
        }

        AudioSource source = null;
        // The pool only grows: an idle, unpaused source is reused, and a new one is added only
        // when every source is busy or paused.
        foreach (AudioSource sfxSource in m_SFXSources)
        {
            if (!sfxSource.isPlaying && !m_PausedSources.Contains(sfxSource))
            {
                source = sfxSource;
                break;
            }
        }

        if (source == null)
        {
            source = NewSource();
            source.mute = m_IsSFXMuted;
            m_SFXSources.Add(source);
        }

        // The call volume is scaled by m_SFXVolume, for example 0.5 with an SFX volume of 0.8
        // plays at 0.4.
        Play(source, clip, loop, volume * m_SFXVolume);
    }

    private IEnumerator PlaySFXAfterDelay(AudioClip clip, bool loop, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        // With the delay now zero this call takes the immediate branch and picks a source then.
        PlaySFX(clip, loop, 0f, volume);
    }

    public void PlayUISFX(AudioClip clip, bool loop)
    {
        PlaySFX(clip, loop);
    }

    public void PlayRandomSFX(string[] sfxNames, bool loop = false, float delay = 0f)
    {
        if (sfxNames != null && sfxNames.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Length - 1.
            PlaySFX(sfxNames[UnityEngine.Random.Range(0, sfxNames.Length)], loop, delay);
        }
    }

    public void PlayRandomSFX(AudioClip[] clips, bool loop = false, float delay = 0f)
    {
        if (clips != null && clips.Length > 0)
        {
            PlaySFX(clips[UnityEngine.Random.Range(0, clips.Length)], loop, delay);
        }
    }

    /// <summary>
    /// Plays the sound once the sounds queued before it have ended.
    /// </summary>
    public void PlayQueuedSFX(string sfxName, bool loop)
    {
        AudioClip clip = FindSFX(sfxName);
        if (clip != null)
        {
            m_QueuedSFXs.Enqueue(new KeyValuePair<AudioClip, bool>(clip, loop));
        }
    }

    public void ClearQueueSFX()
    {
        m_QueuedSFXs.Clear();
    }

    public bool IsSFXPlaying(AudioClip clip)
    {
        foreach (AudioSource source in m_SFXSources)
        {
            // A paused source still counts as playing its clip.
            if (source.clip == clip && (source.isPlaying || m_PausedSources.Contains(source)))
            {
                return true;
            }
        }
        return false;
    }

    public void StopSFX(AudioClip clip)
    {
        foreach (AudioSource source in m_SFXSources)
        {
            if (source.clip == clip)
            {
                source.Stop();
                // Dropping it from the paused list keeps ResumeSFX from starting it again.
                m_PausedSources.Remove(source);
            }
        }
    }

    public void MuteSFX(bool isMuted)
    {
        m_IsSFXMuted = isMuted;
        // GetComponents covers the pool, the queue source and the id-keyed sources alike; only the
        // music and voice sources are left alone.
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            if (source != m_MusicSource && source != m_VOSource)
            {
                source.mute = isMuted;
            }
        }
    }

    /// <summary>
    /// Pauses the sound effects and the voice; the music goes on.
    /// </summary>
    public void PauseSFX()
    {
        // This flag holds back the queue in Update until ResumeSFX. Id-keyed sounds are not paused
        // here; PauseAllLoopingSFX does that.
        m_IsSFXPaused = true;
        foreach (AudioSource source in m_SFXSources)
        {
            PauseSource(source);
        }
        PauseSource(m_QueueSource);

        if (m_VOSource.isPlaying)
        {
            m_VOSource.Pause();
            // Set only when a voice was actually playing, so ResumeVOSFX unpauses only a voice
            // paused here.
            m_IsVOPaused = true;
        }
    }

    public void ResumeSFX()
    {
        m_IsSFXPaused = false;
        // The voice is not resumed here; ResumeVOSFX or ResumeAll does that.
        foreach (AudioSource source in m_PausedSources)
        {
            source.UnPause();
        }
        m_PausedSources.Clear();
    }

    public void ResumeAll()
    {
        ResumeSFX();
        PlayAllLoopingSFX();
        ResumeVOSFX();
        m_MusicSource.UnPause();
    }

    private void PauseSource(AudioSource source)
    {
        if (source.isPlaying)
        {
            source.Pause();
            m_PausedSources.Add(source);
        }
    }

    #endregion

    #region Looping SFX

    public void PlayLoopingSFX(string id, string loopSFX, float volume = 1f, bool loop = true)
    {
        PlayLoopingSFX(id, null, FindSFX(loopSFX), null, volume, loop);
    }

    public void PlayLoopingSFX(string id, AudioClip loopSFX, float volume = 1f, bool loop = true)
    {
        PlayLoopingSFX(id, null, loopSFX, null, volume, loop);
    }

    public void PlayLoopingSFX(string id, string startSFX, string loopSFX, string endSFX, float volume = 1f, bool loop = true)
    {
        PlayLoopingSFX(id, FindSFX(startSFX), FindSFX(loopSFX), FindSFX(endSFX), volume, loop);
    }

    /// <summary>
    /// Starts the sound over when one with the same id is on. With loop false the loop clip plays
    /// once and the sound then ends by itself.
    /// </summary>
    public void PlayLoopingSFX(string id, AudioClip startSFX, AudioClip loopSFX, AudioClip endSFX, float volume = 1f, bool loop = true)
    {
        // Any sound already under this id is stopped and its source destroyed before the new one
        // is set up.
        RemoveLoopingSFX(id);

        LoopingSFX sfx = new LoopingSFX();
        // Each id gets a source of its own, muted like the other effects when SFX are muted.
        sfx.m_Source = NewSource();
        sfx.m_Source.mute = m_IsSFXMuted;
        sfx.m_Loop = loopSFX;
        sfx.m_End = endSFX;
        sfx.m_IsLooping = loop;
        m_LoopingSFXs[id] = sfx;

        if (startSFX != null)
        {
            // The volume is used as given, not scaled by m_SFXVolume. The stage stays START_STAGE
            // and Update moves to the loop clip once this clip ends.
            Play(sfx.m_Source, startSFX, false, volume);
        }
        else
        {
            sfx.m_Stage = LOOP_STAGE;
            Play(sfx.m_Source, loopSFX, loop, volume);
        }
    }

    /// <summary>
    /// True until the sound is stopped or, when it does not loop, until its loop clip has ended.
    /// </summary>
    public bool IsLoopingSFXPlaying(string id)
    {
        LoopingSFX sfx;
        return m_LoopingSFXs.TryGetValue(id, out sfx) && sfx.m_Stage != END_STAGE;
    }

    public void SetLoopingSFXVolume(string id, float volume)
    {
        LoopingSFX sfx;
        if (m_LoopingSFXs.TryGetValue(id, out sfx))
        {
            sfx.m_Source.volume = volume;
        }
    }

    /// <summary>
    /// A smooth stop plays the end clip first.
    /// </summary>
    public void StopLoopingSFX(string id, bool _isSmoothStop = true)
    {
        LoopingSFX sfx;
        if (!m_LoopingSFXs.TryGetValue(id, out sfx))
        {
            return;
        }

        // With an end clip, the sound enters its end stage and Update removes it when that clip
        // finishes; it is also unpaused so the end clip is heard.
        if (_isSmoothStop && sfx.m_End != null && sfx.m_Stage != END_STAGE)
        {
            sfx.m_Stage = END_STAGE;
            sfx.m_IsPaused = false;
            Play(sfx.m_Source, sfx.m_End, false, sfx.m_Source.volume);
        }
        else if (!_isSmoothStop || sfx.m_Stage != END_STAGE)
        {
            RemoveLoopingSFX(id);
        }
    }

    public void StopAllLoopingSFX()
    {
        foreach (string id in new List<string>(m_LoopingSFXs.Keys))
        {
            RemoveLoopingSFX(id);
        }
    }

    public void PauseAllLoopingSFX()
    {
        foreach (LoopingSFX sfx in m_LoopingSFXs.Values)
        {
            sfx.m_IsPaused = true;
            // m_IsPaused keeps Update from treating the silent source as finished.
            sfx.m_Source.Pause();
        }
    }

    public void PlayAllLoopingSFX()
    {
        foreach (LoopingSFX sfx in m_LoopingSFXs.Values)
        {
            sfx.m_IsPaused = false;
            sfx.m_Source.UnPause();
        }
    }

    private void RemoveLoopingSFX(string id)
    {
        LoopingSFX sfx;
        if (m_LoopingSFXs.TryGetValue(id, out sfx))
        {
            m_LoopingSFXs.Remove(id);
            sfx.m_Source.Stop();
            // Destroying the component removes the AudioSource from the GameObject.
            Destroy(sfx.m_Source);
        }
    }

    #endregion

    #region VO

    public AudioClip GetVOAudioClip(string voName)
    {
        return string.IsNullOrEmpty(voName) ? null : Resources.Load<AudioClip>(VO_PATH + voName);
    }

    /// <summary>
    /// Plays the voice in place of the one playing and returns its clip (null when the voice has no
    /// clip, in which case nothing plays).
    /// </summary>
    public AudioClip GetAndPlayVOSFX(string voName)
    {
        AudioClip clip = GetVOAudioClip(voName);
        m_IsVOPaused = false;
        // Any voice playing is cut off, and the pause flag cleared, even when the new name has no
        // clip.
        m_VOSource.Stop();
        if (clip != null)
        {
            Play(m_VOSource, clip, false, 1f);
        }
        return clip;
    }

    public bool IsVOSFXPlaying()
    {
        return m_VOSource.isPlaying;
    }

    public void ResumeVOSFX()
    {
        if (m_IsVOPaused)
        {
            m_IsVOPaused = false;
            m_VOSource.UnPause();
        }
    }

    public void StopVOSFX()
    {
        m_IsVOPaused = false;
        m_VOSource.Stop();
    }

    /// <summary>
    /// Turning the voices off stops the one playing.
    /// </summary>
    public void EnableVO(bool isEnabled)
    {
        m_IsVOEnabled = isEnabled;
        if (!isEnabled)
        {
            StopVOSFX();
        }
    }

    #endregion

    private AudioSource NewSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        // playOnAwake is turned off so a new source stays silent until Play sets a clip on it.
        source.playOnAwake = false;
        return source;
    }

    private static void Play(AudioSource source, AudioClip clip, bool loop, float volume)
    {
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        // Play restarts the source from the beginning of the clip just set.
        source.Play();
    }
}
