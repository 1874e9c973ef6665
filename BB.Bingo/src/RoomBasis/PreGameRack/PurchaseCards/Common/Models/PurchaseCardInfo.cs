/*
 * A plain field bag describing one card purchase option, passed in arrays to the view's FillCards.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models
{
    public class PurchaseCardInfo
    {
        public int Count;
        public int OriginCost;
        public int TotalCost;
        public bool IsSale;
        public bool IsFreeCard;
    }
}
