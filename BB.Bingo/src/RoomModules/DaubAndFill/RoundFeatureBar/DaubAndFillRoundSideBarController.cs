/*
 * Shows a Daub and Fill progress bar in the room's top rank layout and advances it as card bars
 * complete during a round. Each card-bar completion flies an item from the card bar to the side
 * bar, then bumps a local counter and, until the required number of updates has run, queues a fill
 * animation so fills play one at a time. Meanwhile server step messages add up a daub total that
 * replaces the displayed count when the round finishes, and the shared token source is then
 * cancelled to stop pending flights and fills. Good-bingo calls play a win animation on the called
 * card when this module holds top priority.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Monosyne;
using Monosyne.Actions;

using BB.Assets;
using BB.MonosyneExt;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Common.Exception;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.DaubAndFill.Common;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Common.Events;

using Core;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar
{
    using BB.Bingo.Common.PriorityItemsService;
    using BB.Bingo.Common.Utils;
    using BB.Bingo.Room.Common.Communication.Models;
    using BB.Bingo.Room.Common.Mods;
    using BB.Bingo.Room.Common.PriorityService;
    using BB.Bingo.Room.Common.PriorityService.PrioritySets;
    using BB.Bingo.RoomModules.DaubAndFill.Common.Communication.Services;
    using BB.Controllers;
    using BB.Features.BingoGame;
    using BB.Utils;

    using System;

    internal class DaubAndFillRoundSideBarController : ControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IDaubAndFillViewsFactory _viewsFactory;

        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IDaubAndFillAnimator _daubAndFillAnimator;
        private readonly int _requiredMiniGameItemsCount;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IDaubAndFillCommunicationService _communicationService;
        private readonly IReadOnlyList<IBingoCard> _cards;
        private readonly DaubAndFillConfig _config;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        /// <summary>
        /// Mode index read at initialization and passed to the side bar view factory when the bar
        /// is created.
        /// </summary>
        private int _currentMode;
        private RankPanelItemModel _barItemModel;
        private IDaubAndFillRoundSideBarView _barView;
        /// <summary>
        /// Flights that landed before the round finished; this drives the displayed count while the
        /// round runs.
        /// </summary>
        private int _completedCardBarsCount;
        /// <summary>
        /// Queued bar updates that have actually run; compared with the required item count to stop
        /// queuing fills and to mark the final fill.
        /// </summary>
        private int _updateCardBarTaskCount;
        /// <summary>
        /// Daub total summed from server step messages; it becomes the displayed count once the
        /// round finishes.
        /// </summary>
        private int _realCompletedCardBarsCount;
        private ActionsExecutionQueue _actionsQueue;
        /// <summary>
        /// Linked to StopToken, so it is cancelled by a stop as well as by round finish; it is null
        /// before start and after stop.
        /// </summary>
        private CancellationTokenSource _actionsCancellationTokenSource;
        private bool _isRoundFinished;
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;

        public override bool HasFastInitialization => true;

        public DaubAndFillRoundSideBarController(IBffModuleInfoProvider bffModuleInfoProvider,
            IDaubAndFillViewsFactory viewsFactory,
            IBingoRoomLayoutView layoutView,
            IItemFlyAnimator flyAnimator,
            IDaubAndFillInfoProvider daubAndFillInfoProvider,
            IDaubAndFillAnimator daubAndFillAnimator,
            Parameters parameters,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            BingoEventAggregator bingoEventAggregator,
            IDaubAndFillCommunicationService communicationService,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _viewsFactory = viewsFactory;
            _layoutView = layoutView;
            _flyAnimator = flyAnimator;
            _daubAndFillAnimator = daubAndFillAnimator;
            _bingoEventAggregator = bingoEventAggregator;
            _communicationService = communicationService;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _config = daubAndFillInfoProvider.Config;
            _requiredMiniGameItemsCount = parameters.RequiredMiniGameItemsCount;
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.DaubAndFill);
            _cards = parameters.Cards;
        }

        private bool IsBarViewCreated => _barView != null;

        protected override void OnInitialize()
        {
            _currentMode = _bffModuleInfoProvider.GetCurrentModeIndex();
            // Unregistered in OnDispose; OnGoodBingoCalled plays the win animation only while this
            // item is the top priority.
            _goodBingoAnimationPriorityItem = _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", GoodBingoAnimationPriority.DaubAndFill, true);
        }

        protected override async void OnStart()
        {
            await ShowBarAsync();

            // A cancelled view load leaves _barView null, so nothing is subscribed; OnStop checks
            // the same condition and returns early.
            if (IsControllerDead || !IsBarViewCreated)
            {
                return;
            }

            _actionsCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _actionsQueue = new ActionsExecutionQueue(_actionsCancellationTokenSource.Token);

            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            // Replay delivers step messages that arrived before this subscription, so their daubs
            // are still counted.
            _communicationService.DaubAndFillStepsReceived.SubscribeWithReplay(OnStepsReceived);
        }

        protected override void OnStop()
        {
            if (!IsBarViewCreated)
            {
                return;
            }

            _communicationService.DaubAndFillStepsReceived.Unsubscribe(OnStepsReceived);
            _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);

            // Disposed here after unsubscribing, so no handler can cancel or read it afterwards.
            _actionsCancellationTokenSource.Dispose();
            _actionsCancellationTokenSource = null;
            _actionsQueue = null;

            HideBar();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem<GoodBingoAnimationPriority>(_goodBingoAnimationPriorityItem);
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            if (state.Equals(BingoRoundState.Finished))
            {
                _isRoundFinished = true;
                // Cancelling stops running flights and queued fill animations, and makes
                // FillBarAsync skip its counting when a flight lands.
                _actionsCancellationTokenSource.Cancel();

                // The server total overrides the local count. Example: 5 required, server total 6,
                // bar not completed: the counter shows 6 and the bar starts its transition to the
                // completed form.
                _barView.ChangeCount(_realCompletedCardBarsCount);
                if (_realCompletedCardBarsCount >= _requiredMiniGameItemsCount && !_barView.IsBarCompleted)
                {
                    // IsBarCompleted is set before the transition runs, so later fill updates see
                    // the bar as completed even though this task is not awaited.
                    _barView.ChangeFormBarAsync();
                }
            }
        }

        private void OnStepsReceived(DaubAndFillStepsModel model)
        {
            // Counts every action-data entry under each card of each Daub action in every step.
            // Example: one Daub action with two cards holding 2 and 1 entries adds 3.
            var daubAmount = model.steps.SelectMany(s => s.actions).Where(w => w.id == DaubAndFillActionType.Daub)
                .SelectMany(c => c.cards)
                .SelectMany(a => a.actionsData)
                .Count();
            _realCompletedCardBarsCount += daubAmount;
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is DaubAndFillCardBarCompletedForSideBarEvent model)
            {
                OnCardBarCompleted(model);
                // Returning true marks the event handled, so it does not reach the base handler.
                return true;
            }

            return base.HandleEvent(e);
        }

        private async void OnCardBarCompleted(DaubAndFillCardBarCompletedForSideBarEvent model)
        {
            // After the round finishes, completions are ignored because the server total already
            // fixes the displayed count.
            if (!_isRoundFinished)
            {
                await FillBarAsync(model.CardBarEvent);
            }
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            var isGoodBingoAnimationPriority = _bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem);

            if (isGoodBingoAnimationPriority)
            {
                var operationResult = await _viewsFactory.CreateBingoAnimationViewAsync(StopToken);
                // A view that finished loading after cancellation or controller death is disposed
                // and never attached.
                if (operationResult.IsCancelled || IsControllerDead)
                {
                    operationResult.DisposeIfCompleted();
                    return;
                }

                var animationView = operationResult.Result;
                // First throws if no card in this room has the called card id.
                var bingoPlaceholder = _cards.First(c => c.Id == model.cardId).View.BingoPlaceholder;
                bingoPlaceholder.AddChild(animationView);
                _soundPlayer.PlaySound("sound_win_animation");
                await animationView.PlayAsync();
            }
        }

        private async Task ShowBarAsync()
        {
            var operationResult = await _viewsFactory.CreateRoundSideBarViewAsync(_requiredMiniGameItemsCount, _currentMode, StopToken);
            // On cancellation _barView stays null, which OnStart uses to skip subscribing.
            if (operationResult.IsCancelled)
            {
                return;
            }

            _barView = operationResult.Result;

            // Wraps the view so the rank panel can order it among top layout items.
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);

            if (!_layoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel))
            {
                throw new BingoGameException("Can't add DaubAndFillRoundSideBarView to top list layout!");
            }
        }

        private async void HideBar()
        {
            // Throws if the bar item is not in the top layout, before the view is released.
            if (!_layoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
            {
                throw new BingoGameException("Can't remove DaubAndFillRoundSideBarView from top list layout!");
            }

            _barView.DisposeIfNotNull();
            _barView = null;
            _barItemModel = null;

            // After the bar leaves, the rank panel shows its top places again.
            await _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
        }

        private async Task FillBarAsync(DaubAndFillCardBarCompletedEvent model)
        {
            var cardBarView = model.CardBarView;
            // Converts the card bar content position from its parent's local space to world space,
            // matching the world-space target on the side bar.
            var worldStartPosition = cardBarView.Content.Parent.CalculateLocalToWorld(cardBarView.Content.TransformModel.Position);
            var card = model.BingoCard;

            await ShowItemFlyAnimationAsync(worldStartPosition, _barView.ProgressTargetWorldPosition);

            // A released or cancelled token source means the round finished or the controller
            // stopped during the flight; the count must not advance past the server value set at finish.
            if (_actionsCancellationTokenSource == null || _actionsCancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            // Example: 3 required; the fourth landing raises the count to 4 and shows it, but by
            // then three updates have run, so no splash or fill is queued.
            _completedCardBarsCount++;
            _barView.ChangeCount(_completedCardBarsCount);

            if (_updateCardBarTaskCount < _requiredMiniGameItemsCount)
            {
                _barView.ShowSplash();
                // The queue runs fills one after another, so overlapping completions animate in
                // turn instead of at once.
                await _actionsQueue.EnqueueAndExecuteAsync(() => UpdateBarAsync(card.View.FramePulse));
            }
        }

        private Task UpdateBarAsync(IFramePulse framePulse)
        {
            // Incremented when the queued update runs, not when it is queued.
            _updateCardBarTaskCount++;
            if (!_barView.IsBarCompleted)
            {
                // The final flag is true only on the update whose ordinal equals the required
                // count; with 3 required, the third run passes true.
                return _daubAndFillAnimator.ShowUpdateSideBarAsync(_barView,
                    framePulse,
                    _completedCardBarsCount, 
                    _config.RoundSideBarFillDurationMs, 
                    _updateCardBarTaskCount == (_requiredMiniGameItemsCount),
                    _actionsCancellationTokenSource.Token);
            }

            return Task.CompletedTask;
        }

        private async Task ShowItemFlyAnimationAsync(Vector2D from, Vector2D to)
        {
            var operationResult = await _viewsFactory.CreateRoundFlyItemViewAsync(StopToken);
            if (operationResult.IsCancelled)
            {
                return;
            }

            // The flying item view is disposed as soon as the awaited flight ends.
            using (var itemView = operationResult.Result)
            {
                // The fly animator is shared, so its start and end callbacks are reassigned on
                // every flight to play the fly and land sounds.
                _flyAnimator.OnFlyingStarted = new FuncAction(() => _soundPlayer.PlaySound("sound_item_fly"));
                _flyAnimator.OnFlyingEnded = new FuncAction(() => _soundPlayer.PlaySound("sound_item_land"));

                var gravity = new ItemFlyAnimationParameters(from, to, _config.RoundItemFlyDurationMs, Vector2D.One);
                await _flyAnimator.PlayFlyAnimationAsync(_layoutView.OverRoomPlaceholder, itemView, gravity, _actionsCancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Construction arguments: the required number of mini-game items, and the round's bingo
        /// cards, which are searched by id for the win animation.
        /// </summary>
        public class Parameters
        {
            public readonly int RequiredMiniGameItemsCount;
            public readonly IReadOnlyList<IBingoCard> Cards;

            public Parameters(int requiredMiniGameItemsCount, IReadOnlyList<IBingoCard> cards)
            {
                RequiredMiniGameItemsCount = requiredMiniGameItemsCount;
                Cards = cards;
            }
        }
    }
}
