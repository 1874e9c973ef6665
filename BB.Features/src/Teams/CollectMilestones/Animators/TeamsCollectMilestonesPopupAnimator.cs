/*
 * Runs the collect popup's whole animation. Caves open one after another and each milestone's
 * rewards fly to placeholders in two rows. The player presses collect, then the rewards fly into
 * top-panel widgets that are moved onto the popup for the duration. ShowAnimationAsync splits the
 * reward groups into regular and style-UI lists, maps each reward to a placeholder, and builds the
 * fly and collect animators into fields that later steps and Dispose use. Milestone flows signal
 * through the shared event aggregator, and reward arrivals from it are re-raised on
 * RewardReachedWidget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.MapMilestones;
using BB.Features.Models.Rewards;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.Teams.CollectMilestones.Views;
using BB.Features.Teams.Common.Models;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.Teams.CollectMilestones.Animators {
    internal sealed class TeamsCollectMilestonesPopupAnimator : ITeamsCollectMilestonesPopupAnimator, IDisposable {
        private readonly TeamsCollectAnimationEventAggregator _eventAggregator;

        private readonly Func<TeamsCollectMilestonesFlyRewardsAnimator.Parameters, ITeamsCollectMilestonesFlyRewardsAnimator>
            _milestoneFlyRewardAnimatorFactory;

        private readonly Func<TeamsCollectAnimationContext, ITeamsCollectCreditsAnimator> _collectCreditsAnimatorFactory;
        private readonly Func<TeamsCollectAnimationContext, ITeamsCollectPowerupsAnimator> _collectPowerupsAnimatorFactory;
        private readonly Func<TeamsCollectAnimationContext, ITeamsCollectCoinsAnimator> _collectCoinsAnimatorFactory;
        private readonly Func<TeamsCollectAnimationContext, ITeamsCollectBoostersAnimator> _collectBoostersAnimatorFactory;

        private readonly Func<ITeamsCollectMilestonePopupRewardView, ITeamsCollectNonFlyRewardAnimator>
            _collectNonFlyRewardAnimatorFactory;

        /// <summary>
        /// Maps each collect animator type to its top-panel widget; GetWidgets uses it to pick only
        /// the widgets that some collect animator targets.
        /// </summary>
        private readonly Dictionary<TeamsCollectAnimatorType, ICollectibleView> _widgetAnimatorMap;
        /// <summary>
        /// Time a cave stays visible after it starts its fly rewards: the per-reward delay times
        /// the largest reward count of any milestone, e.g. 200 ms × 3 rewards = 600 ms. It is set
        /// in ShowAnimationAsync before any milestone flow reads it.
        /// </summary>
        private int _hideCaveDelay;
        private IReadOnlyList<ITeamsCollectMilestonesFlyRewardsAnimator> _milestoneFlyRewardAnimators;
        private IReadOnlyList<ITeamsCollectMilestonesCollectRewardAnimator> _collectRewardAnimators;
        private IReadOnlyList<ITeamsCollectNonFlyRewardAnimator> _collectNonFlyRewardAnimators;

        /// <summary>
        /// Starts with an empty handler so raising it with no subscribers needs no null check.
        /// </summary>
        public event Action<RewardModel> RewardReachedWidget = _ => { };

        public TeamsCollectMilestonesPopupAnimator(
            Func<TeamsCollectMilestonesFlyRewardsAnimator.Parameters, ITeamsCollectMilestonesFlyRewardsAnimator>
                milestoneFlyRewardAnimatorFactory,
            TeamsCollectAnimationEventAggregator eventAggregator,
            Func<TeamsCollectAnimationContext, ITeamsCollectCreditsAnimator> collectCreditsAnimatorFactory,
            Func<TeamsCollectAnimationContext, ITeamsCollectPowerupsAnimator> collectPowerupsAnimatorFactory,
            Func<TeamsCollectAnimationContext, ITeamsCollectCoinsAnimator> collectCoinsAnimatorFactory,
            Func<TeamsCollectAnimationContext, ITeamsCollectBoostersAnimator> collectBoostersAnimatorFactory,
            Func<ITeamsCollectMilestonePopupRewardView, ITeamsCollectNonFlyRewardAnimator>
                collectNonFlyRewardAnimatorFactory,
            IWidgetViewsHolder widgetViewsHolder) {
            _milestoneFlyRewardAnimatorFactory = milestoneFlyRewardAnimatorFactory;
            _collectPowerupsAnimatorFactory = collectPowerupsAnimatorFactory;
            _eventAggregator = eventAggregator;
            _collectCreditsAnimatorFactory = collectCreditsAnimatorFactory;
            _collectBoostersAnimatorFactory = collectBoostersAnimatorFactory;
            _collectCoinsAnimatorFactory = collectCoinsAnimatorFactory;
            _collectNonFlyRewardAnimatorFactory = collectNonFlyRewardAnimatorFactory;
            _widgetAnimatorMap = new Dictionary<TeamsCollectAnimatorType, ICollectibleView> {
                { TeamsCollectAnimatorType.Coin, widgetViewsHolder.CoinsWidget },
                { TeamsCollectAnimatorType.Credit, widgetViewsHolder.CreditsWidget },
                { TeamsCollectAnimatorType.Powerup, widgetViewsHolder.PowerUpsWidget },
                { TeamsCollectAnimatorType.Booster, widgetViewsHolder.BoostsWidget }
            };
            // Forwarding stays active until Dispose removes this subscription.
            _eventAggregator.RewardReachedWidget.Subscribe(OnRewardReachedWidget);
        }

        public Task ShowAnimationAsync(ITeamsCollectMilestonesPopup popup,
            IReadOnlyList<TeamGameCycleMilestoneModel> milestones,
            List<List<RewardModel>> rewardList, CancellationToken token) {
            // Each group is classified by its first reward only, so a group lands wholly in one
            // list.
            var regularRewardsList =
                FilterRewardGroup(rewardList, x => !x.IsStyleUi());
            var styleUiRewardsList = FilterRewardGroup(rewardList, x => x.IsStyleUi());
            // Every reward in every group gets an entry here, which GetMilestoneFlyRewardAnimators
            // relies on when it looks rewards up.
            var rewardModelToFlyAnimationBehavior =
                CreateFlyAnimationMap(popup, regularRewardsList, styleUiRewardsList);
            // First-row collect animators get one merged reward per regular group. The second row
            // contributes only non-fly animators.
            _milestoneFlyRewardAnimators =
                GetMilestoneFlyRewardAnimators(popup, milestones, token, rewardModelToFlyAnimationBehavior);
            (_collectRewardAnimators, _collectNonFlyRewardAnimators) =
                GetCollectRewardAnimators(popup,
                    EnumerableExtensions.SelectArray(regularRewardsList, MergeReward));
            // Milestones must not be empty, since Max over an empty sequence throws.
            var maxPanelCount = milestones.Max(x => x.Rewards.Count);
            _hideCaveDelay = popup.Config.MilestoneFlyRewardsAnimationDelayMs * maxPanelCount;

            // Filled in by a later flow step, so the step that awaits it sees the subscribed task
            // rather than null.
            Task collectClickedTask = null;
            // Steps run in order: dynamite, a start delay, all milestones in parallel, the ready
            // state, arming the collect click, waiting for every fly animator and the click, then
            // collecting and hiding.
            return new Flow(token, "TeamsCollectPopupMainAnimationFlow")
                .WithVoid(popup.AnimateDynamite)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(popup.Config.StartMilestoneAnimationDelayMs,
                    popup.FramePulse,
                    token))
                .WithTasks(() =>
                    milestones.SelectArray((m, i) => AnimateMilestoneAsync(popup, i, token)))
                .WithVoid(popup.AnimateReadyToCollect)
                .WithVoid(() => {
                    // Subscribing before the fly animators are awaited means a click while they
                    // are still finishing is not lost.
                    collectClickedTask = TaskUtils.FromEventSafe(a => popup.CollectClicked += a,
                        a => popup.CollectClicked -= a, token);
                })
                .WithTasks(() => _milestoneFlyRewardAnimators.Select(x => x.WaitWhenFinishedAsync()))
                .WithTask(() => collectClickedTask)
                .WithVoid(popup.HideCollectButton)
                .WithTask(() => PlayCollectAnimationAsync(popup, token))
                .WithVoid(() => _collectNonFlyRewardAnimators.ForEach(x => x.HideReward()))
                .WithTask(popup.HideAsync)
                .Run();
        }

        /// <summary>
        /// Releases the event subscription and every animator created by ShowAnimationAsync.
        /// </summary>
        public void Dispose() {
            _eventAggregator.RewardReachedWidget.Unsubscribe(OnRewardReachedWidget);
            _milestoneFlyRewardAnimators.DisposeAll();
            _collectRewardAnimators.DisposeAll();
            _collectNonFlyRewardAnimators.DisposeAll();
        }

        private void OnRewardReachedWidget(RewardModel rewardModel) {
            RewardReachedWidget(rewardModel);
        }

        private ITeamsCollectMilestonesFlyRewardsAnimator[] GetMilestoneFlyRewardAnimators(
            ITeamsCollectMilestonesPopup popup,
            IReadOnlyList<TeamGameCycleMilestoneModel> milestones, CancellationToken token, 
            Dictionary<RewardModel, TeamsCollectMilestoneFlyBehaviorModel> flyRewardMap) {
            // One fly animator per cave; cave i uses milestones[i], so there must be at least as
            // many milestones as caves. ToDictionary throws if a milestone repeats the same reward
            // instance, and the map indexer throws for a reward missing from flyRewardMap.
            return popup.Caves.Select((c, i) => _milestoneFlyRewardAnimatorFactory.Invoke(
                    new TeamsCollectMilestonesFlyRewardsAnimator.Parameters(
                        i, milestones[i].Rewards.ToDictionary(x => x, x => flyRewardMap[x]), popup,
                        token)))
                .ToArray();
        }

        private (IReadOnlyList<ITeamsCollectMilestonesCollectRewardAnimator> collectRewardAnimators,
            IReadOnlyList<ITeamsCollectNonFlyRewardAnimator> collectStyleUiAnimators)
            GetCollectRewardAnimators(ITeamsCollectMilestonesPopup popup,
                IReadOnlyList<RewardModel> regularRewardsList) {
            var collectRewardAnimators = new List<ITeamsCollectMilestonesCollectRewardAnimator>();
            var styleUiAnimators = new List<ITeamsCollectNonFlyRewardAnimator>();
            // Slot i takes merged group i, so the regular list needs at least as many groups as
            // the first row has views.
            for (var i = 0; i < popup.FirstRow.Count; i++)
                collectRewardAnimators.Add(CreateOneByOneRewardsAnimator(i, popup, regularRewardsList[i],
                    styleUiAnimators));
            // Second-row animators go into both lists: they play in the collect sequence and are
            // hidden after it.
            foreach (var rewardView in popup.SecondRow) {
                var animator = _collectNonFlyRewardAnimatorFactory.Invoke(rewardView);
                collectRewardAnimators.Add(animator);
                styleUiAnimators.Add(animator);
            }

            return (collectRewardAnimators, styleUiAnimators);
        }

        private ITeamsCollectMilestonesCollectRewardAnimator CreateOneByOneRewardsAnimator(
            int index, ITeamsCollectMilestonesPopup popup, RewardModel rewardModel,
            List<ITeamsCollectNonFlyRewardAnimator> styleUiAnimators) {
            // Placeholder and first-row view share the same index, tying the fly target to the
            // slot that shows the reward.
            var context = new TeamsCollectAnimationContext(popup.FlyRewardPlaceholders[index],
                popup.FirstRow[index], rewardModel, popup.Config);

            // Boost rewards are checked before the type switch, so they always get the booster
            // animator whatever their Type.
            if (rewardModel.IsBoostReward())
                return _collectBoostersAnimatorFactory.Invoke(context);

            switch (rewardModel.Type) {
                case RewardType.Credits:
                    return _collectCreditsAnimatorFactory.Invoke(context);
                case RewardType.Powerups:
                    return _collectPowerupsAnimatorFactory.Invoke(context);
                case RewardType.Coins:
                    return _collectCoinsAnimatorFactory.Invoke(context);
                // Any other type is collected without flying, and is also listed so its view is
                // hidden after collecting.
                default: {
                    var animator = _collectNonFlyRewardAnimatorFactory.Invoke(popup.FirstRow[index]);
                    styleUiAnimators.Add(animator);
                    return animator;
                }
            }
        }

        /// <summary>
        /// Milestone i waits DelayBetweenMilestonesMs × i, e.g. 300 ms × 2 = 600 ms for the third
        /// cave. It then opens its cave and raises StartMilestoneFlyRewards with its index. The
        /// cave stays for _hideCaveDelay so rewards can leave it before it hides.
        /// </summary>
        private Task AnimateMilestoneAsync(ITeamsCollectMilestonesPopup popup, int index, CancellationToken token) {
            var cave = popup.Caves[index];
            var animationFlow = new Flow(token, $"TeamsCollectMilestone{index}AnimationFlow")
                .WithTask(() =>
                    MonosyneTimer.WaitSafeAsync(popup.Config.DelayBetweenMilestonesMs * index, popup.FramePulse,
                        token))
                .WithTask(cave.AnimateAsync)
                .WithVoid(() => _eventAggregator.StartMilestoneFlyRewards.Raise(index))
                .WithTask(() => MonosyneTimer.WaitSafeAsync(_hideCaveDelay, popup.FramePulse, token))
                .WithVoid(cave.Hide)
                .Run();
            return animationFlow;
        }

        private async Task PlayOneByOneAnimationAsync(
            ITeamsCollectMilestonesCollectRewardAnimator animator,
            int index, ITeamsCollectMilestonesPopup popup, CancellationToken token) {
            // Animator i starts TopStartFlyRewardDelayMs × i after the collect phase begins. The
            // check keeps it from starting once the token is cancelled during the wait.
            await MonosyneTimer.WaitSafeAsync(index * popup.Config.TopStartFlyRewardDelayMs, popup.FramePulse, token);
            if (token.IsCancellationRequested)
                return;
            await animator.PlayAsync(popup.Content, token);
        }

        private static Dictionary<RewardModel, TeamsCollectMilestoneFlyBehaviorModel> CreateFlyAnimationMap(
            ITeamsCollectMilestonesPopup popup, List<List<RewardModel>> regularRewardsList,
            List<List<RewardModel>> styleUiRewardsList) {
            var rewardMap = new Dictionary<RewardModel, TeamsCollectMilestoneFlyBehaviorModel>();
            SetupRewardsMap(popup, rewardMap, regularRewardsList, p => p.FirstRow);
            SetupRewardsMap(popup, rewardMap, styleUiRewardsList, p => p.SecondRow);
            return rewardMap;
        }

        private static void SetupRewardsMap(ITeamsCollectMilestonesPopup popup,
            Dictionary<RewardModel, TeamsCollectMilestoneFlyBehaviorModel> rewardMap,
            List<List<RewardModel>> rewardsList,
            Func<ITeamsCollectMilestonesPopup, IReadOnlyList<ITeamsCollectMilestonePopupRewardView>> rowSelector) {
            // The first MaxRewardsCountPerRow groups each get the row view at their own index,
            // flagged with whether the group holds one reward. With a maximum of 4 and 6 groups,
            // groups 0–3 map to views 0–3. Groups 4 and 5 map to the row's last view with both
            // flags false.
            var maxRewardsCount = popup.Config.MaxRewardsCountPerRow;
            var count = Math.Min(rewardsList.Count, maxRewardsCount);
            for (var i = 0; i < count; i++) {
                var isSingleReward = rewardsList[i].Count == 1;
                rewardsList[i].ForEach(x =>
                    rewardMap[x] = new TeamsCollectMilestoneFlyBehaviorModel(rowSelector(popup)[i], true,
                        isSingleReward));
            }

            // Overflow groups stack on the row's last view rather than getting a slot of their
            // own.
            if (rewardsList.Count > count) {
                var lastPlaceholder = rowSelector(popup).Last();
                foreach (var rewards in rewardsList.Skip(maxRewardsCount))
                    rewards.ForEach(x =>
                        rewardMap[x] = new TeamsCollectMilestoneFlyBehaviorModel(lastPlaceholder, false, false));
            }
        }

        /// <summary>
        /// Groups must be non-empty, since First throws on an empty list.
        /// </summary>
        private static List<List<RewardModel>> FilterRewardGroup(List<List<RewardModel>> rewardList,
            Func<RewardModel, bool> filter) {
            return rewardList.Where(x => filter(x.First())).ToList();
        }

        /// <summary>
        /// Type and ItemId come from the first reward and amounts are summed, e.g. 50 and 100 coins
        /// become one 150-coin reward.
        /// </summary>
        private static RewardModel MergeReward(List<RewardModel> rewards) {
            var firstReward = rewards.First();
            return new RewardModel {
                Type = firstReward.Type,
                Amount = rewards.Sum(x => x.Amount),
                ItemId = firstReward.ItemId
            };
        }

        private async Task PlayCollectAnimationAsync(ITeamsCollectMilestonesPopup popup,
            CancellationToken token) {
            // Called after _collectRewardAnimators is built, so only widgets that will receive
            // rewards are shown.
            var widgets = GetWidgets();
            // The using block returns the widgets from the popup canvas even when the flow ends by
            // exception.
            using (MoveWidgetsToCanvas(popup, widgets, token)) {
                await new Flow(token, "TeamsCollectAnimationWidgetsFlow")
                    .WithTask(() => ShowWidgetsAsync(widgets, popup.FramePulse, token))
                    .WithTasks(() =>
                        _collectRewardAnimators.Select((a, i) => PlayOneByOneAnimationAsync(a, i, popup, token)))
                    .WithTask(() => HideWidgetsAsync(widgets, popup, token))
                    .Run();
            }
        }

        private static Task ShowWidgetsAsync(List<ICollectibleView> widgets,
            IFramePulse framePulse,
            CancellationToken token) {
            return Task.WhenAll(widgets.SelectArray(w =>
                TopPanelWidgetAnimationsHelper.ShowWidgetAnimationAsync(w, framePulse, token)));
        }

        private static async Task HideWidgetsAsync(List<ICollectibleView> widgets,
            ITeamsCollectMilestonesPopup popup, CancellationToken token) {
            var animations = new List<Task>();
            // Waits are awaited in turn, so delays add up. With a 100 ms delay, widget 0 fades at
            // 0 ms, widget 1 at 100 ms and widget 2 at 300 ms. Each fade is started without
            // awaiting, so fades overlap.
            for (var i = 0; i < widgets.Count; i++) {
                await MonosyneTimer.WaitSafeAsync(i * popup.Config.WidgetsFadeoutDelayMs, popup.FramePulse,
                    token);
                // On cancellation the method returns without waiting for fades already started.
                if (token.IsCancellationRequested)
                    return;
                animations.Add(TopPanelWidgetAnimationsHelper.HideWidgetAnimationAsync(widgets[i],
                    popup.FramePulse, token));
            }

            // Completes only after every started fade has finished.
            await Task.WhenAll(animations.ToArray());
        }

        private List<ICollectibleView> GetWidgets() {
            var widgets = new List<ICollectibleView>();

            // Each widget is added at most once, however many collect animators share its type.
            foreach (var widgetAnimator in _widgetAnimatorMap)
                if (_collectRewardAnimators.Any(x => x.Type == widgetAnimator.Key))
                    widgets.Add(widgetAnimator.Value);

            return widgets;
        }

        private static IDisposable MoveWidgetsToCanvas(ITeamsCollectMilestonesPopup popup,
            IReadOnlyList<ICollectibleView> widgets,
            CancellationToken token) {
            var disposables = new List<IDisposable>();
            foreach (var widget in widgets)
                disposables.Add(widget.MoveToCanvas(popup.Content));

            // Disposing the result disposes every move handle, which ends each widget's stay on
            // the popup canvas.
            return new DisposableSource(() => disposables.ForEach(x => x.Dispose()));
        }
    }
}
