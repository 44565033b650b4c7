using UnityEngine;
using TelraTia.Diagnostics.Debugging;
using System.Collections;
using System.Collections.Generic;
using TelraTia.InAppStoreModule.Receipts.Debugging.Constants;
using SimpleJSON;

namespace TelraTia.InAppStoreModule.Receipts.Debugging
{
    /// <summary>
    /// I debug app receipt.
    /// </summary>
    public interface IDebugAppReceipt
    {
        /// <summary>
        /// Gets the purchase receipts.
        /// </summary>
        /// <value>The purchase receipts.</value>
        IList<IDebugPurchaseReceipt> PurchaseReceipts { get; }
    }
}
