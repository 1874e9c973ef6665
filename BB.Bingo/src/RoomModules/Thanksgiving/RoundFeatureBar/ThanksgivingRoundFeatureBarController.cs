/*
 * Puts a Thanksgiving feature bar into the rank view's top layout and plays an animation for each
 * good bingo. OnInitialize creates the Mods boost holder, reads the mode index and registers a
 * good-bingo priority item. OnStart subscribes to GoodBingoCalled and then loads the bar. OnStop
 * unsubscribes and removes the bar if it was added, and OnDispose unregisters the priority item
 * and disposes the boost holder. For each bingo, while this module holds top priority, an
 * animation view is placed on the card. After its intro, an item flies to the bar's progress
 * target, and the bar then moves to the one-bingo or multiple-bingo state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Features.Boosts.Models;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views;
using BB.Controllers;
using Core.Utils;
using Monosyne;
using Monosyne.Extensions;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar
{
    internal class ThanksgivingRoundFeatureBarController : ControllerBase
    {
        /// <summary>
        /// Per-instance inputs: the room's cards, used to map a bingo result to a card view, and
        /// the boost flag that picks the bar view variant.
        /// </summary>
        internal class Parameters
        {
            public readonly IReadOnlyCollection<IBingoCard> Cards;
            public readonly bool IsBoostActive;

            public Parameters(
                IReadOnlyCollection<IBingoCard> cards,
                bool isBoostActive)
            {
                Cards = cards;
                IsBoostActive = isBoostActive;
            }
        }

        private readonly bool _isBoostActive;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IReadOnlyCollection<IBingoCard> _cards;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IThanksgivingViewsFactory _thanksgivingViewsFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IThanksgivingInfoProvider _thanksgivingInfoProvider;
        /// <summary>
        /// Called once, in OnInitialize, with BoostType.Mods; the holder it returns is owned here
        /// and disposed in OnDispose.
        /// </summary>
        private readonly Func<BoostType, IBingoRoomBoostHolder> _boostHolderFactory;
        private IBingoRoomBoostHolder _boostHolder;
        /// <summary>
        /// Checked on every good bingo, so the animation plays only while this module's item has
        /// top priority; unregistered in OnDispose.
        /// </summary>
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;

        /// <summary>
        /// Non-null only while the bar is in the top layout; OnStop uses it to decide whether
        /// HideBar runs.
        /// </summary>
        private RankPanelItemModel _barItemModel;
        private IThanksgivingRoundFeatureBarView _barView;
        /// <summary>
        /// Read once in OnInitialize and passed to every view factory call, so the bar, bingo
        /// animation and fly item views share one mode.
        /// </summary>
        private int _currentMode;
        /// <summary>
        /// Counts bingo animations that reached the bar and is never reset here; e.g. the third one
        /// sets the multiple state with 3.
        /// </summary>
        private int _collectedBingoCount;

        public ThanksgivingRoundFeatureBarController(Parameters parameters,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemFlyAnimator flyAnimator,
            IThanksgivingViewsFactory viewsFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IThanksgivingInfoProvider thanksgivingInfoProvider,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory)
        {
            _isBoostActive = parameters.IsBoostActive;
            _cards = parameters.Cards;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _thanksgivingViewsFactory = viewsFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _thanksgivingInfoProvider = thanksgivingInfoProvider;
            _boostHolderFactory = boostHolderFactory;
        }

        protected override void OnInitialize()
        {
            // The holder must exist before ShowBarAsync hands it the timer view and before
            // OnDispose disposes it.
            _boostHolder = _boostHolderFactory(BoostType.Mods);
            _currentMode = _bffModuleInfoProvider.GetCurrentModeIndex();
            _goodBingoAnimationPriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>(
                    "GoodBingoAnimation", GoodBingoAnimationPriority.Thanksgiving, true);
        }

        /// <summary>
        /// The handler is subscribed before the bar finishes loading, so a bingo can arrive while
        /// _barView is still null; ShowBingoAnimationAsync checks for that.
        /// </summary>
        protected override async void OnStart()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            // If the bar load was cancelled or never finished, nothing was added to the layout, so
            // there is nothing to remove.
            if (_barItemModel != null)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_goodBingoAnimationPriorityItem);
            _boostHolder.Dispose();
        }

        private async Task ShowBarAsync()
        {
            // The view variant depends on the mode and the boost flag; on cancellation the bar
            // fields stay null.
            var barViewOperation =
                await _thanksgivingViewsFactory.CreateRoundProgressBarViewAsync(_currentMode, _isBoostActive, StopToken);
            if (barViewOperation.IsCancelled)
            {
                return;
            }

            _barView = barViewOperation.Result;
            // The boost holder drives the timer embedded in the bar; HideBar clears this link
            // before the view is disposed.
            _boostHolder.SetBoostTimerView(_barView.BoostTimerView);
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            // Added at RoomModuleItem priority; a refusal from the rank view becomes a
            // BingoGameException.
            if (_layoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel) == false)
            {
                throw new BingoGameException(
                    "Can't add ThanksgivingRoundProgressBarView to top list layout!");
            }
        }

        /// <summary>
        /// Undoes ShowBarAsync in reverse order: remove from the layout, detach the timer, dispose
        /// the view, clear the model, then let the rank view show its top places again.
        /// </summary>
        private async void HideBar()
        {
            if (_layoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel) == false)
            {
                throw new BingoGameException(
                    "Can't remove ThanksgivingRoundProgressBarView from top list layout!");
            }

            _boostHolder.ClearBoostTimerView();
            _barView.Dispose();
            _barItemModel = null;
            await _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // When another module holds top priority, the bingo is ignored here and the counter is
            // not incremented.
            if (_bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
            {
                // The model's card id must match one of the cards passed in Parameters; First
                // throws InvalidOperationException when none matches.
                var card = _cards.First(x => x.Id == model.cardId);
                await ShowBingoAnimationAsync(card.View);
            }
        }

        /// <summary>
        /// Steps run in order: load the animation view, play its intro, fly an item to the bar,
        /// then update the bar state; cancellation or a dead controller ends the chain early.
        /// </summary>
        private async Task ShowBingoAnimationAsync(ICardView cardView)
        {
            var barViewOperation = await _thanksgivingViewsFactory.CreateBingoAnimationViewAsync(_currentMode, StopToken);
            if (barViewOperation.IsCancelled)
            {
                return;
            }

            var view = barViewOperation.Result;
            // Parented to the card's bingo placeholder so that the animation plays on the card
            // that won.
            cardView.BingoPlaceholder.AddChild(view);

            await ShowBingoViewAsync(view);
            // Each await can outlive the controller, and a bingo can come before the bar has
            // loaded, so both are checked before touching the bar view.
            if (IsControllerDead || _barView == null)
            {
                return;
            }

            // Both points are world positions: where the item leaves the card animation and the
            // bar's progress target.
            await ShowBingoItemFlyAnimationAsync(view.StartFlyingItemWorldPosition, _barView.ProgressTargetWorldPosition);
            if (IsControllerDead)
            {
                return;
            }

            // Reached even if the fly item load was cancelled, as long as the controller is still
            // alive.
            ShowWidgetAnimation();
        }

        private void ShowWidgetAnimation()
        {
            _collectedBingoCount++;
            // First bingo: count 1 gives the one-bingo state; the second gives the multiple state
            // with 2, and so on.
            if (_collectedBingoCount > 1)
            {
                _barView.SetMultipleBingoState(_collectedBingoCount);
            }
            else
            {
                _barView.SetOneBingoState();
            }
        }

        private Task ShowBingoViewAsync(IThanksgivingBingoAnimationView view)
        {
            // Subscribing before Play means an IntroCompleted raised during Play still completes
            // the task; the second lambda and StopToken are the unsubscribe callback and token
            // passed to TaskUtils.FromEventSafe.
            var task = TaskUtils.FromEventSafe(e =>
            {
                view.IntroCompleted += e;
            }, e =>
            {
                view.IntroCompleted -= e;
            }, StopToken);
            view.Play();
            return task;
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to)
        {
            var itemViewOperation =
                await _thanksgivingViewsFactory.CreateBingoAnimationFlyItemViewAsync(_currentMode, StopToken);
            if (itemViewOperation.IsCancelled)
            {
                return;
            }

            // The using block disposes the fly item view once the animation finishes or throws.
            using (var itemView = itemViewOperation.Result)
            {
                // Duration comes from the module config, BingoWinAnimationFlyDurationMs;
                // Vector2D.One and null are passed as they are.
                var parameters = new ItemFlyAnimationParameters(from, to,
                    _thanksgivingInfoProvider.Config.BingoWinAnimationFlyDurationMs, Vector2D.One, null);
                // Played in OverRoomPlaceholder so the item can travel from the card to the bar
                // above the rest of the room.
                await _flyAnimator.PlayFlyAnimationAsync(_layoutView.OverRoomPlaceholder,
                    itemView, parameters, StopToken);
            }
        }
    }
}
