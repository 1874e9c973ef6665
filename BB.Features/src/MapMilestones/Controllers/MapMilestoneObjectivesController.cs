/*
 * Builds one view per milestone objective, places each along the canvas in proportion to its
 * required progress, and shows a tooltip of grouped rewards when an objective's plus button is
 * clicked. Objective view models and views are paired in a list, in the order the facade returns
 * the objectives. Views and event handlers are attached in OnStart and detached in OnStop. When
 * the aggregator reports collected objective ids, a collect animation runs over those pairs, and
 * each reward it reports is claimed through the rewards manager. Disposal claims every remaining
 * reward for this event and clears the animation-finished handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.MapMilestones.Animators;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.Utils;
using XLog;

namespace BB.Features.MapMilestones.Controllers
{
    public class MapMilestoneObjectivesController : ControllerBase
    {
        private readonly IMapMilestoneFacade _mapMilestoneFacade;
        private readonly MapMilestoneEventAggregator _milestoneEventAggregator;
        private readonly ICollectObjectiveRewardsAnimatorFactory _objectiveRewardsAnimatorFactory;
        private readonly IMapMilestoneObjectiveViewModelFactory _objectiveViewModelFactory;
        private readonly IMapMilestoneViewsFactory _viewsFactory;
        private readonly IRewardsManager _rewardsManager;

        private readonly MapMilestoneProgressInfo _progressInfo;
        /// <summary>
        /// Pairs in facade order, so lookups scan the list and creation order is kept.
        /// </summary>
        private readonly List<KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>> _objectiveViewModels;

        private IMapMilestoneGroupedRewardsObjectiveTooltip _mapMilestoneGroupedRewardsTooltip;
        private ICollectObjectiveRewardsAnimator _objectiveRewardsAnimator;

        private static readonly Logger Log = LogManager.Default.GetLogger("MapMilestoneObjectivesController");

        private IEnumerable<IMapMilestoneObjectiveView> ObjectiveViews =>
            _objectiveViewModels.Select(kvp => kvp.Value);

        public MapMilestoneObjectivesController(IMapMilestoneFacade mapMilestoneFacade,
                                                MapMilestoneEventAggregator milestoneEventAggregator,
                                                ICollectObjectiveRewardsAnimatorFactory objectiveRewardsAnimatorFactory,
                                                IMapMilestoneObjectiveViewModelFactory objectiveViewModelFactory,
                                                IMapMilestoneViewsFactory viewsFactory,
                                                IRewardsManager rewardsManager)
        {
            _mapMilestoneFacade = mapMilestoneFacade;
            _milestoneEventAggregator = milestoneEventAggregator;
            _objectiveRewardsAnimatorFactory = objectiveRewardsAnimatorFactory;
            _objectiveViewModelFactory = objectiveViewModelFactory;
            _viewsFactory = viewsFactory;
            _rewardsManager = rewardsManager;

            _objectiveViewModels = new List<KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>>();
            // Read once here, so later positioning uses the progress total as it was at
            // construction.
            _progressInfo = _mapMilestoneFacade.GetInfo();
        }

        protected override void OnInitialize()
        {
            // Objectives are built before the tooltip and animator, but OnStart needs all three.
            InitializeObjectives();

            _mapMilestoneGroupedRewardsTooltip = _viewsFactory.CreateGroupedRewardsObjectiveTooltip();
            _objectiveRewardsAnimator = _objectiveRewardsAnimatorFactory.Create();
        }

        protected override void OnStart()
        {
            // Kept symmetric with OnStop: every view added and subscribed here is removed and
            // unsubscribed there.
            foreach (var objectiveView in ObjectiveViews)
            {
                Canvas.AddChild(objectiveView);
                objectiveView.PlusButtonClicked += OnPlusButtonClicked;
            }

            _objectiveRewardsAnimator.Collected += OnCollected;
            // Animations only start while the controller is started, since OnStop unsubscribes
            // this handler.
            _milestoneEventAggregator.Collected.Subscribe(OnObjectivesCollected);
        }

        protected override void OnStop()
        {
            foreach (var objectiveView in ObjectiveViews)
            {
                Canvas.RemoveChild(objectiveView);
                objectiveView.PlusButtonClicked -= OnPlusButtonClicked;
            }

            _objectiveRewardsAnimator.Collected -= OnCollected;
            _milestoneEventAggregator.Collected.Unsubscribe(OnObjectivesCollected);
        }

        protected override void OnDispose()
        {
            // The animator is disposed before the claim below, which sweeps up every reward for
            // this event not yet claimed by OnCollected.
            _objectiveRewardsAnimator.Dispose();

            _rewardsManager.ClaimAll(RewardEvent.MapMilestoneObjectivesCollected);
            ObjectiveViews.DisposeAll();
            _mapMilestoneGroupedRewardsTooltip.Dispose();

            // Clears every handler on this event, not only ones this controller added.
            _milestoneEventAggregator.CollectAnimationFinished.Clear();
        }

        /// <summary>
        /// Raised by the animator for each reward it shows; claims only rewards of that reward's
        /// type, dispatching one collected notification per reward.
        /// </summary>
        private void OnCollected(RewardModel reward)
        {
            _rewardsManager.ClaimAll(RewardEvent.MapMilestoneObjectivesCollected,
                                     reward.Type,
                                     RewardCollectedDispatchingMode.ForEach);
        }

        private void OnPlusButtonClicked(IMapMilestoneObjectiveView view)
        {
            // The tooltip is shared by all objectives, so its contents are rebuilt before each
            // show.
            UpdateTooltipRewards(view);
            _mapMilestoneGroupedRewardsTooltip.ShowInRelativePosition(view.Content, view.TooltipPosition);
        }

        private void InitializeObjectives()
        {
            var objectives = _mapMilestoneFacade.GetOrderedObjectives();
            // With no objectives the list stays empty, and SetBalloonsPositions, which would fail
            // to find a first or last objective, is skipped.
            if (objectives.IsNullOrEmpty())
            {
                Log.Error($"Milestone [{_mapMilestoneFacade.MilestoneId}] contains no objectives!");
                return;
            }

            foreach (var objective in objectives)
            {
                var objectiveViewModel = _objectiveViewModelFactory.Create(objective, _mapMilestoneFacade.MilestoneData);
                var objectiveView = _viewsFactory.CreateObjectiveView(objectiveViewModel);

                var pair = new KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>(objectiveViewModel,
                                                                                                        objectiveView);

                _objectiveViewModels.Add(pair);
                // Views are positioned before the ready-to-collect state is applied below.
                SetObjectivePosition(objectiveView, objective.RequiredProgress);
            }

            SetBalloonsPositions();

            _objectiveViewModels
               .Where(kvp => kvp.Key.ReadyToCollect)
               .ForEach(kvp => kvp.Value.SetReadyToCollect());
        }

        private void SetObjectivePosition(IMapMilestoneObjectiveView view, int objectiveStars)
        {
            // The canvas width is split into MaxProgress equal steps and the view is shifted left
            // by its own centre so it is centred on its point. For example, with width 600,
            // MaxProgress 30, 15 stars and centre X 20, the result is 20 × 15 − 20 = 280. The
            // float cast keeps fractional step widths.
            float posX = ((float) Canvas.BoundingRect.Width / _progressInfo.MaxProgress) * objectiveStars - view.CenterPosition.X;

            view.SetPosition(posX, 0f);
        }

        /// <summary>
        /// Async void, so the caller does not wait. StopToken lets a stop end the animation early.
        /// </summary>
        private async void OnObjectivesCollected(IReadOnlyList<int> objectiveIds)
        {
            var framePulse = Canvas.GetFramePulse();
            await _objectiveRewardsAnimator.ShowAsync(_objectiveViewModels, objectiveIds, Canvas, framePulse, StopToken);
        }

        private void UpdateTooltipRewards(IMapMilestoneObjectiveView view)
        {
            _mapMilestoneGroupedRewardsTooltip.ClearRewardViews();
            // First throws if the view is not in the list. Only views from the list are
            // subscribed, so the click always comes from one of them.
            var objectiveModel = _objectiveViewModels.First(kvp => kvp.Value == view);
            foreach (var reward in objectiveModel.Key.GroupedRewards)
            {
                var rewardView = _viewsFactory.CreateRewardView(reward);
                _mapMilestoneGroupedRewardsTooltip.AddRewardView(rewardView);
            }
        }

        /// <summary>
        /// Finds the objectives with the lowest and highest required progress and calls
        /// SetBalloonPositionToLeft on each of their views.
        /// </summary>
        private void SetBalloonsPositions()
        {
            int firstMilestoneId = _mapMilestoneFacade.Objectives.Values.MinBy(x => x.RequiredProgress).ObjectiveId;
            _objectiveViewModels.First(x => x.Key.ObjectiveId == firstMilestoneId).Value.SetBalloonPositionToLeft();

            int lastMilestoneId = _mapMilestoneFacade.Objectives.Values.MaxBy(x => x.RequiredProgress).ObjectiveId;
            _objectiveViewModels.First(x => x.Key.ObjectiveId == lastMilestoneId).Value.SetBalloonPositionToLeft();
        }
    }
}
