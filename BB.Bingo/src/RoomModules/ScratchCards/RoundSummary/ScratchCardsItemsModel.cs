/*
 * Immutable pair of an item type and its amount. The states factory builds one from each claimed
 * reward, and one item slot in the summary displays it.
 */
using BB.Features.ScratchCards.Models;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    internal class ScratchCardsItemsModel
    {
        public readonly ScratchCardsItemType Type;
        public readonly long Amount;

        public ScratchCardsItemsModel(ScratchCardsItemType type, long amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
