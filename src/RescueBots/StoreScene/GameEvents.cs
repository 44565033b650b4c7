using System;
using TelraTia.UnityIAP.Products;

namespace RescueBots.StoreScene {
    /// <summary>
    /// The game's store events, for whoever listens to them.
    /// </summary>
    public static class GameEvents {
        public static event Action<StoreEvent, StoreProduct> StoreEventFired;

        public static void Fire(StoreEvent storeEvent, StoreProduct product) {
            if (StoreEventFired != null) {
                StoreEventFired(storeEvent, product);
            }
        }
    }
}
