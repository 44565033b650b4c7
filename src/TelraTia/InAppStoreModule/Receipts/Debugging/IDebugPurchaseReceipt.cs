using System;
using System.Collections;
using UnityEngine;
using TelraTia.InAppStoreModule.Receipts.Enums;

namespace TelraTia.InAppStoreModule.Receipts.Debugging
{
    /// <summary>
    /// I debug purchase receipt.
    /// </summary>
    public interface IDebugPurchaseReceipt
    {
        /// <summary>
        /// Gets or sets the purchase date.
        /// </summary>
        /// <value>The purchase date.</value>
        DateTime PurchaseDate { get; set;}

        /// <summary>
        /// Gets or sets the product I.
        /// </summary>
        /// <value>The product I.</value>
        string ProductID { get; set; }

        /// <summary>
        /// Gets or sets the transaction I.
        /// </summary>
        /// <value>The transaction I.</value>
        string TransactionID { get; set; }

        /// <summary>
        /// Froms the dictionary.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        void FromDictionary(IDictionary dictionary);

        /// <summary>
        /// Converts to json.
        /// </summary>
        /// <returns>The json.</returns>
        /// <param name="indentLength">Indent length.</param>
        string ToJson(int indentLength = 0);
    }
}
