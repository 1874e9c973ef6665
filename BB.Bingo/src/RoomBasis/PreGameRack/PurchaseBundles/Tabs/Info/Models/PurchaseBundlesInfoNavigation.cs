/*
 * Info page navigation styles; Undefined is zero and therefore the default value.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Models {
    public enum PurchaseBundlesInfoNavigation {
        Undefined,
        Arrows,
        Dots
    }
}
