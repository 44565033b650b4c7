/*
 * Receives search ad attribution details and the limited ad tracking state as strings and stores
 * them as LandanoTelemetry user properties. Attribution JSON is stored only while the remote flag
 * IsSearchAdAttributesEnabled is on, and each stored batch is sent with UpdateUserProperties.
 * Initialize subscribes to configuration server responses and Clear removes that subscription.
 * Each response received while the flag is on asks Utils.RequestSearchAdAttributionDetails for
 * fresh details, which in this build of Utils only writes a log line.
 */
using TelraTia.JsonUtilities;
using TelraTia.Telemetry;
using UnityEngine;

/// <summary>
/// Behaviour depends on the remote flag LandanoTelemetry.Configuration.IsSearchAdAttributesEnabled,
/// checked both when details arrive and when a configuration response comes in.
/// </summary>
public class SearchAdAttributionDetailsListener : SingletonComponent<SearchAdAttributionDetailsListener>
{
        public void AdAttributionDetailsJson(string attributionJson)
        {
            // An empty string and a disabled flag both fall through to the same log message, so
            // that message does not tell which case happened.
            if (!string.IsNullOrEmpty(attributionJson) && LandanoTelemetry.Configuration.IsSearchAdAttributesEnabled)
            {
                //Iterate the Details Data and add each entry to the User Properties Dictionary
                System.Collections.Hashtable detailsData = LandanoJson.jsonDecode(attributionJson) as System.Collections.Hashtable;
                if (detailsData == null)
                {
                    Debug.Log("Could not decode attributionJason data");
                    return;
                }

                // Exactly one top-level key is accepted, and that key is used as the version. For
                // example, {"v1":{"a":"b"}} sets property a to "b" and iad-attributes-version to
                // "v1". An object with zero or two keys is logged as an unknown format.
                if (detailsData.Count == 1)
                {
                    foreach (System.Collections.DictionaryEntry entry in detailsData)
                    {
                        // A top-level value that is not a nested object, such as a plain string,
                        // is not stored and only logs at the else branch.
                        System.Collections.Hashtable attributionDictionary = entry.Value as System.Collections.Hashtable;
                        if(attributionDictionary != null){
                            // The attribute properties and the version are set before
                            // UpdateUserProperties, so they are sent together in one update.
                            string attributionVersion = entry.Key.ToString();
                            //Iterate the Attribution Data and add each entry to the User Properties Dictionary
                            LandanoTelemetry.SetUserProperties(attributionDictionary);
                            //Set the attribution version
                            LandanoTelemetry.SetUserProperty("iad-attributes-version", attributionVersion);
                            //Send AdAllibution Data to Telemetry
                            LandanoTelemetry.UpdateUserProperties();
                        }else{
                            Debug.Log("Attribution Data is null!");
                        }
                    }
                }
                else
                {
                    Debug.Log("Unknown Search Ad Attribution Data format: " + attributionJson);
                }
            }
            else
            {
                Debug.Log("Attribution Details were null!");
            }
        }
        

        public void UserLimitedAdTracking(string adTrackingLimited)
        {
            // Unlike AdAttributionDetailsJson, this method does not check the remote flag and
            // stores the string exactly as it is given.
            LandanoTelemetry.SetUserProperty("iad-adtracking-limited", adTrackingLimited);
            LandanoTelemetry.UpdateUserProperties();
            
            Debug.Log("SearchAdAttributionDetailsListener: User has limited ad tracking.");
        }

        public override void Clear()
        {
            base.Clear();
            // This removes the handler added in Initialize, so configuration responses no longer
            // trigger requests after Clear.
            LandanoTelemetry.Configuration.ServerResponseReceived -= OnServerResponseReceived;
        }

        protected override void Initialize()
        {
            base.Initialize();
            LandanoTelemetry.Configuration.ServerResponseReceived += OnServerResponseReceived;
        }
        
        private  void OnServerResponseReceived(TelraTia.Configurations.DynamicConfiguration configuration)
        {
            if (LandanoTelemetry.Configuration.IsSearchAdAttributesEnabled)
            {
                // In this build of Utils this call only logs that the feature is available on iOS
                // alone.
                Utils.RequestSearchAdAttributionDetails();
            }
        }
}
