/*
 * Converts the card discount info into per-mode discount models and returns none while the
 * discount is inactive.
 */
using BB.Utils;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    class CardModeDiscountProvider : IModeDiscountProvider
    {
        private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;

        public CardModeDiscountProvider(ICardDiscountInfoProvider cardDiscountInfoProvider)
        {
            _cardDiscountInfoProvider = cardDiscountInfoProvider;
        }

        public bool IsActive => _cardDiscountInfoProvider.IsActive;
        public ModeDiscountModel[] GetModeDiscounts()
        {
            if (!IsActive)
            {
                // An empty array rather than null lets callers iterate without checking.
                return System.Array.Empty<ModeDiscountModel>();
            }

            // Produces one model for each mode badge settings entry, built from its
            // BffWidgetAvailable flag and ModeWidgetPercent value.
            return _cardDiscountInfoProvider.InfoModel.ModeBadgeSettingsModels.SelectArray(
                r => new ModeDiscountModel(r.BffWidgetAvailable, r.ModeWidgetPercent));
        }
    }
}
