/*
 * The kinds of store event passed to GameEvents.Fire.
 */
namespace RescueBots.StoreScene {
    public enum StoreEvent {
        OnPurchaseCompleted
    }
}
