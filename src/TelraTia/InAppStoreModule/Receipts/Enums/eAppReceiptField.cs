namespace TelraTia.InAppStoreModule.Receipts.Enums
{
    /// <summary>
    /// I os receipt field.
    /// </summary>
    public enum eAppReceiptField
    {
        /// <summary>
        /// The name of the bundle.
        /// </summary>
        BundleIdentifier,

        /// <summary>
        /// The app version.
        /// </summary>
        AppVersion,

        /// <summary>
        /// The opaque.
        /// </summary>
        OpaqueValue,

        /// <summary>
        /// The sha1 hash.
        /// </summary>
        SHA1Hash,

        /// <summary>
        /// The in app purchase receipt.
        /// </summary>
        InAppPurchaseReceipt,

        /// <summary>
        /// The original application version.
        /// </summary>
        OriginalApplicationVersion,

        /// <summary>
        /// The receipt creation date.
        /// </summary>
        ReceiptCreationDate,

        /// <summary>
        /// The receipt expiration date.
        /// </summary>
        ReceiptExpirationDate
    }
}
