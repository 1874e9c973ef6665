/*
 * Declares an event that carries a bingo round reward model when one is added.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public interface IBingoRoundsEventsProducer
    {
        event Action<RewardModel> Added;
    }
}
