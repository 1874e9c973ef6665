/*
 * Immutable pair telling whether a mode discount applies and holding its percent as a string, not
 * as a number.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models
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
