/*
 * Decides whether the running device counts as internal and keeps the answer in a static flag.
 * UpdateStatus first ensures the network configuration is loaded, then sets the flag from a
 * device-name match or a marker file. If neither matched, the configuration is enabled and the
 * device is reachable over a local network, a coroutine tries each configured host URL and sets
 * the flag on the first 2xx response. The certificate handler for those requests accepts a server
 * only when its public key string equals the configured key. A server response from the
 * configuration reruns UpdateStatus.
 */
using Landano.FileSystem;
using TelraTia.Configurations;
using TelraTia.Utilities;
using System;
using System.Collections;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;

namespace Landano.Hardware
{
    public static class Device
    {
        private const string INTERNAL_DEVICE_FILENAME = "internaldevice.json";       

        private const string INTERNAL_DEVICE = "InternalDevice";

        /// <summary>
        /// This is to check the device name if there is a prefix attached.
        /// </summary>
        private const string INTERNAL_DEVICE_NAME_PREFIX = "landano";
        /// <summary>
        /// Whether the device is internal to the company.
        /// </summary>
        private static bool m_IsInternal = false;
        public static bool IsInternal
        {
            get
            {
                return m_IsInternal;
            }
        }

        /// <summary>
        /// Created once by LoadConfiguration. DownloadInternalFile and the certificate handler both
        /// read it, so it must be loaded before either runs.
        /// </summary>
        private static NetworkConfiguration m_Configuration;
        private static Socket m_Socket;

        /// <summary>
        /// Checks the statuses of things if the device is internal. 
        /// </summary>
        public static void UpdateStatus()
        {
            LoadConfiguration();

            // Recomputed on every call, so a true value set earlier by DownloadInternalFile is
            // replaced by the local checks until the download succeeds again.
            m_IsInternal = HasDeviceNamePrefix(INTERNAL_DEVICE_NAME_PREFIX) || HasInternalDeviceFile();

            if (m_Configuration.Enabled && !m_IsInternal &&
                Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                // Runs on UpdateRunner's instance because a static class cannot start coroutines
                // itself.
                UpdateRunner.Instance.StartCoroutine(DownloadInternalFile());
            }
        }

        public static IEnumerator DownloadInternalFile()
        {
            // URLs are tried in order; a network error or a non-2xx code moves on to the next one.
            // If none succeed, the flag keeps its current value.
            foreach (string url in m_Configuration.HostUrls)
            {
                UnityWebRequest request = UnityWebRequest.Get(url);

                request.certificateHandler =
                    new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();

                yield return request.SendWebRequest();

                if (!request.isNetworkError)
                {
                    // Only the first digit of the status code is checked, so 200 or 204 match
                    // while 301 or 404 do not.
                    if (request.responseCode.ToString().StartsWith("2"))
                    {
                        m_IsInternal = true;
                        Log(INTERNAL_DEVICE, "Network: IsInternal - " + m_IsInternal);
                        break;
                    }
                }
            }
        }

        class AcceptAllCertificatesSignedWithASpecificKeyPublicKey :
            CertificateHandler
        {
            protected override bool ValidateCertificate(byte[] certificateData)
            {
                X509Certificate2 certificate =
                    new X509Certificate2(certificateData);

                // Compares the certificate's public key as a hex string with the configured key
                // using ordinal, case-sensitive equality. Any other certificate makes the request
                // fail.
                return certificate.GetPublicKeyString().Equals(m_Configuration.PublicKey);
            }
        }

        public static void LoadConfiguration()
        {
            // Only the first call creates, subscribes and loads the configuration; later calls do
            // nothing.
            if (m_Configuration == null)
            {
                m_Configuration = ScriptableObject.CreateInstance<NetworkConfiguration>();
                m_Configuration.ServerResponseReceived +=
                    OnServerResponseReceived;
                m_Configuration.Load();
            }
        }

        static void OnServerResponseReceived(DynamicConfiguration configuration = null)
        {
            // Each server response reruns the local checks and, when they fail, possibly the
            // download.
            UpdateStatus();
        }

        static bool HasDeviceNamePrefix(string prefix)
        {
            bool deviceNameMatch = false;

            string deviceName = string.Empty;

            deviceName = Utils.GetDeviceName();

            if (!string.IsNullOrEmpty(deviceName))
            {
                // Matches the prefix anywhere in the name, ignoring case, not only at its start.
                deviceNameMatch = deviceName.IndexOf(prefix, StringComparison.OrdinalIgnoreCase) > -1;
            }
            Log(INTERNAL_DEVICE, "DeviceName : IsInternal - " + deviceNameMatch);

            return deviceNameMatch;
        }

        static bool HasInternalDeviceFile()
        {
            bool hasInternalFile = Utils.HasInternalFile(".LandanoGameFiles", INTERNAL_DEVICE_FILENAME);

            Log(INTERNAL_DEVICE, "InternalFile : " + hasInternalFile);

            return hasInternalFile;
        }

        /// <summary>
        /// The below Logging is based on Debudge.
        /// </summary>
        private static void Log(string tag, string message)
        {
            // Every status message goes through Debudge's error-level call.
            Debudge.LogError(tag, message);
        }  
    }
}
