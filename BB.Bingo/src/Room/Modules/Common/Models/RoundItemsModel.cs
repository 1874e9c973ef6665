/*
 * Per-mode, per-bundle item amount for a round, filled by RoundItemsModelConverter from
 * ItemsOnCardsDto. PromoAmountActive is true whenever an old amount exists, even if it is 0. Note
 * that the constructor takes modeId before bundleId.
 */
namespace BB.Bingo.Room.Modules.Common.Models
{
    public class RoundItemsModel
    {
        public readonly int BundleId;
        public readonly int ModeId;
        public readonly int ItemsAmountCurrent;
        public readonly int? ItemsAmountOld;
        public readonly bool ItemsAmountAvailable;

        public bool PromoAmountActive => ItemsAmountOld.HasValue;

        public RoundItemsModel(int modeId, int bundleId, int itemsAmountCurrent, int? itemsAmountOld, bool itemsAmountAvailable)
        {
            ModeId = modeId;
            BundleId = bundleId;
            ItemsAmountCurrent = itemsAmountCurrent;
            ItemsAmountOld = itemsAmountOld;
            ItemsAmountAvailable = itemsAmountAvailable;
        }
    }
}
