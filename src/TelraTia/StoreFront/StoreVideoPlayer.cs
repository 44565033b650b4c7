using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;
using UnityEngine.Video;

namespace TelraTia.StoreFront
{
    /// <summary>
    /// Plays the preview video of the current pack, the clip at m_VideoPath plus the pack's asset
    /// name. A pack without a clip shows no video and never finishes.
    /// </summary>
    public class StoreVideoPlayer : MonoBehaviour
    {
        [SerializeField]
        private VideoPlayer m_VideoPlayer;

        [SerializeField]
        private string m_VideoPath = "Videos/Store/";

        private Dictionary<string, VideoClip> m_Clips = new Dictionary<string, VideoClip>();
        private Action m_OnVideoFinished;

        public string CurrentPack { get; set; }

        private void Awake()
        {
            if (m_VideoPlayer == null)
            {
                m_VideoPlayer = gameObject.AddComponent<VideoPlayer>();
            }
            m_VideoPlayer.loopPointReached += OnLoopPointReached;
        }

        private void OnDestroy()
        {
            m_VideoPlayer.loopPointReached -= OnLoopPointReached;
        }

        /// <summary>
        /// Loads the clips of the given packs ahead of their turn.
        /// </summary>
        public void SetVideoList(List<string> packs)
        {
            foreach (string pack in packs)
            {
                GetClip(pack.EnumToAssetName());
            }
        }

        /// <summary>
        /// Starts the current pack's clip; paused until ResumeVideo when waitForResume is set.
        /// </summary>
        public void StartVideo(Action onVideoFinished, bool waitForResume = true)
        {
            m_OnVideoFinished = onVideoFinished;
            m_VideoPlayer.clip = GetClip(CurrentPack);
            m_VideoPlayer.Play();
            if (waitForResume)
            {
                m_VideoPlayer.Pause();
            }
        }

        public void ResumeVideo()
        {
            m_VideoPlayer.Play();
        }

        private VideoClip GetClip(string assetName)
        {
            VideoClip clip;
            if (!m_Clips.TryGetValue(assetName, out clip))
            {
                clip = Resources.Load<VideoClip>(m_VideoPath + assetName);
                m_Clips[assetName] = clip;
            }
            return clip;
        }

        private void OnLoopPointReached(VideoPlayer source)
        {
            if (m_OnVideoFinished != null)
            {
                m_OnVideoFinished();
            }
        }
    }
}
