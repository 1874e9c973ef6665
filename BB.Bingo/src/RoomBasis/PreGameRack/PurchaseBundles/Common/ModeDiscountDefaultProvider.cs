/*
 * Default discount provider that reports itself inactive and returns an empty, non-null array, so
 * callers can iterate the result without a null check.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common
{
    internal class ModeDiscountDefaultProvider : IModeDiscountProvider
    {
        public ModeDiscountModel[] GetModeDiscounts()
        {
            return new ModeDiscountModel[0];
        }
        
        public bool IsActive => false;
    }
}
