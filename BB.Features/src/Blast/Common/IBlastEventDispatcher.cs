/*
 * Entry point for granting Blast extra picks, described by a RewardModel.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Blast.Common
{
    public interface IBlastEventDispatcher
    {
        void GiveExtraPicks(RewardModel reward);
    }
}
