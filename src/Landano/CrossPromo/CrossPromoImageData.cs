using UnityEngine;

namespace Landano.CrossPromo
{
    /// <summary>
    /// Plain data holder for one promo image; every property is an unchecked pass-through, so
    /// callers own keeping Result, IsQueued and IsDownloading consistent with each other.
    /// </summary>
    public class CrossPromoImageData
    {
        //
        // Attributes
        //

        /// <summary>
        /// The downloaded cross promo image.
        /// </summary>
        private Texture2D m_Image;

        /// <summary>
        /// The download result.
        /// </summary>
        private eDownloadResult m_Result;

        /// <summary>
        /// The url of this image.
        /// </summary>
        private string m_Url;

        /// <summary>
        /// The filename of this image.
        /// </summary>
        private string m_Filename;

        /// <summary>
        /// Whether this image is being downloaded.
        /// </summary>
        private bool m_IsDownloading;

        /// <summary>
        /// Whether this image is queued for downloading.
        /// </summary>
        private bool m_IsQueued;

        //
        // Constructons
        //

        public CrossPromoImageData(eDownloadResult result, string url, string filename)
        {
            // Starts with an empty 0x0 placeholder texture so Image is never null before a
            // download; the real image is expected to replace or load into it.
            m_Image = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            // The result is supplied by the caller rather than defaulted, so a freshly built entry
            // may already carry a result.
            m_Result = result;
            m_Url = url;
            m_Filename = filename;
        }

        //
        // Properties
        //

        public Texture2D Image
        {
            get{ return m_Image; }
            set{ m_Image = value; }
        }

        public eDownloadResult Result
        {
            get{ return m_Result; }
            set{ m_Result = value; }
        }

        public string Url
        {
            get{ return m_Url; }
            set{ m_Url = value; }
        }

        public string Filename
        {
            get{ return m_Filename; }
            set{ m_Filename = value; }
        }

        public bool IsDownloading
        {
            get{ return m_IsDownloading; }
            set{ m_IsDownloading = value; }
        }

        public bool IsQueued
        {
            get{ return m_IsQueued; }
            set{ m_IsQueued = value; }
        }
    }
}
