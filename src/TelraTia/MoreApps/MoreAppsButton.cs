/*
 * Shows one downloaded app icon at a time on a More Apps button and reports each show or hide to
 * its MoreAppsService. InitializeButton sets the location's app list and rewinds the position.
 * Each ShowButton then moves round that list to the next icon whose download succeeded. A tap is
 * passed on to MoreAppsManager.
 */
using UnityEngine;

namespace TelraTia.MoreApps
{
    /// <summary>
    /// The More Apps button of a location. Each time it is shown it takes the next app icon that
    /// has been downloaded; a tap opens More Apps.
    /// </summary>
    public class MoreAppsButton : MonoBehaviour
    {
        [SerializeField]
        private UIButton m_Button = null;
        [SerializeField]
        private Renderer m_IconRenderer = null;

        public MoreAppsService m_MoreAppsService = new MoreAppsService();

        private MoreAppsConfig.LocationEntry m_LocationEntry = MoreAppsConfig.LocationEntry.Empty;
        /// <summary>
        /// Index into the location's Apps of the icon shown. A value of -1 means none yet, so the
        /// next ShowButton starts at the first app.
        /// </summary>
        private int m_CurrentAppIndex = -1;

        public UIButton Button
        {
            get { return m_Button; }
        }

        /// <summary>
        /// Downloaded icons are resampled to this size.
        /// </summary>
        public static Vector2 GetButtonResolution()
        {
            int resolution = MoreAppsManager.Instance.Configuration.StandardImageResolution;
            return new Vector2(resolution, resolution);
        }

        private void Awake()
        {
            if (m_Button != null)
            {
                m_Button.ButtonFiredResponse += OnButtonFired;
            }
        }

        public void InitializeButton(MoreAppsConfig.LocationEntry locationEntry, string location)
        {
            m_LocationEntry = locationEntry;
            m_CurrentAppIndex = -1;
        }

        /// <summary>
        /// The image key of the app shown, empty before any is shown.
        /// </summary>
        public string GetCurrentImage()
        {
            // This also guards against an index left over from a longer list.
            if (m_CurrentAppIndex < 0 || m_CurrentAppIndex >= m_LocationEntry.Apps.Count)
            {
                return string.Empty;
            }
            return m_LocationEntry.Apps[m_CurrentAppIndex];
        }

        public void ShowButton()
        {
            int count = m_LocationEntry.Apps.Count;
            // Tries each app once, starting after the current one and wrapping. With 4 apps and
            // index 2 the order is 3, 0, 1, 2, so the current icon is only kept when no other is
            // ready. An empty list skips the loop.
            for (int i = 1; i <= count; i++)
            {
                int index = (m_CurrentAppIndex + i) % count;
                MoreAppsImageData imageData = MoreAppsImageDownloader.GetImageDataForApp(m_LocationEntry.Apps[index]);
                if (imageData != null && imageData.Result == eDownloadResult.SUCCESS)
                {
                    m_CurrentAppIndex = index;
                    if (m_IconRenderer != null)
                    {
                        // Renderer.material gives this renderer its own material instance, so
                        // other users of the material keep their texture.
                        m_IconRenderer.material.mainTexture = imageData.Image;
                    }
                    gameObject.SetActive(true);
                    SetCurrentStatus(MoreAppsService.eMoreAppsButtonStatus.DISPLAYED);
                    return;
                }
            }
            // HideImmediately then sets HIDDEN, so that is the status the service is left with.
            SetCurrentStatus(MoreAppsService.eMoreAppsButtonStatus.NO_APP_ICONS_FOUND);
            HideImmediately();
        }

        public void Hide()
        {
            HideImmediately();
        }

        public void HideImmediately()
        {
            gameObject.SetActive(false);
            SetCurrentStatus(MoreAppsService.eMoreAppsButtonStatus.HIDDEN);
        }

        public void SetCurrentStatus(MoreAppsService.eMoreAppsButtonStatus status)
        {
            m_MoreAppsService.SetMoreAppsStatus(status);
        }

        private void OnButtonFired()
        {
            MoreAppsManager.Instance.OpenMoreApps();
        }
    }
}
