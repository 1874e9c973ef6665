/*
 * A loot-table entry that carries exactly one payout model.
 */
namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsLootTableItemModel
    {
        public readonly ScratchCardsPayoutModel Payout;

        public ScratchCardsLootTableItemModel(ScratchCardsPayoutModel payout)
        {
            Payout = payout;
        }
    }
}
