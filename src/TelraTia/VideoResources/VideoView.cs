/*
 * Awake makes sure a VideoPlayer exists. OnViewOpened plays the resource's clip, and
 * OnVideoFinished then triggers m_ActionKey through the FlowManager.
 */
using UnityEngine;
using UnityEngine.Video;

namespace TelraTia.VideoResources
{
    /// <summary>
    /// Plays its video resource once the view is open, then triggers its action; without a video the
    /// action is triggered at once.
    /// </summary>
    public class VideoView : View
    {
        [SerializeField]
        protected VideoResource m_VideoResource;

        [SerializeField]
        protected VideoPlayer m_VideoPlayer;

        [SerializeField]
        protected string m_ActionKey;

        protected override void Awake()
        {
            base.Awake();
            if (m_VideoPlayer == null)
            {
                m_VideoPlayer = gameObject.AddComponent<VideoPlayer>();
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            VideoClip clip = m_VideoResource != null ? m_VideoResource.Clip : null;
            if (clip == null)
            {
                // Without a clip no handler is subscribed; the unsubscribe in OnVideoFinished does
                // nothing in that case.
                OnVideoFinished(m_VideoPlayer);
                return;
            }

            m_VideoPlayer.clip = clip;
            m_VideoPlayer.loopPointReached += OnVideoFinished;
            m_VideoPlayer.Play();
        }

        private void OnVideoFinished(VideoPlayer source)
        {
            // Unsubscribing here stops handlers from piling up when the view is opened again, so
            // each playback triggers the action only once.
            m_VideoPlayer.loopPointReached -= OnVideoFinished;
            FlowManager.Instance.TriggerAction(m_ActionKey);
        }
    }
}
