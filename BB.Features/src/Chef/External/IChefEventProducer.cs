/*
 * Subscriber side of chef events: handlers receive reward arrays for ingredient, pantry pass and
 * extra dish events, and parameterless calls for lobby processing, opening the pantry pass, and
 * watering multipliers.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External
{
    public interface IChefEventProducer
    {
        // Events
        event Action<RewardModel[]> IngredientsClaimed;
        event Action LobbyProcessingRequested;
        event Action<RewardModel[]> PantryPassClaimed;
        event Action OpenPantryPassRequested;
        event Action WateringMultiplierReceived;
        event Action<RewardModel[]> ExtraDishLimitedRewardReceived;
    }
}
