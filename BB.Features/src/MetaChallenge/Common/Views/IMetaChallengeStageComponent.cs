/*
 * One meta challenge stage. It holds its rewards, shows progress as current of total with a
 * MetaChallengeStageState, and shows a main reward. Progress and main-reward changes, completion
 * and stage change each have an awaited animation.
 */
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.MetaChallenge.Common.Communication.Dto;
using BB.Features.Views.Components;

namespace BB.Features.MetaChallenge.Common.Views
{
    internal interface IMetaChallengeStageComponent
    {
        RewardsComponent RewardsComponent { get; }

        void SetProgress(int current, int total, MetaChallengeStageState state);
        
        /// <summary>
        /// The animated progress takes no state, unlike SetProgress.
        /// </summary>
        Task AnimateProgressAsync(int current, int total);
        
        void SetMainReward(RewardModel mainReward);
        
        Task PlayMainRewardUpdateAnimationAsync(RewardModel newMainReward);

        Task ShowCompleteAnimationAsync();

        Task HideCompleteAnimationAsync();

        Task ChangeStageAnimationAsync();

        Task HideAnimationAsync();
    }
}
