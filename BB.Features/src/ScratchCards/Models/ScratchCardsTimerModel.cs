/*
 * Wraps one end DateTime, set once in the constructor, with its Kind kept as passed.
 */
using System;

namespace BB.Features.ScratchCards.Models
{
    internal class ScratchCardsTimerModel
    {
        public readonly DateTime DateEnd;

        public ScratchCardsTimerModel(DateTime dateEnd)
        {
            DateEnd = dateEnd;
        }
    }
}
