/*
 * Exposes whether a provider is active and the mode discounts it offers.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common
{
    internal interface IModeDiscountProvider
    {
        bool IsActive { get; }

        ModeDiscountModel[] GetModeDiscounts();
    }
}
