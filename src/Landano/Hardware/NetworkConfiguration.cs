/*
 * Holds a network settings block made of an enabled flag, a public key string and a list of host
 * URLs. Each value starts as a built-in default, and LoadFromJsonFile replaces it from the values
 * of a JSON file. The class supplies its base class with the key "LocalNetwork", reports caching
 * as off, and exposes the settings read-only.
 */
namespace Landano.Hardware
{
   using System.Collections.Generic;
   using System.Collections;

   using TelraTia.Extensions;
   using TelraTia.Configurations.Filtering;
   using TelraTia.JsonUtilities;

   using UnityEngine;

   public class NetworkConfiguration : FilterableConfiguration
   {
      #region Keys
      private static class Keys
      {
         public const string PUBLIC_KEY = "PublicKey";
         public const string ENABLED = "Enabled";
         public const string HOST_URLS = "HostUrls";
      }
      #endregion
      #region Defaults
      private static class Defaults
      {
         /// <summary>
         /// Hex text used as PublicKey when the file gives no value for it.
         /// </summary>
         public const string PUBLIC_KEY =
            "30818902818100CA3B0029E661EB1970BBDDBC04A97FEFDAA7750AD4DCBCBEB0AAE1F23E120CF7DE8B0643CDDACA3E0A412960DAF25F360CA4C8152B02C44ACE8EB5AD68F027F8F0CC37AC51CFCF72F15B08A683CDA07478D699F0EDC70CF6C7E035065B13F3365B678412EED89C8D9C79523FD562F462AA5356FDBA581D3C9DD37A5783E9C7710203010001";
         public const bool ENABLED = true;

         public static readonly List<string> HOST_URLS = new List<string>
            {
               "https://www.internal-host.example/internaldevice.json",
               "https://203.0.113.90/internaldevice.json"
            };

      }
      #endregion
      private const string CONFIG_FILENAME = "LocalNetwork";


      private bool m_Enabled = Defaults.ENABLED;
      /// <summary>
      /// Starts out pointing at the shared static default list, which is why HostUrls hands out
      /// only a read-only wrapper.
      /// </summary>
      private List<string> m_HostUrls = Defaults.HOST_URLS;
      private string m_PublicKey = Defaults.PUBLIC_KEY;


      public NetworkConfiguration()
      {
      }
      public bool Enabled
      {
         get { return m_Enabled; }
      }

      public string PublicKey
      {
         get { return m_PublicKey; }
      }

      public ICollection<string> HostUrls
      {
         get
         {
            // The wrapper reads through to the current list, so callers can neither add nor remove
            // entries.
            return m_HostUrls.AsReadOnly();
         }
      }

      protected override string Key
      {
         get { return CONFIG_FILENAME; }
      }

      protected override bool IsCacheEnabled
      {
         get { return false; }
      }

      protected override void LoadFromJsonFile(TelraTia.JsonUtilities.JSONFile jsonFile)
      {
         // A null or empty file leaves all three defaults in place. Within a file, each missing
         // key falls back to its own default through GetValue.
         if (jsonFile != null && jsonFile.Values.Count > 0)
         {
            Hashtable obj = jsonFile.Values;

            if (obj != null)
            {
               m_Enabled = obj.GetValue<bool>(Keys.ENABLED, Defaults.ENABLED);
               m_PublicKey = obj.GetValue<string>(Keys.PUBLIC_KEY, Defaults.PUBLIC_KEY);
               // HostUrls must be a JSON array, stored as an ArrayList, for this cast to succeed;
               // when the key is absent the previous list is kept.
               ArrayList hostUrls = (ArrayList)obj[Keys.HOST_URLS];

               if (hostUrls != null)
               {
                  m_HostUrls = hostUrls.ToList<string>();
               }
            }
         }
      }
   }
}
