/*
 * Accepts a new available card type and a new integer balance.
 */
using BB.Features.ScratchCards.Models;

namespace BB.Features.ScratchCards.Common
{
    public interface IScratchCardsDataUpdater
    {
        void UpdateAvailableCardType(ScratchCardsCardType cardType);
        void UpdateBalance(int value);
    }
}
