using RescueBots.StoreScene;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.PackDefinitionModule;

namespace RescueBots.Utilities {
    /// <summary>
    /// Holds logic for obtaining information about the item stores
    /// items in the Unity Store (UnityIAP).
    /// </summary>
    public static class StoreUtilities {
        private const string DEBUDGE_TAG = "STORE";
        private const string PRODUCT_NOT_FOUND_MSG = "{0} is not defined in PackDefinition or as a store product.";

        /// <summary>
        /// Runs once, on first use of StoreUtilities, so purchases completed before any member is
        /// touched are not forwarded.
        /// </summary>
        static StoreUtilities() {
            Store.PurchaseSucceeded += OnPurchaseSucceeded;
        }

        public static bool DEBUG_ForceUnlockAll { get; set; }

        public static bool IsPaidUser() {
            return StoreUtility.IsAnyProductPurchased();
        }

        public static bool IsItemPurchased(string itemId) {
            bool isFree = false;
            StoreProduct sProduct = GetStoreProduct(itemId, out isFree);

            // A default or free pack counts as owned even when no store product matches it.
            if (isFree) {
                // No need to check because it's considered purchased.
                return true;
            }

            if (sProduct != null) {
                // Do children products need to each be purchased, or just the parent product?
                bool checkChildren = sProduct.ChildProducts.Count > 0;
                bool isFreeChildProduct;
                foreach (StoreProduct childProduct in sProduct.ChildProducts) {
                    // Only the free flag is used; the returned product is discarded.
                    GetStoreProduct(childProduct.ID, out isFreeChildProduct);
                    checkChildren &= childProduct.IsPurchased || isFreeChildProduct;
                    if (!checkChildren) {
                        break;
                    }
                }

                // Example: parent not bought, child A bought, child B in a free pack, so the item
                // counts as owned.
                return sProduct.IsPurchased || checkChildren;
            } else {
                Debudge.LogWarning(DEBUDGE_TAG, string.Format(PRODUCT_NOT_FOUND_MSG, itemId));
            }

            return false;
        }

        /// <summary>
        /// Returns the number of bots available to the user.
        /// </summary>
        public static int GetNumberOfBotsAvailable() {
            // Each bot enum name is used as the item ID, so a bot counts only if its name matches
            // a pack or store product.
            string[] botHeroNames = System.Enum.GetNames(typeof(GameEnums.eBotType));

            int numAvailable = 0;
            for (int i = 0; i < botHeroNames.Length; ++i) {
                if (IsItemPurchased(botHeroNames[i])) {
                    ++numAvailable;
                }
            }

            return numAvailable;
        }

        /// <summary>
        /// Gets the pack as it is defined in the PackDefinition, first by trying
        /// for a Pack with the given productId as the PackDefinition name, and
        /// then getting a pack where item exists with the given productId.
        /// </summary>
        private static Pack GetPackForItem(string productId) {
            // Pack name lookup comes first; only on no match is the ID searched as an item inside
            // a pack.
            Pack pack = Singleton<PackDefinition>.Instance.GetPack(productId);
            // if there is not a pack for the product id, try and find a pack with
            // the productId as an itemId in response to search returned no matches
            if (pack == null) {
                pack = Singleton<PackDefinition>.Instance.GetPackForItem(productId, false);
            }
            return pack;
        }

        /// <summary>
        /// Gets the StoreProduct associated with the ID from PackDefinition,
        /// Note isFree will be set to true if the product id is the default
        /// pack and also if the pack PurchaseType == Reward.
        /// NOTE: Will pass isFree false if no match in PackDefinition is found
        /// then check for a Store product branching with StoreProduct.ID.
        /// </summary>
        private static StoreProduct GetStoreProduct(string productId, out bool isFree) {
            isFree = false;
            StoreProduct sProduct = null;

            // get the pack from the pack definition since the storeProducts names
            // are tied to the pack definition for ease of defining bundles.
            Pack pack = GetPackForItem(productId);

            // check if the pack is one that contains the productId
            if (pack != null) {
                // isFree is set before the store lookup, so it holds even when GetProduct finds
                // nothing.
                if (pack.IsDefaultPack || pack.IsFree) {
                    isFree = true;
                }
                // get the store product name based on the pack name.
                sProduct = SingletonComponent<Store>.Instance.GetProduct(pack.Name);
            } else {
                // otherwise, just try to try for the product id.
                sProduct = SingletonComponent<Store>.Instance.GetProduct(productId);
            }

            return sProduct;
        }

        #region Event Handlers

        private static void OnPurchaseSucceeded(StoreProduct product) {
            RescueBotsUserProperties.OnPurchaseCompleted(System.Convert.ToSingle(product.Price));

            GameEvents.Fire(StoreEvent.OnPurchaseCompleted, product);
        }

        #endregion

        private static void ParseUnlockedStoreProduct(StoreProduct product) {
            ParseUnlockedPack(product.ID);
            foreach (StoreProduct childProduct in product.ChildProducts) {
                ParseUnlockedStoreProduct(childProduct);
            }
        }

        private static void ParseUnlockedPack(string packId) {
            Pack pack = GetPackForItem(packId);

            if (pack != null) {
            }
        }
    }
}
