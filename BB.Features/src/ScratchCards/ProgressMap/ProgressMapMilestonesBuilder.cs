/*
 * Builds milestone markers for a progress map. Callers first use the setter methods, which only
 * record flags, resource paths and progress numbers; BuildAsync then loads views and hands them to
 * the progress-map component. Each milestone needs two loaded resources: an item view, plain or
 * with rewards, which is nested inside a position view whose progress bar is set to the
 * milestone's end position. Loads are grouped through TransactionsFacade.CreateAllOrDisposeAsync,
 * and a cancelled result at any level stops the build. Call SetMapSize before BuildAsync, because
 * every position view is sized with the stored max and start.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.Features.ScratchCards.ProgressMap.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using XLog;

namespace BB.Features.ScratchCards.ProgressMap
{
    class ProgressMapMilestonesBuilder : IProgressMapMilestonesBuilder
    {
        private static readonly Logger Log = LogManager.Default.GetLogger();
        private readonly IProgressMapComponent _progressMapComponent;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        /// <summary>
        /// Every flag starts false, so a BuildAsync call with no setters used changes nothing and
        /// returns Completed.
        /// </summary>
        private bool _hasMilestones = false;
        private bool _hasCustomGrandPrize = false;
        private bool _hasRewards = false;
        private bool _hasStylizedMilestones = false;
        private bool _hasProgress = false;
        /// <summary>
        /// Set by SetIndexNumber; when true, each milestone view is given its 1-based index as its
        /// description.
        /// </summary>
        private bool _hastIndexNumber = false;
        private bool _hasMilestoneCompleteAnimation = false;
        /// <summary>
        /// Set by SetUpdateMilestones; when true, the component's existing milestones are cleared
        /// before the new ones are added. When false, the component is not cleared first.
        /// </summary>
        private bool _replaceMilestones = false;

        /// <summary>
        /// SetMapSize fills max and start, and SetMapProgress fills the current value. Max and
        /// start also position every milestone, so they matter even when no overall progress is
        /// set.
        /// </summary>
        private int _currentProgressValue;
        private int _maxProgressValue;
        private int _startProgressValue;

        /// <summary>
        /// Read by index throughout the build, so view i always belongs to milestone i, and the
        /// last index is treated as the grand prize.
        /// </summary>
        private IReadOnlyList<ProgressMilestoneModel> _milestones;

        private string _milestoneItemViewPath;
        private string _milestoneItemPositionViewPath;
        private string _milestoneGrandPrizeItemViewPath;
        private string _milestoneCompleteAnimationViewPath;

        public ProgressMapMilestonesBuilder(IProgressMapComponent progressMapComponent, ICreateResourceCommand createResourceCommand, ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _progressMapComponent = progressMapComponent;
            _createResourceCommand = createResourceCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// itemViewPath is loaded as the inner marker, and itemPositionViewPath as the wrapper that
        /// carries the progress bar. Both paths are loaded once for each milestone.
        /// </summary>
        public IProgressMapMilestonesBuilder SetMilestonesItemsWithResourcePaths(IReadOnlyList<ProgressMilestoneModel> milestones, string itemViewPath, string itemPositionViewPath)
        {
            _hasMilestones = true;
            _milestones = milestones;
            _milestoneItemViewPath = itemViewPath;
            _milestoneItemPositionViewPath = itemPositionViewPath;
            return this;
        }

        /// <summary>
        /// The animation view is loaded only inside the milestones branch of BuildAsync, so it has
        /// no effect unless milestones were set too.
        /// </summary>
        public IProgressMapMilestonesBuilder SetMilestoneCompleteAnimationResourcePath(string completeAnimationViewPath)
        {
            _hasMilestoneCompleteAnimation = true;
            _milestoneCompleteAnimationViewPath = completeAnimationViewPath;
            return this;
        }

        /// <summary>
        /// The grand-prize path replaces the normal item path only for the last milestone in the
        /// list.
        /// </summary>
        public IProgressMapMilestonesBuilder SetGrandPrizeItemResourcePath(string grandPrizeItemViewPath)
        {
            _hasCustomGrandPrize = true;
            _milestoneGrandPrizeItemViewPath = grandPrizeItemViewPath;
            return this;
        }

        /// <summary>
        /// Switches each milestone to the rewards variant. That variant loads an
        /// IMilestoneItemWithRewardsView and fills its rewards component from the milestone's
        /// DefaultRewardViews.
        /// </summary>
        public IProgressMapMilestonesBuilder SetShowMilestonesRewards()
        {
            _hasRewards = true;
            return this;
        }

        /// <summary>
        /// start defaults to 0. For example, SetMapSize(100) makes every milestone and the final
        /// progress call receive a max of 100 and a start of 0.
        /// </summary>
        public IProgressMapMilestonesBuilder SetMapSize(int max, int start = 0)
        {
            _maxProgressValue = max;
            _startProgressValue = start;
            return this;
        }

        /// <summary>
        /// Only this setter enables the final SetProgress call. Without it, the map size still
        /// positions milestones, but no overall progress is applied.
        /// </summary>
        public IProgressMapMilestonesBuilder SetMapProgress(int value)
        {
            _hasProgress = true;
            _currentProgressValue = value;
            return this;
        }

        /// <summary>
        /// Affects two steps: during loading, each view takes its state from its milestone, and
        /// during the build the component is told to use custom styles.
        /// </summary>
        public IProgressMapMilestonesBuilder SetStylizedMilestones()
        {
            _hasStylizedMilestones = true;
            return this;
        }

        public IProgressMapMilestonesBuilder SetIndexNumber()
        {
            _hastIndexNumber = true;
            return this;
        }

        /// <summary>
        /// ClearMilestones runs only after the new views have finished loading, so the old
        /// milestones stay in place until their replacements are ready.
        /// </summary>
        public IProgressMapMilestonesBuilder SetUpdateMilestones()
        {
            _replaceMilestones = true;
            return this;
        }

        public async Task<IOperationResult> BuildAsync(CancellationToken token)
        {
            if (_hasMilestones)
            {
                // All milestone views are loaded before the component is touched.
                var viewsResult = await CreateMilestoneItemsViewsSetAsync(token);
                // On cancellation the build logs and returns Cancelled without clearing or adding
                // anything, so the component keeps its earlier milestones.
                if (viewsResult.IsCancelled)
                {
                    Log.Error($"Can't create milestone item views. {nameof(token.IsCancellationRequested)} = {token.IsCancellationRequested}");
                    return OperationResult.Cancelled;
                }

                if (_replaceMilestones)
                {
                    _progressMapComponent.ClearMilestones();
                }

                // Views are passed in the same order as _milestones.
                _progressMapComponent.AddMilestones(_milestones, viewsResult.Result.Views);

                if (_hasMilestoneCompleteAnimation)
                {
                    // The animation loads after the milestones have already been added. If it is
                    // cancelled, Cancelled is returned, but the added milestones stay on the
                    // component.
                    var completeAnimation = await CreateMilestoneCompleteAnimationViewAsync(token);
                    if (completeAnimation.IsCancelled)
                    {
                        return OperationResult.Cancelled;
                    }

                    _progressMapComponent.AddCompleteAnimationView(completeAnimation.Result);
                }
            }

            // Not tied to _hasMilestones, so the component is switched to custom styles even in a
            // build that adds no milestones.
            if (_hasStylizedMilestones)
            {
                _progressMapComponent.UseCustomMilestoneStyles();
            }

            // Overall progress is applied last, after any milestones and the animation view are in
            // place.
            if (_hasProgress)
            {
                _progressMapComponent.SetProgress(_currentProgressValue, _maxProgressValue, _startProgressValue);
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Maps the model state to a view state; Inactive maps to Default. Any other value throws
        /// ArgumentOutOfRangeException, which would escape from the styling loop in
        /// CreateMilestoneItemsViewsSetAsync.
        /// </summary>
        private static MilestoneItemStateType GetItemState(ProgressMilestoneModel milestone)
        {
            switch (milestone.State)
            {
                case ProgressMilestoneState.Completed:
                    return MilestoneItemStateType.Completed;
                case ProgressMilestoneState.Active:
                    return MilestoneItemStateType.Active;
                case ProgressMilestoneState.Inactive:
                    return MilestoneItemStateType.Default;
                default:
                    throw new ArgumentOutOfRangeException(nameof(milestone.State), milestone.State, null);
            }
        }

        /// <summary>
        /// Loads the animation view from the stored path with default download settings; a null
        /// path is passed through unchanged.
        /// </summary>
        private Task<OperationResult<IMilestoneCompleteAnimationView>> CreateMilestoneCompleteAnimationViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMilestoneCompleteAnimationView>(_milestoneCompleteAnimationViewPath, DownloadSettings.Default, token);
        }

        private async Task<OperationResult<ViewsSet<IMilestoneItemView>>> CreateMilestoneItemsViewsSetAsync(CancellationToken token)
        {
            // Holds one loader function per milestone. Functions, not running tasks, are handed to
            // the facade, so no load starts until the facade calls it.
            Func<Task<OperationResult<IMilestoneItemView>>>[] loadingFuncs = new Func<Task<OperationResult<IMilestoneItemView>>>[_milestones.Count];
            _milestones.ForEach((m, i) =>
            {
                // Each closure uses its own lambda index i. The condition i == Count - 1 marks the
                // grand prize: with 4 milestones, only index 3 gets the grand-prize path.
                loadingFuncs[i] = () =>
                {
                    return _hasRewards
                        ? CreateMilestoneItemWithRewardViewAsync(_milestones[i], i == _milestones.Count - 1, token)
                        : CreateMilestoneItemViewAsync(_milestones[i], i == _milestones.Count - 1, token);
                };
            });
            // All loaders go through one facade call. If the result is cancelled, the set size is
            // logged and an empty result is returned instead of the views.
            var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(token, loadingFuncs);
            if (operationResult.IsCancelled)
            {
                Log.Error($"Can't create milestone item view set. Set count = {_milestones.Count}. {nameof(token.IsCancellationRequested)} = {token.IsCancellationRequested}");
                return new OperationResult<ViewsSet<IMilestoneItemView>>();
            }

            var milestoneViews = operationResult.Result;

            // The views here are the position wrappers. MilestoneProgressView forwards
            // SetItemState and SetDescription to the item nested inside it.
            if (_hasStylizedMilestones)
            {
                milestoneViews.ForEach((v, i) =>
                {
                    v.SetItemState(GetItemState(_milestones[i]));
                });
            }

            // Labels are 1-based, so the first milestone shows 1 and the tenth shows 10.
            if (_hastIndexNumber)
            {
                milestoneViews.ForEach((view, index) =>
                {
                    view.SetDescription((index + 1).ToCommaSeparatedString());
                });
            }

            return new OperationResult<ViewsSet<IMilestoneItemView>>(new ViewsSet<IMilestoneItemView>(milestoneViews));
        }

        private async Task<OperationResult<IMilestoneItemView>> CreateMilestoneItemWithRewardViewAsync(ProgressMilestoneModel model, bool isGrandPrize, CancellationToken token)
        {
            IReadOnlyList<RewardModel> rewards = model.DefaultRewardViews;

            // The custom grand-prize path is used only when the milestone is last and
            // SetGrandPrizeItemResourcePath was called. Otherwise the normal item path is used,
            // even for the last milestone.
            var milestoneItemViewPath = isGrandPrize && _hasCustomGrandPrize
                ? _milestoneGrandPrizeItemViewPath : _milestoneItemViewPath;

            // The item view and the position view are loaded as one pair through the facade, so a
            // cancelled pair yields no item.
            var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IMilestoneItemWithRewardsView>(milestoneItemViewPath, DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<IMilestoneProgressView>(_milestoneItemPositionViewPath, DownloadSettings.Default, token),
                token);
            if (operationResult.IsCancelled)
            {
                Log.Error($"Can't create milestone item with rewards view and with progress position. {nameof(token.IsCancellationRequested)} = {token.IsCancellationRequested}");
                return new OperationResult<IMilestoneItemView>();
            }

            IMilestoneItemWithRewardsView itemView = operationResult.Result.Item1;
            IMilestoneProgressView progressItemView = operationResult.Result.Item2;

            // Rewards are set up on the inner item before it is nested. Cancellation during setup
            // is detected afterwards through the token, and an empty result is returned.
            await _setupRewardsComponentCommand.ExecuteAsync(itemView.ProgressionRewardsComponent, rewards, token);
            if (token.IsCancellationRequested)
            {
                return new OperationResult<IMilestoneItemView>();
            }

            // The item goes into the wrapper's slot, then the bar is set to the milestone's end
            // position within the map size. For example, EndPosition 30, max 100 and start 0 give
            // SetValues(0, 30, 100).
            progressItemView.SetMilestoneItem(itemView);
            progressItemView.SetPositionProgress(model.EndPosition, _maxProgressValue, _startProgressValue);

            // The wrapper, not the inner item, is returned, so later state and label calls reach
            // the item through it.
            return new OperationResult<IMilestoneItemView>(progressItemView);
        }

        /// <summary>
        /// The same flow as the rewards variant without the rewards setup step, so the only
        /// cancellation point is the paired load.
        /// </summary>
        private async Task<OperationResult<IMilestoneItemView>> CreateMilestoneItemViewAsync(ProgressMilestoneModel model, bool isGrandPrize, CancellationToken token)
        {
            var milestoneItemViewPath = isGrandPrize && _hasCustomGrandPrize
                ? _milestoneGrandPrizeItemViewPath : _milestoneItemViewPath;

            var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IMilestoneItemView>(milestoneItemViewPath, DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<IMilestoneProgressView>(_milestoneItemPositionViewPath, DownloadSettings.Default, token),
                token);
            if (operationResult.IsCancelled)
            {
                Log.Error($"Can't create milestone item view with progress. {nameof(token.IsCancellationRequested)} = {token.IsCancellationRequested}");
                return new OperationResult<IMilestoneItemView>();
            }

            IMilestoneItemView itemView = operationResult.Result.Item1;
            IMilestoneProgressView progressItemView = operationResult.Result.Item2;

            progressItemView.SetMilestoneItem(itemView);
            progressItemView.SetPositionProgress(model.EndPosition, _maxProgressValue, _startProgressValue);

            return new OperationResult<IMilestoneItemView>(progressItemView);
        }
    }
}
