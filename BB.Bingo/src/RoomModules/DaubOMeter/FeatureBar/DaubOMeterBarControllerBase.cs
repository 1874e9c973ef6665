/*
 * Drives a progress bar that fills as the player daubs specially marked card cells during a round.
 * When a round starts, the bar is created, initialised from the round data and revealed. Each
 * qualifying daub then flies an item from the cell to the bar. Every arrival adds to the shared
 * round data, advancing a tier when the threshold is reached, and animates the bar. Arrivals are
 * applied one at a time through two queues, each with its own re-entry flag. On stop, the latest
 * server reward result overwrites the locally accumulated tier and progress.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar
{
    /// <summary>
    /// Subclasses supply the concrete view placement, reveal and tier animations; this base owns
    /// the event wiring, queues and progress arithmetic.
    /// </summary>
    internal abstract class DaubOMeterBarControllerBase : ControllerBase
    {
        #region Fields

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IDaubOMeterAnimator _daubOMeterAnimator;
        private readonly IDaubOMeterViewsFactory _daubOMeterViewsFactory;
        private readonly IDaubOMeterInfoProvider _daubOMeterModuleInfoProvider;
        private readonly IDaubOMeterRewardsTableViewFactory _rewardsTableViewFactory;
        private readonly IBingoSoundPlayer _daubOMeterSoundPlayer;
        private readonly IPromosManager _promosManager;

        /// <summary>
        /// Daubed cells waiting to start their fly-to-bar animation; they build up here until the
        /// bar has been shown.
        /// </summary>
        private readonly Queue<ICardCell> _collectedQueue = new Queue<ICardCell>();
        /// <summary>
        /// Cells whose fly animation has finished, waiting to have their progress applied in
        /// arrival order.
        /// </summary>
        private readonly Queue<ICardCell> _movedQueue = new Queue<ICardCell>();

        /// <summary>
        /// Re-entry guard for the UpdateProgress loop, so only one loop drains _movedQueue at a
        /// time.
        /// </summary>
        private bool _progressUpdating;
        private bool _itemsCollecting;
        private bool _barShown;
        /// <summary>
        /// Server-side result from the last reward summary, applied to the round data in
        /// UpdateRoundProgress when the controller stops.
        /// </summary>
        private DaubOMeterDto _roundResult;

        #endregion

        #region Properties and Indexers

        protected int TierNumber { get; set; }
        protected int Progress { get; set; }
        /// <summary>
        /// Null until ShowBarAsync creates it; IsProgressActive tests exactly this.
        /// </summary>
        protected IDaubOMeterProgressRoundView ProgressView;

        public override bool HasFastInitialization { get; } = true;

        private bool IsProgressActive => ProgressView != null;

        #endregion

        #region Constructors

        protected DaubOMeterBarControllerBase(
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IDaubOMeterAnimator daubOMeterAnimator,
            IDaubOMeterViewsFactory daubOMeterViewsFactory,
            IDaubOMeterInfoProvider daubOMeterModuleInfoProvider,
            IDaubOMeterRewardsTableViewFactory rewardsTableViewFactory,
            Room.Common.Mods.IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IPromosManager promosManager)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _daubOMeterAnimator = daubOMeterAnimator;
            _daubOMeterViewsFactory = daubOMeterViewsFactory;
            _daubOMeterModuleInfoProvider = daubOMeterModuleInfoProvider;
            _rewardsTableViewFactory = rewardsTableViewFactory;
            // The sound player is chosen by the DaubOMeter modifier and passed to the fill action
            // for every progress animation.
            _daubOMeterSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.DaubOMeter);
            _promosManager = promosManager;
        }

        #endregion

        #region Other methods

        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            // Subscribing with replay lets a round that started before this controller did still
            // show the bar.
            _eventAggregator.Service.DaubOMeterRoundStarted
                .SubscribeWithReplay(OnDaubOMeterRoundStarted);
            _eventAggregator.Room.RewardReceived.Subscribe(OnReward);
            _eventAggregator.Room.ValidDaubProcessed.Subscribe(OnValidDaubProcessed);
        }

        protected override void OnStop()
        {
            // Queues are cleared first, so pending flights never reach the progress maths once the
            // server result has been written.
            ResetProgressQueue();
            // Replaces the local tier and progress with the server's values, if a reward summary
            // arrived.
            UpdateRoundProgress();
            _eventAggregator.Service.DaubOMeterRoundStarted
                .Unsubscribe(OnDaubOMeterRoundStarted);
            _eventAggregator.Room.ValidDaubProcessed.Unsubscribe(OnValidDaubProcessed);
            _eventAggregator.Room.RewardReceived.Unsubscribe(OnReward);

            if (IsProgressActive)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            _promosManager.DisposeIfNotNull();
            _daubOMeterAnimator.DisposeIfNotNull();

            _collectedQueue.Clear();
        }

        protected abstract void AddProgressView();

        protected abstract void RemoveProgressView();

        protected abstract Task ShowViewAnimatedAsync();

        protected virtual async Task UpdateProgressAnimatedAsync(int toProgress, bool onlyText = false)
        {
            // Animates from the current Progress percent to toProgress on the content node's frame
            // pulse, and can be cut short by StopToken.
            await ActionUtils.StartActionAsync(
                new DaubOMeterFillProgressAction(
                    Progress,
                    toProgress,
                    ProgressView.ProgressMarker,
                    ProgressView.ProgressBar,
                    _daubOMeterSoundPlayer,
                    onlyText),
                NodeUtils.GetFramePulse(ProgressView.Content),
                StopToken);
            // The final value is stored and pushed to the view after the action, so the view ends
            // on the exact target.
            Progress = toProgress;
            ProgressView.SetProgress(Progress, onlyText);
        }

        protected virtual async Task UpdateTierAnimatedAsync(int tier)
        {
            // The value given to the tier animation is capped at 5; for tier 7 the animation
            // receives 5 while TierNumber becomes 7.
            var oldTier = System.Math.Min(5, tier);
            await PlayUpdateTierAnimationAsync(oldTier);
            // Resetting to 0 makes the following fill animation start from an empty bar in the new
            // tier.
            Progress = 0;
            TierNumber = tier;
        }

        protected abstract Task PlayUpdateTierAnimationAsync(int tier);

        protected abstract Task PlaySuperSymbolTargetAnimationAsync(int multiplier);

        private async void OnDaubOMeterRoundStarted(DaubOMeterDataModel model)
        {
            // The provider's RoundData is the shared model that IncreaseProgress later mutates in
            // place.
            _daubOMeterModuleInfoProvider.ResetRoundData(model);

            await ShowBarAsync(model);
        }

        private async Task ShowBarAsync(DaubOMeterDataModel model)
        {
            if (!IsProgressActive)
            {
                // The creation can be cancelled by StopToken, and in that case nothing else is set
                // up.
                var reselt = await _daubOMeterViewsFactory.CreateProgressViewAsync(StopToken);
                if (reselt.IsCancelled)
                {
                    return;
                }
                ProgressView = reselt.Result;
                // The top rank places are hidden before the bar is added, and the controller is
                // checked again because this await may outlive it.
                await _bingoRoomLayoutView.GetView<IRankView>().HideRankTopPlacesInTurnAsync(StopToken);
                if (IsControllerDead)
                {
                    return;
                }
                AddProgressView();
                _promosManager.SetLongestPromoTimerView(ProgressView);
                TierNumber = model.tier;
                // Progress holds a percent of the current tier, not a raw daub count.
                Progress = model.currentTier.GetProgressPercent(model.progress);

                ProgressView.InitializeView(TierNumber, Progress);
                var rewards = model.currentTier.GetRewardsModels();

                // Rewards are set before the reveal animation, and collected items are released
                // only after both steps finish.
                await new Flow(StopToken, "StartDaubOMeterFlow")
                    .WithTask(() => SetRewardsAsync(rewards))
                    .WithTask(ShowViewAnimatedAsync)
                    .WithVoid(() =>
                    {
                        // From here on OnValidDaubProcessed drains the queue directly instead of
                        // leaving cells waiting.
                        _barShown = true;
                        AccrueCollected();
                    })
                    .Run();
            }
        }

        private void AccrueCollected()
        {
            // Returning on _itemsCollecting stops a nested call from draining the same queue
            // twice.
            if (_itemsCollecting || _collectedQueue.Count == 0)
            {
                return;
            }

            _itemsCollecting = true;

            while (_collectedQueue.Count > 0)
            {
                var cell = _collectedQueue.Dequeue();
                // Each flight starts without awaiting, so several items can be in the air at once;
                // they may land in a different order than they were queued.
                MoveItemToProgressBarAsync(cell).AvoidUnobserved();
            }

            _itemsCollecting = false;
        }

        private async void UpdateProgress()
        {
            if (_progressUpdating || _movedQueue.Count == 0)
            {
                return;
            }

            _progressUpdating = true;

            // Items that land while an earlier one is animating join _movedQueue and are picked up
            // by this same loop rather than by a second one.
            while (_movedQueue.Count > 0 && IsControllerAlive)
            {
                var superSymbol = _movedQueue.Dequeue().WithCollectedMode(BingoModifiers.DaubOMeterSuper);

                IncreaseProgress(superSymbol);

                // Awaiting here keeps tier and fill animations from overlapping between items.
                await UpdateViewAnimatedAsync(_daubOMeterModuleInfoProvider.RoundData);
            }

            _progressUpdating = false;
        }

        private void IncreaseProgress(bool forSuperSymbol)
        {
            var model = _daubOMeterModuleInfoProvider.RoundData;
            // The multiplier depends on whether the cell is a super symbol, so one arrival can add
            // more than one step.
            model.progress += _daubOMeterModuleInfoProvider.RoundData.GetMultiplier(forSuperSymbol);

            // Only one tier advance happens per arrival; with a threshold of 50, progress 48 and
            // multiplier 3, the total is 51, so the tier goes up and 1 carries over.
            if (model.progress >= model.currentTier.totalDaubsToComplete)
            {
                model.tier++;
                // The threshold is subtracted before currentTier is replaced, so the carry uses
                // the completed tier's total.
                model.progress -= model.currentTier.totalDaubsToComplete;
                model.currentTier = model.nextTier;
                _daubOMeterModuleInfoProvider.TierUpdated = true;
            }
            _daubOMeterModuleInfoProvider.ProgressUpdated = true;
        }

        private void OnReward(BBRewardSummaryDataModel rewards)
        {
            // Only the personal progressive part of the summary is kept; a later reward replaces
            // an earlier one.
            _roundResult = rewards.CityModules.personal_progressive;
        }

        private void OnValidDaubProcessed(ICardCell cell)
        {
            // Cells collected under neither DaubOMeter modifier are ignored.
            if (!cell.WithCollectedMode(BingoModifiers.DaubOMeterSuper) &&
                !cell.WithCollectedMode(BingoModifiers.DaubOMeter))
            {
                return;
            }

            _collectedQueue.Enqueue(cell);

            // Before the bar is shown, cells only wait in the queue. ShowBarAsync drains it once the
            // bar is shown.
            if (IsProgressActive && _barShown)
            {
                AccrueCollected();
            }
        }

        private async Task MoveItemToProgressBarAsync(ICardCell cell)
        {
            var forSuperSymbol = cell.WithCollectedMode(BingoModifiers.DaubOMeterSuper);
            var itemPos = cell.View.WorldPosition;
            // The target is read in world space so the item can travel on the announcer layer,
            // outside the card's own hierarchy.
            var progressPos = ProgressView.CollectTargetPlaceholder.TransformModel.WorldTransform.Position;
            var multiplier = _daubOMeterModuleInfoProvider.RoundData.GetMultiplier(forSuperSymbol);
            var announcerLayer = _bingoRoomLayoutView.GetNode<ContainerNode>("announcer");

            if (forSuperSymbol)
            {
                // Super symbols get their own flight, then a subclass-defined target effect that
                // shows the multiplier.
                await _daubOMeterAnimator.PlayMoveSuperSymbolItemToProgressBarAnimationAsync(itemPos, progressPos, announcerLayer, StopToken);

                if (IsControllerDead)
                {
                    return;
                }

                await PlaySuperSymbolTargetAnimationAsync(multiplier);
            }
            else
            {
                await _daubOMeterAnimator.PlayMoveItemToProgressBarAnimationAsync(itemPos, progressPos, announcerLayer, StopToken);

                if (IsControllerDead)
                {
                    return;
                }

                await ProgressView.PlayTargetAnimationAsync(multiplier);
            }

            if (IsControllerDead)
            {
                return;
            }

            // A cell counts toward progress only after its animation completes and the controller
            // is still alive.
            _movedQueue.Enqueue(cell);
            UpdateProgress();
        }

        private void UpdateRoundProgress()
        {
            if (_roundResult == null)
            {
                return;
            }

            // The flag stays set if it was already set; otherwise it is set when the server
            // progress differs from the local one.
            _daubOMeterModuleInfoProvider.ProgressUpdated = _daubOMeterModuleInfoProvider.ProgressUpdated
                || _roundResult.progress != _daubOMeterModuleInfoProvider.RoundData.progress;
            // A tier change is also reported when the local progress is ahead of the server's at
            // tier 5 or above; local 10 against server 4 at tier 5 sets it.
            _daubOMeterModuleInfoProvider.TierUpdated = _daubOMeterModuleInfoProvider.TierUpdated
                || (_daubOMeterModuleInfoProvider.RoundData.progress > _roundResult.progress &&
                    _roundResult.tier >= 5);
            _daubOMeterModuleInfoProvider.RoundData.tier = _roundResult.tier;
            _daubOMeterModuleInfoProvider.RoundData.progress = _roundResult.progress;
        }

        private void ResetProgressQueue()
        {
            _progressUpdating = false;
            _itemsCollecting = false;
            // Both queues are cleared together with their guards, so a later start cannot be
            // blocked by a stale flag.
            _movedQueue.Clear();
            _collectedQueue.Clear();
        }

        private async Task UpdateViewAnimatedAsync(DaubOMeterDataModel model)
        {
            // The percent is computed from the model before any tier animation, because the model
            // already holds the new tier's data.
            var progress = model.currentTier.GetProgressPercent(model.progress);
            // TierNumber lags behind the model until UpdateTierAnimatedAsync runs, so this
            // comparison detects a tier reached by IncreaseProgress.
            if (model.tier > TierNumber)
            {
                await UpdateTierAnimatedAsync(model.tier);
                var rewards = model.currentTier.GetRewardsModels();
                await SetRewardsAsync(rewards);
                // Reward animation starts only after the new tier's table has been attached.
                ProgressView.StartRewardsAnimation();
            }

            await UpdateProgressAnimatedAsync(progress);
        }

        private async Task SetRewardsAsync(RewardModel[] rewards)
        {
            var rewardsTableViewResult = await CreateRewardsTableAsync(rewards, StopToken);
            if (rewardsTableViewResult.IsCancelled)
            {
                return;
            }
            var rewardsTableView = rewardsTableViewResult.Result;
            ProgressView.SetRewardsTable(rewardsTableView);
        }

        private Task<OperationResult<IDaubOMeterRewardsTableView>> CreateRewardsTableAsync(RewardModel[] rewards, System.Threading.CancellationToken token)
        {
            // The placeholder's size is used for both size parameters, and the table takes its
            // colours from the tier text.
            var size = ProgressView.RewardsTablePlaceholder.BoundingRect.Size();
            var tableColor = ProgressView.TierText.TransformModel.Color;

            var parameters = new DaubOMeterRewardsTableParameters(
                ProgressView.TierText.GetOutlineLayersColors(),
                tableColor,
                size,
                size);

            return _rewardsTableViewFactory.CreateAsync(rewards, parameters, token);
        }

        private void HideBar()
        {
            if (!IsProgressActive)
            {
                return;
            }

            // The subclass detaches the view first, then the view is disposed.
            RemoveProgressView();
            ProgressView.Dispose();
        }

        #endregion  
    }
}
