/*
 * Animates the rewards of one milestone out of its cave to their destination views in the popup.
 * It waits for StartMilestoneFlyRewards to carry its own milestone index, creates one view per
 * FlyRewardsMap key, and runs the flights of all of them at once. WaitWhenFinishedAsync completes
 * when every flight ends, or at once if creation is cancelled. It does not complete while no
 * matching index has arrived. Dispose drops the event subscription.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.Teams.CollectMilestones.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core.Events;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal sealed class TeamsCollectMilestonesFlyRewardsAnimator : ITeamsCollectMilestonesFlyRewardsAnimator
    {
        private readonly TeamsCollectAnimationEventAggregator _eventAggregator;
        private readonly ITeamsCollectMilestonesViewsFactory _viewsFactory;
        private readonly TaskCompletionSource<Unit> _completionSource;
        private readonly Parameters _parameters;

        public TeamsCollectMilestonesFlyRewardsAnimator(Parameters parameters,
            TeamsCollectAnimationEventAggregator eventAggregator, ITeamsCollectMilestonesViewsFactory viewsFactory)
        {
            _parameters = parameters;
            _eventAggregator = eventAggregator;
            _viewsFactory = viewsFactory;
            _completionSource = new TaskCompletionSource<Unit>();
            // Subscribes in the constructor, so an index raised before this object exists is not
            // seen.
            _eventAggregator.StartMilestoneFlyRewards.Subscribe(OnCaveExploded);
        }

        public Task WaitWhenFinishedAsync()
        {
            return _completionSource.Task;
        }

        public void Dispose()
        {
            _eventAggregator.StartMilestoneFlyRewards.Unsubscribe(OnCaveExploded);
        }

        /// <summary>
        /// Because this is async void, an exception here does not reach WaitWhenFinishedAsync.
        /// Events for other milestones are ignored.
        /// </summary>
        private async void OnCaveExploded(int index)
        {
            if (index != _parameters.MilestoneIndex)
            {
                return;
            }
            

            var token = _parameters.Token;
            var popup = _parameters.Popup;

            // Views are created in the enumeration order of FlyRewardsMap. The result is all views
            // or none.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(_parameters.Token,
            TransactionFacadeHelper.WrapTasksWithFunc(_parameters.FlyRewardsMap.SelectArray(x => _viewsFactory.CreateRewardViewAsync(x.Key, token))));
            
            // On cancellation the views that were already created get disposed. The completion
            // source is still set, so WaitWhenFinishedAsync completes without an exception.
            if (result.IsCancelled || _parameters.Token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                _completionSource.TrySetResult(Unit.Nothing);
                return;
            }

            var rewardViews = result.Result;

            for (var i = rewardViews.Length - 1; i >= 0; i--) //to preserve right order
            {
                // The draw order is offset by the milestone index. For example, milestone 2 uses
                // 102, so its rewards draw above those of milestone 1, which uses 101.
                popup.Canvas.AddChildWithDrawOrder(rewardViews[i], 100 + _parameters.MilestoneIndex);
            }

            // Each view is paired with its position. AnimateMilestoneRewardFlyAsync uses that
            // position to find its reward again.
            await Task.WhenAll(rewardViews.SelectArray((view, i) => AnimateMilestoneRewardFlyAsync(view, i)));
            _completionSource.TrySetResult(Unit.Nothing);
        }

        private Task AnimateMilestoneRewardFlyAsync(ITeamsCollectMilestonePopupRewardView view, int rewardIndex)
        {
            var popup = _parameters.Popup;
            var token = _parameters.Token;
            // The reward is found by position in Keys. This matches the view created at the same
            // position only because the dictionary is not changed between creation and this call.
            // For example, rewardIndex 2 gives the third key.
            var reward = _parameters.FlyRewardsMap.Keys.SelectArray(x => x)[rewardIndex];
            var targetClaimReward = _parameters.FlyRewardsMap[reward];
            var to = targetClaimReward.Destination;
            
            var moveAction = new MoveFromToObjectAction(view.Content, view.Content, to.Content)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Quad.EaseInOutOnUnitInterval)
                    .WithDuration(popup.Config.MilestoneFlyRewardDuration)
                ;

            // Steps run in this order. The view is placed on the cave's placeholder. It waits for
            // the per-reward delay times the index, so with a 100 ms delay the third reward starts
            // after 200 ms. It scales in. If the reward is not single, its text is hidden. It
            // moves to the destination with a quadratic ease. It is removed, and the amount is
            // added to the destination only when ShouldSumUp is set.
            return new Flow(token, $"FlyReward{_parameters.MilestoneIndex}_{rewardIndex}")
                .WithVoid(() => view.SetPosition(popup.Caves[_parameters.MilestoneIndex].RewardPlaceholder))
                .WithTask(() => MonosyneTimer.WaitSafeAsync(popup.Config.MilestoneFlyRewardsAnimationDelayMs * rewardIndex,
                    popup.FramePulse, token))
                .WithTask(view.ScaleInAsync)
                .WithVoid(() => view.HideTextAnimated(), !targetClaimReward.IsSingle)
                .WithTask(() => ActionUtils.StartActionAsync(moveAction, popup.FramePulse, token))
                .WithVoid(() => view.Content.RemoveFromParent())
                .WithVoid(() => SumUpReward(to, reward), targetClaimReward.ShouldSumUp)
                .Run()
                ;
        }

        /// <summary>
        /// The destination is made visible before its amount is increased by the flown reward's
        /// amount.
        /// </summary>
        private static void SumUpReward(ITeamsCollectMilestonePopupRewardView rewardView, RewardModel reward)
        {
            rewardView.SetVisible();
            rewardView.SumUpAmount(reward.Amount);
        }

        /// <summary>
        /// Holds the inputs for one milestone. FlyRewardsMap maps each reward to flight settings,
        /// and its key order fixes the order of the views and their stagger delays.
        /// </summary>
        public sealed class Parameters
        {
            public readonly int MilestoneIndex;
            public readonly Dictionary<RewardModel, TeamsCollectMilestoneFlyBehaviorModel> FlyRewardsMap;
            public readonly ITeamsCollectMilestonesPopup Popup;
            public readonly CancellationToken Token;

            public Parameters(int milestoneIndex,
                Dictionary<RewardModel, TeamsCollectMilestoneFlyBehaviorModel> flyRewardsMap,
                ITeamsCollectMilestonesPopup popup, CancellationToken token)
            {
                MilestoneIndex = milestoneIndex;
                FlyRewardsMap = flyRewardsMap;
                Popup = popup;
                Token = token;
            }
        }
    }
}
