/*
 * Declares an internal, synchronous command that fills a rewards component from any sequence of
 * reward models, with no cancellation or labels.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;

namespace BB.Features.Rewards.Command
{
    internal interface ISimpleSetupRewardsCommand
    {
        void Execute(IRewardsComponent rewardsComponent, IEnumerable<RewardModel> rewards);
    }
}
