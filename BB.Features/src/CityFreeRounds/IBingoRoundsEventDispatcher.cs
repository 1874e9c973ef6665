/*
 * Declares the entry point that hands out a bingo round reward model.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public interface IBingoRoundsEventDispatcher
    {
        void Give(RewardModel model);
    }
}
