/*
 * Mutable record for one requested image: its placeholder or loaded texture, download result,
 * source URL and filename. MoreAppsImageDownloader creates one per key and later overwrites Image
 * and Result in place as downloads or cache loads complete.
 */
using UnityEngine;

namespace TelraTia.MoreApps
{
    public class MoreAppsImageData
    {
        Texture2D m_Image;
        eDownloadResult m_Result;
        string m_Url;
        string m_Filename;

        public MoreAppsImageData(Texture2D image, eDownloadResult result, string url, string filename)
        {
            m_Image = image;
            m_Result = result;
            m_Url = url;
            m_Filename = filename;
        }
        public Texture2D Image
        {
            get { return m_Image; }
            set { m_Image = value; }
        }
        public eDownloadResult Result
        {
            get { return m_Result; }
            set { m_Result = value; }
        }

        public string Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        public string Filename
        {
            get { return m_Filename; }
            set { m_Filename = value; }
        }
    }
}
