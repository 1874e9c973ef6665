/*
 * Builds a LevelUpPopupModel from the level reward and a read-only collection of rewards.
 */
using System.Collections.Generic;
using BB.Features.LevelUp.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.LevelUp.Infrastructure
{
    internal interface ILevelUpPopupModelFactory
    {
        LevelUpPopupModel Create(RewardModel levelReward, IReadOnlyCollection<RewardModel> rewards);
    }
}
