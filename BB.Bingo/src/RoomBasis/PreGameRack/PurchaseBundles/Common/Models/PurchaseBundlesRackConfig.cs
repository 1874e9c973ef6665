/*
 * Counts of explanation videos, booster pages and common pages, plus the navigation model, for the
 * purchase-bundles rack.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models
{
    public class PurchaseBundlesRackConfig
    {
        public int ExplanationVideosCount;
        public int BoostersPagesCount;
        public int CommonPagesCount;

        public PurchaseBundlesInfoNavigation Navigation;
    }
}
