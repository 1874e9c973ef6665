/*
 * Contract for handing out symbols described by a reward model.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.PickCrab.Common
{
    public interface IPickCrabEventDispatcher
    {
        void GiveSymbols(RewardModel reward);
    }
}
