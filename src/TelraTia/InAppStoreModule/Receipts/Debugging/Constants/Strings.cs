namespace TelraTia.InAppStoreModule.Receipts.Debugging.Constants
{
    /// <summary>
    /// Strings.
    /// </summary>
    static class Strings
    {
        /// <summary>
        /// The name of the module.
        /// </summary>
        public const string MODULE_NAME = "InAppStore";

        /// <summary>
        /// The configurations resource path.
        /// </summary>
        public const string BASE_CONFIG_RESOURCE_PATH = "DynamicConfigs/" + MODULE_NAME + "/";

        /// <summary>
        /// The base scriptable object path.
        /// </summary>
        public const string BASE_MENU_PATH = "ScriptableObjects/" + MODULE_NAME + "/";

        /// <summary>
        /// The receipt debug configuration path.
        /// </summary>
        public const string DEBUG_RECEIPT_MENU_PATH = BASE_MENU_PATH + "Receipts/";

        /// <summary>
        /// The receipt debug resource path.
        /// </summary>
        public const string DEBUG_RECEIPT_RESOURCE_PATH = BASE_CONFIG_RESOURCE_PATH + "Receipts/";
    }
}
