namespace TelraTia.InAppStoreModule.Receipts.Enums
{
    /// <summary>
    /// E in app purchase receipt field.
    /// </summary>
    public enum eInAppPurchaseReceiptField
    {
        /// <summary>
        /// The quantity.
        /// </summary>
        Quantity,
        
        /// <summary>
        /// The product identifier.
        /// </summary>
        ProductIdentifier,
        
        /// <summary>
        /// The transaction identifier.
        /// </summary>
        TransactionIdentifier, 
        
        /// <summary>
        /// The original transaction identifier.
        /// </summary>
        OriginalTransactionIdentifier,
        
        /// <summary>
        /// The purchase date.
        /// </summary>
        PurchaseDate,
        
        /// <summary>
        /// The original purchase date.
        /// </summary>
        OriginalPurchaseDate,
        
        /// <summary>
        /// The subscription expiration date.
        /// </summary>
        SubscriptionExpirationDate,
        
        /// <summary>
        /// The cancellation date.
        /// </summary>
        CancellationDate,
        
        /// <summary>
        /// The web order line item ID.
        /// </summary>
        WebOrderLineItemID
    }
}
