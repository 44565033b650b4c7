namespace TelraTia.InAppStoreModule.Receipts.Enums
{
    /// <summary>
    /// E subscription length.
    /// </summary>
    public enum eSubscriptionLength
    {
        /// <summary>
        /// Each value is the length in months, so the number can be used directly in date
        /// arithmetic; 0 means no subscription.
        /// </summary>
        NonSubscribed = 0,      /// <summary>
                                /// The subscription1 month.
                                /// </summary>
        Subscription1Month = 1,
        /// <summary>
        /// The subscription2 months.
        /// </summary>
        Subscription2Months = 2,
        /// <summary>
        /// The subscription3 months.
        /// </summary>
        Subscription3Months = 3,
        /// <summary>
        /// The subscription6 months.
        /// </summary>
        Subscription6Months = 6,
        /// <summary>
        /// The subscription9 months.
        /// </summary>
        Subscription9Months = 9,
        /// <summary>
        /// The subscription12 months.
        /// </summary>
        Subscription12Months = 12
    }
}
