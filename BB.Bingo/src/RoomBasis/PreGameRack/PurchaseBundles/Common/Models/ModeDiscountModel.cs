/*
 * Immutable pair of whether a mode discount is offered and its percent, kept as a display string
 * exactly as passed in.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models
{
    public class ModeDiscountModel
    {
        public readonly bool ModeDiscountAvailable;
        public readonly string ModeDiscountPercent;

        public ModeDiscountModel(bool modeDiscountAvailable, string modeDiscountPercent)
        {
            ModeDiscountAvailable = modeDiscountAvailable;
            ModeDiscountPercent = modeDiscountPercent;
        }
    }
}
