/*
 * Dashboard showing instructions, rewards and the round as current of max, updated either at once
 * or with an animation.
 */
using System.Threading.Tasks;
using BB.Features.Views.Components;

namespace BB.Features.MetaChallenge.Common.Views.Components
{
    public interface IMetaChallengeDashboardComponent
    {
        IRewardsComponent DashboardRewardsComponent { get; }
        
        void SetInstructionsText(string instructions);
        
        void UpdateRound(int current, int max);

        Task PlayRoundUpdateAnimationAsync(int current, int max);
    }
}
