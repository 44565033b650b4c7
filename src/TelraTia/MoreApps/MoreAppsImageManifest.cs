using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using TelraTia.JsonUtilities;
using TelraTia.Telemetry;

using UnityEngine;
using UnityEngine.Networking;

namespace TelraTia.MoreApps
{
    public static class MoreAppsImageManifest
    {  
        const string MORE_APPS_MANIFEST_FILE = "MoreAppsImageManifest.json";    
        const string HEADER_LAST_MODIFIED = "Last-Modified";
        const string HEAD_METHOD = "HEAD";

        const string ERROR_KEY = "Error";
        const string ERROR_DETAILS_KEY = "ErrorDetails";
        const string STORAGE_ERROR_EVENT_NAME                   = "MoreAppsImageDiskWriteFail";
        const string STORAGE_FULL_PARAM                         = "DiskFull";

        private static Hashtable m_ImageManifestTable = new Hashtable();
        private static JSONFile m_ManifestJson;
        private static string m_MoreAppsImageManifestPath;
        private static bool m_ShouldUseCachedImages = false;

        public static bool ShouldUseCachedImages
        {
            get
            {
                return m_ShouldUseCachedImages;
            }
        }

        public static void LoadDownloadedManifest()
        {
            m_MoreAppsImageManifestPath = Path.Combine(MoreAppsImageDownloader.BASE_PATH, MORE_APPS_MANIFEST_FILE);
            try
            {
                Directory.CreateDirectory(MoreAppsImageDownloader.BASE_PATH);
                m_ManifestJson = ScriptableObject.CreateInstance<JSONFile>();
                if (!File.Exists(m_MoreAppsImageManifestPath))
                {
                    File.Create(m_MoreAppsImageManifestPath).Dispose();
                }
                else
                {
                    m_ManifestJson.Initialize(m_MoreAppsImageManifestPath);
                    m_ImageManifestTable = (LandanoJson.jsonDecode(m_ManifestJson.ToJson()) as Hashtable) ?? new Hashtable();
                    if (!m_ManifestJson.ToJson().isValidJson())
                    {
                        File.Delete(m_MoreAppsImageManifestPath);
                    }                    
                }
            }
            catch (IOException e)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add(ERROR_KEY, STORAGE_FULL_PARAM);
                parameters.Add(ERROR_DETAILS_KEY, e.ToString());

                LandanoTelemetry.LogDebug(STORAGE_ERROR_EVENT_NAME, parameters);
            }
        }

        public static IEnumerator FetchHTTPMetadata(string imageKey)
        {
            m_ShouldUseCachedImages = false;
            string uri = MoreAppsImageDownloader.GetImageDataForApp(imageKey).Url;
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(uri);
                    request.method = HEAD_METHOD;
                    yield return request.SendWebRequest();
                    #if UNITY_2017_2_OR_NEWER
                    bool requestHadError = request.isNetworkError;
                    #else
                    bool requestHadError = request.isError;
                    #endif
                    bool didErrorOccur = requestHadError ||
                                         !string.IsNullOrEmpty(request.error) ||
                                         !request.responseCode.ToString().StartsWith("2", StringComparison.Ordinal);
                    if (!didErrorOccur)
                    {
                double serverTimestamp = MoreAppsUtils.GetUnixTimestamp(request.GetResponseHeader(HEADER_LAST_MODIFIED));
                double savedTimestamp = m_ManifestJson.GetDoubleValue(imageKey, 0);
                if (serverTimestamp > savedTimestamp)
                {
                    if (m_ImageManifestTable.Contains(imageKey))
                    {
                        m_ImageManifestTable[imageKey] = serverTimestamp;
                    }
                    else
                    {
                        m_ImageManifestTable.Add(imageKey, serverTimestamp);
                    }
                }
                else
                {
                    m_ShouldUseCachedImages = true;
                }
            }
            request.Dispose();
            request = null;
        }

        public static void SaveManifestToDisk()
        {
            string[] keys = new string[m_ImageManifestTable.Keys.Count];
            m_ImageManifestTable.Keys.CopyTo(keys, 0);
            foreach (var key in keys)
            {
                var data = MoreAppsImageDownloader.GetImageDataForApp(key);
                if (data != null && data.Result != eDownloadResult.SUCCESS)
                {
                    m_ImageManifestTable.Remove(key);
                }
            }
            File.WriteAllText(m_MoreAppsImageManifestPath, LandanoJson.jsonFormat(m_ImageManifestTable.toJson()));
            m_ShouldUseCachedImages = false;
        }
    }
}
