namespace TelraTia.InAppStoreModule.Receipts.Enums
{
    /// <summary>
    /// I subscription status.
    /// </summary>
    public enum eSubscriptionStatus
    {
        /// <summary>
        /// The non subscribed.
        /// </summary>
        NonSubscribed,

        /// <summary>
        /// The subscribed.
        /// </summary>
        Subscribed,

        /// <summary>
        /// The expired.
        /// </summary>
        Expired,

        /// <summary>
        /// The trial.
        /// </summary>
        Trial,

        /// <summary>
        /// The unknown.
        /// </summary>
        Unknown
    }
}
