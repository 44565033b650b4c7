using UnityEngine;
using UnityEngine.Video;

namespace TelraTia.VideoResources
{
    /// <summary>
    /// A video that a <c cref="VideoView">VideoView</c> plays.
    /// </summary>
    public class VideoResource : ScriptableObject
    {
        [SerializeField]
        private VideoClip m_Clip;

        public VideoClip Clip
        {
            get { return m_Clip; }
        }
    }
}
