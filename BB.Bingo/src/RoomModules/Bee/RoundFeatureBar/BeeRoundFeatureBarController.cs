/*
 * Shows the Bee modifier's round progress bar in the top rank panel and plays a per-card animation
 * for each good bingo. OnInitialize registers a priority item. OnStart subscribes to the
 * good-bingo event, then loads the bar view and adds it to the layout. OnStop unsubscribes and, if
 * the bar was added, removes it and restores the rank top places. For each good bingo, when Bee
 * holds top priority, an animation plays on the matching card, an item flies from it to the bar,
 * and the bar's state and multiplier update. The win and collected counters are shared by
 * overlapping animations and are not reset here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Features.Boosts.Models;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar
{
    internal class BeeRoundFeatureBarController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBeeViewsFactory _viewsFactory;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ITopRankAddingItemStrategy _addingItemStrategy;
        private readonly IBeeInfoProvider _beeInfoProvider;
        private readonly IItemFlyAnimator _flyAnimator;
        /// <summary>
        /// Mode index read once at construction and passed to every view factory call.
        /// </summary>
        private readonly int _currentMode;

        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly Parameters _parameters;
        private IBeeRoundFeatureBarView _barView;
        private RankPanelItemModel _barItemModel;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose; good-bingo animations run only
        /// while this item is top priority.
        /// </summary>
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
        /// <summary>
        /// Holds the "waiting" transition started by the first win. Later wins await it before
        /// switching to the next-bingo state so the two transitions don't overlap. It starts
        /// completed so it is always awaitable.
        /// </summary>
        private Task _beeWaitingTask = Task.CompletedTask;
        /// <summary>
        /// Incremented as each flight starts; it decides whether a win is the first or a later one.
        /// </summary>
        private int _winCardsCount;
        /// <summary>
        /// Incremented after each flight lands; it is shown as a multiplier once it exceeds 1.
        /// </summary>
        private int _collectedBingoCount;
        private readonly IBingoRoomBoostHolder _fastModeBoostHolder;

        public BeeRoundFeatureBarController(Parameters parameters, IBeeViewsFactory viewsFactory, BingoEventAggregator bingoEventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            ITopRankAddingItemStrategy addingItemStrategy, IBingoRoomLayoutView layoutView,
            IBingoRoomPriorityService bingoRoomPriorityService, IBeeInfoProvider beeInfoProvider, IItemFlyAnimator flyAnimator,
            IFeatureModsSoundPlayerProvider soundPlayerProvider, Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _bingoEventAggregator = bingoEventAggregator;
            _addingItemStrategy = addingItemStrategy;
            _layoutView = layoutView;
            _flyAnimator = flyAnimator;
            _beeInfoProvider = beeInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _currentMode = bffModuleInfoProvider.GetCurrentModeIndex();
            _soundPlayer = soundPlayerProvider.Provide(BingoModifiers.Bee);
            // Boost holder for BeeFastMode. It gets the bar's timer view once the bar loads, loses
            // it in HideBar, and is disposed in OnDispose.
            _fastModeBoostHolder = boostHolderFactory(BoostType.BeeFastMode);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _goodBingoAnimationPriorityItem = _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", GoodBingoAnimationPriority.Bee);
        }

        protected override async void OnStart()
        {
            // The subscription is made before the bar load is awaited, so OnStop unsubscribes even
            // when the load never finished.
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            // _barItemModel is set only as the last step of ShowBarAsync, so null means the load
            // was cancelled or is still pending and there is nothing to remove.
            if (_barItemModel != null)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_goodBingoAnimationPriorityItem);
            _fastModeBoostHolder.Dispose();
        }

        private async Task ShowBarAsync()
        {
            var barViewOperation = await _viewsFactory.CreateRoundProgressBarViewAsync(_currentMode, _parameters.IsFastModeActive, StopToken);
            // A stop during loading cancels the operation, and returning leaves _barView and
            // _barItemModel null.
            if (barViewOperation.IsCancelled)
            {
                return;
            }
            _barView = barViewOperation.Result;
            // Lives are written once here and are not updated by this controller afterwards.
            _barView.SetBeeLives(_beeInfoProvider.MiniGameModel.LivesCount);
            _fastModeBoostHolder.SetBoostTimerView(_barView.BarContentView.FastModeTimerView);
            // The model is created and added to the layout last, so a non-null _barItemModel
            // implies the view and timer were already set.
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            _addingItemStrategy.AddItemToLayout(_barItemModel);
        }

        private async void HideBar()
        {
            // Detaches the timer view from the boost holder before the bar view that owns it is
            // disposed.
            _fastModeBoostHolder.ClearBoostTimerView();
            _addingItemStrategy.RemoveItemFromLayout(_barItemModel);
            _barView.DisposeIfNotNull();
            _barItemModel = null;
            // With the bar removed, the rank view is asked to show its top places again.
            await _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // When another modifier holds priority, the event is ignored here and neither counter
            // changes.
            if (_bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
            {
                // First throws InvalidOperationException if no card in Parameters.Cards has
                // model.cardId.
                var card = _parameters.Cards.First(c => c.Id == model.cardId);
                await ShowBingoWinAnimationAsync(card.View);
            }
        }

        private async Task ShowBingoWinAnimationAsync(ICardView cardView)
        {
            var viewOperation = await _viewsFactory.CreateBingoAnimationViewAsync(_currentMode, _parameters.IsFastModeActive, StopToken);
            if (viewOperation.IsCancelled)
            {
                return;
            }
            var view = viewOperation.Result;
            // A new animation view is created for every bingo and attached to that card's bingo
            // placeholder.
            cardView.BingoPlaceholder.AddChild(view);
            await ShowBingoViewAsync(view);
            // Each await can span a stop, and a bingo can come before the bar has loaded, so both
            // are checked before touching the bar.
            if (IsControllerDead || _barView == null)
            {
                return;
            }
            // Both points are world positions: the start comes from the card animation's fly
            // placeholder, and the target is read from the bar once, when the call is made.
            await ShowBingoItemFlyAnimationAsync(view.StartFlyingItemWorldPosition, _barView.GetProgressTargetWorldPosition);
            if (IsControllerDead)
            {
                return;
            }
            ShowBingoCardsCount();
        }

        private Task ShowBingoViewAsync(IBeeBingoAnimationView view)
        {
            // Waits on IntroCompleted, which the view raises on the scene's "fly_out" event, with
            // StopToken passed along.
            _soundPlayer.PlaySound("sound_win_animation");
            view.Play();
            return TaskUtils.FromEventSafe(a => view.IntroCompleted += a, a => view.IntroCompleted -= a, StopToken);
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to)
        {
            var itemViewOperation = await _viewsFactory.CreateBingoAnimationFlyItemViewAsync(_currentMode, _parameters.IsFastModeActive, StopToken);
            if (itemViewOperation.IsCancelled)
            {
                return;
            }
            // Started before the flight so the bar's waiting state plays while the item is in the
            // air; it is awaited after landing.
            var beeAnimationTask = ShowBeeWaitingAsync();
            using (var itemView = itemViewOperation.Result)
            {
                // Callbacks are assigned on the shared animator before each flight. On landing,
                // the bar switches to its win state.
                _flyAnimator.OnFlyingStarted = new FuncAction(() => _soundPlayer.PlaySound("sound_fly"), true);
                _flyAnimator.OnFlyingEnded = new FuncAction(() =>
                {
                    _soundPlayer.PlaySound("sound_land");
                    _barView.SetBingoReceivedState();
                }, true);
                // The flight duration comes from the Bee config, in milliseconds.
                var parameters = new ItemFlyAnimationParameters(from, to, _beeInfoProvider.Config.RoundItemFlyDurationMs);
                await _flyAnimator.PlayFlyAnimationAsync(_layoutView.OverRoomPlaceholder, itemView, parameters, StopToken);
                // Counted only after landing. For example, with two winning cards the first
                // landing gives 1 and no multiplier, and the second gives 2, showing "x2".
                _collectedBingoCount++;
            }
            // The item view is disposed when the using block ends, before the waiting transition
            // is awaited.
            if (IsControllerAlive)
            {
                await beeAnimationTask;
            }
        }

        private async Task ShowBeeWaitingAsync()
        {
            // Pre-increment: the win that makes the count 1 starts the "waiting" transition and
            // stores it. Wins 2, 3 and so on await that stored task, then set the next-bingo
            // state.
            if (++_winCardsCount == 1)
            {
                _beeWaitingTask = _barView.SetWaitingForBingoStateAsync();
            }
            else
            {
                await _beeWaitingTask;
                _barView.SetWaitingForNextBingoState();
            }
        }

        private void ShowBingoCardsCount()
        {
            // A single collected bingo changes nothing; two plays the multiplier sound and shows
            // "x2".
            if (_collectedBingoCount > 1)
            {
                _soundPlayer.PlaySound("sound_multiplier");
                _barView.SetGoodBingoCardsCount(_collectedBingoCount);
            }
        }

        /// <summary>
        /// Carries the round's cards, used to find a card view by id, and the fast-mode flag passed
        /// to every view factory call.
        /// </summary>
        public class Parameters
        {
            public readonly IReadOnlyCollection<IBingoCard> Cards;
            public readonly bool IsFastModeActive;

            public Parameters(IReadOnlyCollection<IBingoCard> cards, bool isFastModeActive)
            {
                Cards = cards;
                IsFastModeActive = isFastModeActive;
            }
        }
    }
}
