/*
 * Exposes the current available card type and the integer balance, with one event for each that
 * carries the new value.
 */
using System;
using BB.Features.ScratchCards.Models;

namespace BB.Features.ScratchCards.Common
{
    public interface IScratchCardsEventProducer
    {
        event Action<ScratchCardsCardType> AvailableCardChanged;
        event Action<int> BalanceUpdated;

        ScratchCardsCardType AvailableCardType { get; }
        int Balance { get; }
    }
}
