#pragma warning disable 1591

using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

using TelraTia.Extensions;
using TelraTia.InAppStoreModule.Receipts.Debugging;
using TelraTia.InAppStoreModule.Receipts.Debugging.Types;
using TelraTia.JsonUtilities;

/// <summary>
/// Handles the debug mode subscription behaviors.
/// Debug receipts are created for store products and saved to PlayerPrefs.
/// </summary>
public class DebugSubscription : SingletonComponent<DebugSubscription>
{
    //################################
    // Constants
    //################################

    /// <summary>
    /// PlayerPref Key
    /// </summary>
    private const string DEBUG_RECEIPTS_SAVE_KEY = "DebugSubscriptionPurchaseReceipt";

    private const string PRODUCT_ID_PATTERN = @"(?<months>\d+)month(s)?(.trial(?<trialdays>\d+))?";



    //################################
    // Private Members
    //################################

    private IList<IDebugPurchaseReceipt> m_Receipts = new List<IDebugPurchaseReceipt>();


    //################################
    // Nested
    //################################

    /// <summary>
    /// Cached group/named expression identifiers.
    /// </summary>
    private static class DurationGroupNames
    {
        public const string DAYS = "days";
        public const string HOURS = "hours";
        public const string MINUTES = "minutes";
        public const string MONTHS = "months";
        public const string SECONDS = "seconds";
        public const string YEARS = "years";
    }


    //################################
    // Public Properties
    //################################

    public IList<IDebugPurchaseReceipt> Receipts
    {
        get
        {
            return m_Receipts;
        }
    }

    public bool HasReceipts
    {
        get
        {
            return m_Receipts != null &&
                m_Receipts.Count > 0;
        }
    }


    //################################
    // Public Methods
    //################################
    
    protected override void Initialize()
    {
        IDebugPurchaseReceipt purchaseReceipt = LoadPurchaseReceipt();
        if (purchaseReceipt != null)
        {
            m_Receipts.Add(purchaseReceipt);
            RefreshSubscriptionStatus();
        }
    }

    public void Subscribe(string productID) 
    {
        AddReceipt(productID);

        RefreshSubscriptionStatus();

        if (m_Receipts != null &&
            m_Receipts.Count > 0)
        {
            SavePurchaseReceipt(m_Receipts[0]);
        }
    }

    public void Unsubscribe() 
    {
        ClearReceipts();

        RefreshSubscriptionStatus();
    }

    //################################
    // Private Methods
    //################################
    private static IDebugPurchaseReceipt CreatePurchaseReceipt(string productID)
    {
        IDebugPurchaseReceipt output = null;
        if (!InAppStore.IsInstanceNull)
        {
            InAppStoreProduct product = InAppStore.Instance.GetProduct(productID);
            if (product != null)
            {
                string subscriptionID = product.ProductId;
                if (!string.IsNullOrEmpty(subscriptionID))
                {
                    IDictionary keyValues = new Dictionary<string, object>();
                    SerializableDateTime purchaseDate = new SerializableDateTime(System.DateTime.Now);
                    keyValues.Add("ProductID", subscriptionID);
                    keyValues.Add("TransactionID", subscriptionID);
                    keyValues.Add("PurchaseDate", purchaseDate.ToString());
                    keyValues.Add("PackageName", string.Empty);
                    keyValues.Add("PurchaseState", GooglePlayDebugPurchaseReceipt.eGooglePurchaseState.Purchased);
                    keyValues.Add("PurchaseToken", string.Empty);
                    output = InstantiatePurchaseReceipt();
                    output.FromDictionary(keyValues);
                }
            }
        }
        return output;
    }

    private static IDebugPurchaseReceipt InstantiatePurchaseReceipt()
    {
        IDebugPurchaseReceipt temp = null;

        // Only iOS and Android are setup to be receipted for IAP
#if UNITY_IOS || UNITY_IPHONE
		temp = new iTunesDebugPurchaseReceipt();
#else	//Android by default
        temp = new GooglePlayDebugPurchaseReceipt();
#endif

        return temp;
    }

    private static IDebugPurchaseReceipt LoadPurchaseReceipt()
    {
        IDebugPurchaseReceipt output = null;
        string data = PlayerPrefs.GetString(DEBUG_RECEIPTS_SAVE_KEY, null);
        if (!string.IsNullOrEmpty(data))
        {
            Hashtable hashTable = data.hashtableFromJson();
            if (hashTable != null)
            {
                output = InstantiatePurchaseReceipt();
                output.FromDictionary(hashTable);
            }
        }
        return output;
    }

    private static void SavePurchaseReceipt(IDebugPurchaseReceipt receipt)
    {
        if (receipt != null)
        {
            string data = receipt.ToJson(0);
            PlayerPrefs.SetString(DEBUG_RECEIPTS_SAVE_KEY, data);
        }
    }

    private static System.TimeSpan ParseDurations(string productID, string pattern, string groupNamePrefix = "")
    {
        System.TimeSpan output = new System.TimeSpan();
        if (!string.IsNullOrEmpty(productID))
        {
            Regex regex = new Regex(pattern);
            Match match = regex.Match(productID);
            if (match.Success)
            {
                var groups = match.Groups;

                //If group did not match, use 0
                string yearsGroupName = groupNamePrefix + DurationGroupNames.YEARS;
                Group yearsGroup = groups[yearsGroupName];
                int years = (yearsGroup.Success ? int.Parse(yearsGroup.Value) : 0);

                string monthsGroupName = groupNamePrefix + DurationGroupNames.MONTHS;
                Group monthsGroup = groups[monthsGroupName];
                int months = (monthsGroup.Success ? int.Parse(monthsGroup.Value) : 0);

                string daysGroupName = groupNamePrefix + DurationGroupNames.DAYS;
                Group daysGroup = groups[daysGroupName];
                int days = (daysGroup.Success ? int.Parse(daysGroup.Value) : 0);

                string hoursGroupName = groupNamePrefix + DurationGroupNames.HOURS;
                Group hoursGroup = groups[hoursGroupName];
                int hours = (hoursGroup.Success ? int.Parse(hoursGroup.Value) : 0);

                string minutesGroupName = groupNamePrefix + DurationGroupNames.MINUTES;
                Group minutesGroup = groups[minutesGroupName];
                int minutes = (minutesGroup.Success ? int.Parse(minutesGroup.Value) : 0);

                string secondsGroupName = groupNamePrefix + DurationGroupNames.SECONDS;
                Group secondsGroup = groups[secondsGroupName];
                int seconds = (secondsGroup.Success ? int.Parse(secondsGroup.Value) : 0);

                output = new System.TimeSpan((365 * years) + (30 * months) + days, hours, minutes, seconds);
            }
        }
        return output;
    }

    private static void RefreshSubscriptionStatus()
    {
        if (!InAppStore.IsInstanceNull)
        {
        }
    }

    private void AddReceipt(string productID)
    {
        IDebugPurchaseReceipt newReceipt = CreatePurchaseReceipt(productID);
        if (m_Receipts != null &&
            newReceipt != null)
        {
            m_Receipts.Add(newReceipt);
        }
    }

    private void ClearReceipts()
    {
        if (m_Receipts != null)
        {
            m_Receipts.Clear();
        }
        PlayerPrefs.DeleteKey(DEBUG_RECEIPTS_SAVE_KEY);
    }

    #pragma warning restore 1591
}
