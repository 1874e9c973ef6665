/*
 * Data for the select-card view: the mode, its bundle discounts, a super-boost-round flag and an
 * initial-animation flag.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models
{
    internal class SelectCardDataModel
    {
        public ModeModel Mode;
        public SelectCardBundleDiscountsModel BundlesDiscounts;
        public bool IsSuperBoostRound;
        public bool WithInitialAnimation;
    }
}
