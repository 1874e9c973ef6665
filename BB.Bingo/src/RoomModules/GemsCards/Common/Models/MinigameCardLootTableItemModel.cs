/*
 * Paytable entry of a minigame card that wraps one payout: tiles with current and old rewards.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MinigameCardLootTableItemModel
    {
        public readonly MinigamePayoutModel Payout;

        public MinigameCardLootTableItemModel(MinigamePayoutModel payout)
        {
            Payout = payout;
        }
    }
}
