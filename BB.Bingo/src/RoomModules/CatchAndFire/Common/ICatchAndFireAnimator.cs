/*
 * Declares the awaitable animation sequences of the mini-game: the path flow and the final flow of
 * a level, collecting milestone rewards and final milestone additional rewards into a tier content
 * view, and flying a pre-round item into the progress widget. Every method returns a Task and
 * takes a CancellationToken, so callers await each sequence and can abort it midway.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal interface ICatchAndFireAnimator
    {
        Task RunPathFlowAsync(
            ICatchAndFireTierContentView tierContentView,
            CatchAndFireLevelModel currentLevel,
            CancellationToken token);

        Task RunFinalFlowAsync(
            ICatchAndFireTierContentView tierContentView,
            CatchAndFireLevelModel currentLevel,
            CancellationToken token);

        Task CollectMilestoneRewardsAsync(
            ICatchAndFireTierContentView tierContentView,
            ICatchAndFireMapMilestoneView milestoneView,
            CatchAndFireMilestoneModel milestone,
            int tierId,
            CancellationToken token);

        Task CollectFinalMilestoneAdditionalRewardsAsync(
            ICatchAndFireTierContentView tierContentView,
            CatchAndFireMilestoneModel milestone,
            int tierId,
            CancellationToken token);

        /// <summary>
        /// No tier content view is passed here, so the caller supplies the frame pulse and the
        /// path-phase flag itself.
        /// </summary>
        Task ShowFlyPreRoundItemViewAsync(
            ICatchAndFirePreRoundFlyItemView flyItemView,
            ICatchAndFireBffOverCardSelectionView bffOverCardSelectionView,
            ICatchAndFirePreRoundProgressWidgetView widget,
            IFramePulse framePulse,
            bool isPathPhase,
            CancellationToken token);
    }
}
