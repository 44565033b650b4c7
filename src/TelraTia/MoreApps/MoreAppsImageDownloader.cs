using System.Collections;
using System.Collections.Generic;
using System.IO;

using TelraTia.Telemetry;

using UnityEngine;
using UnityEngine.Networking;

namespace TelraTia.MoreApps
{
    public static class MoreAppsImageDownloader
    {
        static Dictionary<string, MoreAppsImageData> m_ImagesInfo = new Dictionary<string, MoreAppsImageData>();
        
        const string SERVER_BASE_URL                            = "https://cdn.example/CachedMoreApps/";
        const string IMAGE_EXTENSION                            = ".png";
        public static string BASE_PATH                          = Path.Combine(Application.temporaryCachePath, "CachedMoreApps");
        const string ROOT_DIRECTORY                             = "CachedMoreApps";

        const string FILE_CREATION_TIMESTAMP_KEY                = "FileCreationTimeStamp";
        const int SECONDS_IN_HOUR                               = 3600;
        const double ONE_MB_IN_BYTES                            = 1048576.0;

        const string ERROR_KEY                                  = "Error";
        const string ERROR_CODE_KEY                             = "ErrorCode";
        const string ERROR_FILENAME_KEY                         = "Filename";
        const string DOWNLOAD_ERROR_EVENT_NAME                  = "MoreAppsImageDownloadFailed";
        const string STORAGE_ERROR_EVENT_NAME                   = "MoreAppsImageDiskWriteFail";
        const string STORAGE_FULL_PARAM                         = "DiskFull";

        public const string BUTTON_NAME = "button";
        public const string MASK_NAME = "mask";
        public const string OUTLINE_NAME = "outline";
        
        public static int GetNumberOfAvailableAppIcons()
        {
            int count = 0;
            foreach (var item in m_ImagesInfo)
            {
                if (item.Value.Filename.Contains(BUTTON_NAME) && item.Value.Result == eDownloadResult.SUCCESS)
                {
                    count++;
                }
            }
            return count;
        }

        public static IEnumerator DownloadImages(System.Action callback)
        {
            MoreAppsImageManifest.LoadDownloadedManifest();
            List<string> keys = new List<string>(m_ImagesInfo.Keys);
            foreach (var imageDataKey in keys)
            {
                if (m_ImagesInfo[imageDataKey].Result != eDownloadResult.SUCCESS)
                {
                    string directoryPath = Path.Combine(BASE_PATH, imageDataKey);
                    string file = Path.Combine(directoryPath,
                                               m_ImagesInfo[imageDataKey].Filename);
                    string uri = m_ImagesInfo[imageDataKey].Url;

                    yield return MoreAppsImageManifest.FetchHTTPMetadata(imageDataKey);
                    if (MoreAppsImageManifest.ShouldUseCachedImages && File.Exists(file))
                    {
                        m_ImagesInfo[imageDataKey].Image = MoreAppsUtils.LoadTextureFromDisk(file);
                        m_ImagesInfo[imageDataKey].Result = eDownloadResult.SUCCESS;
                        continue;
                    }
                    
                    UnityWebRequest request = UnityWebRequestTexture.GetTexture(uri);
                    yield return request.SendWebRequest();
                    while (!request.isDone)
                    {
                        yield return null;
                    }
                    #if UNITY_2017_2_OR_NEWER
                    bool requestHadError = request.isNetworkError;
                    #else
                    bool requestHadError = request.isError;
                    #endif
                    bool didErrorOccur = requestHadError ||
                                         !string.IsNullOrEmpty(request.error) ||
                                         !request.responseCode.ToString().StartsWith("2", System.StringComparison.Ordinal);
                    if (!didErrorOccur)
                    {
                        byte[] textureData;
                        Texture2D texture;
                        
                        textureData = request.downloadHandler.data;
                        texture = m_ImagesInfo[imageDataKey].Image;
                        texture.LoadImage(textureData);
                        if (texture != null)
                        {
                            texture.wrapMode = TextureWrapMode.Clamp;
                            texture = BicubicFiltering.SampleBicubic(texture, MoreAppsButton.GetButtonResolution());
                            m_ImagesInfo[imageDataKey].Image = texture;
                            m_ImagesInfo[imageDataKey].Result = eDownloadResult.SUCCESS;
                            double preciseDiskSpace = Utils.GetPreciseDeviceFreeSpace() * ONE_MB_IN_BYTES;
                            if (preciseDiskSpace > request.downloadedBytes)
                            {
                                SaveImagesToDisk(m_ImagesInfo[imageDataKey], imageDataKey);
                            }
                            else
                            {
                                var parameters = new Dictionary<string, string>();
                                parameters.Add(ERROR_KEY, STORAGE_FULL_PARAM);
                                parameters.Add(ERROR_FILENAME_KEY, m_ImagesInfo[imageDataKey].Url);

                                LandanoTelemetry.LogDebug(STORAGE_ERROR_EVENT_NAME, parameters);
                            }
                        }
                    }
                    else
                    {
                        m_ImagesInfo[imageDataKey].Result = eDownloadResult.ERROR;
                        var parameters = new Dictionary<string, string>();
                        parameters.Add(ERROR_KEY, request.error);
                        parameters.Add(ERROR_CODE_KEY, request.responseCode.ToString());
                        parameters.Add(ERROR_FILENAME_KEY, m_ImagesInfo[imageDataKey].Url);

                        LandanoTelemetry.LogDebug(DOWNLOAD_ERROR_EVENT_NAME, parameters);
                    }
                    request.Dispose();
                    request = null;
                }
            }
            if (callback != null)
            {
                callback();
            }
        }

        public static MoreAppsImageData GetImageDataForApp(string key)
        {
            return m_ImagesInfo.ContainsKey(key) ? m_ImagesInfo[key] : null;
        }

        public static void AddImageRequest(string key)
        {
            string filenameWithExtension = BUTTON_NAME;
            if (key.ToLower().Contains(MASK_NAME))
                filenameWithExtension = MASK_NAME;
            else if (key.ToLower().Contains(OUTLINE_NAME))
                filenameWithExtension = OUTLINE_NAME;
            filenameWithExtension += IMAGE_EXTENSION;
            if (!m_ImagesInfo.ContainsKey(key))
            {
                string url = Path.Combine(SERVER_BASE_URL + key, filenameWithExtension);
                MoreAppsImageData newImageData = new MoreAppsImageData(new Texture2D(0, 0, TextureFormat.ARGB32, false),
                                                                       eDownloadResult.NONE,
                                                                       url,
                                                                       filenameWithExtension);
                m_ImagesInfo.Add(key, newImageData);
            }
        }

        public static bool HasUnProcessedRequest()
        {
            bool hasUnprocessedRequest = false;
            foreach (var item in m_ImagesInfo)
            {
                if (item.Value.Result == eDownloadResult.NONE)
                {
                    hasUnprocessedRequest = true;
                    break;
                }
            }
            return hasUnprocessedRequest;
        }
        
        static void SaveImagesToDisk(MoreAppsImageData imagedata, string path)
        {
            //Save to disk.
            string directoryPath = Path.Combine(BASE_PATH,
                                                path);
            Directory.CreateDirectory(directoryPath);
            File.WriteAllBytes(Path.Combine(directoryPath, imagedata.Filename), imagedata.Image.EncodeToPNG());
            SaveManager.Instance.Save(FILE_CREATION_TIMESTAMP_KEY + imagedata.Url, MoreAppsUtils.GetUnixTimestamp().ToString());
            MoreAppsImageManifest.SaveManifestToDisk();
        }
    }
}
