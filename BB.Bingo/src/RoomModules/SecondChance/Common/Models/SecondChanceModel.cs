namespace BB.Bingo.RoomModules.SecondChance.Common.Models
{
    public class SecondChanceModel
    {
        public bool IsPurchaseAvailable;
        public bool HasBadgeInfo;
        public int ItemId;
        public int CardsLeft;
        public int NumberShadowCards;

        /// <summary>
        /// Only the two flags are set here, so ItemId, CardsLeft and NumberShadowCards keep their
        /// default of zero.
        /// </summary>
        public static readonly SecondChanceModel Empty = new SecondChanceModel {IsPurchaseAvailable = false, HasBadgeInfo = false};
    }
}
