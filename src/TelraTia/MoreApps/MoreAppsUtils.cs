using System;
using System.Globalization;
using System.IO;

using UnityEngine;

namespace TelraTia.MoreApps
{
	public static class MoreAppsUtils
	{
        /// <summary>
        /// Loads Texture from Disk
        /// </summary>
        /// <returns>The texture from disk.</returns>
        /// <param name="file">File.</param>
        public static Texture2D LoadTextureFromDisk(string file)
        {
            int width = 0, height = 0;
            byte[] fileData = File.ReadAllBytes(file);
            TextureFormat texFormat = TextureFormat.RGB565;
            // Files whose path contains "mask" load as single-channel alpha; everything else as
            // RGB565.
            if (file.ToLower().Contains("mask"))
            {
                texFormat = TextureFormat.Alpha8;
            }
            // The zero size is a placeholder; LoadImage resizes the texture to the decoded image.
            Texture2D texture = new Texture2D(width, height, texFormat, false);
            texture.LoadImage(fileData);
            fileData = null;
            return texture;
        }

        /// <summary>
        /// Gets the unix timestamp.
        /// </summary>
        /// <returns>The unix timestamp.</returns>
        public static double GetUnixTimestamp()
        {
            var epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (DateTime.UtcNow - epochStart).TotalSeconds;
        }

        /// <summary>
        /// Gets the unix timestamp from a date string.
        /// </summary>
        /// <returns>The unix timestamp.</returns>
        public static double GetUnixTimestamp(string value)
        {
            // Parses as UTC (strings without a zone are taken as UTC) and subtracts the epoch.
            return (DateTime.Parse(value, null, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal) - new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified)).TotalSeconds;
        }

        public static T GetComponentInObject<T>(GameObject obj)
        {
            T scriptRef = obj.GetComponent<T>();
            // A missing component is logged but still returns the default value, so callers must
            // check it.
            if (scriptRef == null)
                Debudge.LogException(new Exception("Cannot find component"));
            return scriptRef;
        }
    }   
}
