/*
 * Shows a round counter widget in the top rank panel and, for each good bingo, plays a win
 * animation on the winning card and flies an item from that card into the widget. OnInitialize
 * reads the mode index and registers a priority item. OnStart builds the widget asynchronously and
 * subscribes to good bingo events only once the widget exists. OnStop unsubscribes, removes the
 * widget and shows the rank top places again. The collected count is kept in the controller rather
 * than the view, so it outlives each widget instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Round.Views;
using BB.Controllers;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.CatchAndFire.Round
{
    internal class CatchAndFireRoundSideWidgetController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly ICatchAndFireViewsFactory _catchAndFireViewsFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ICatchAndFireInfoProvider _catchAndFireInfoProvider;
        private readonly IReadOnlyCollection<IBingoCard> _cards;
        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
        private readonly IBingoSoundPlayer _soundPlayer;

        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose; a bingo animation runs only
        /// while this item is top priority in the room priority service.
        /// </summary>
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
        private RankPanelItemModel _barItemModel;
        private ICatchAndFireRoundSideWidgetView _sideWidgetView;
        /// <summary>
        /// Read once in OnInitialize and passed to every view factory call, so all views created by
        /// this controller use the same mode.
        /// </summary>
        private int _currentMode;
        /// <summary>
        /// Counts fly items that have landed in the widget, not bingos called; the shown code only
        /// ever increments it.
        /// </summary>
        private int _collectedBingoCount;

        private bool IsBingoShown => _collectedBingoCount > 0;
        /// <summary>
        /// True only between a successful ShowBarAsync and HideBar, which sets the view back to
        /// null.
        /// </summary>
        private bool IsWidgetActive => _sideWidgetView != null;

        public CatchAndFireRoundSideWidgetController(
            Parameters parameters,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemFlyAnimator flyAnimator,
            ICatchAndFireViewsFactory catchAndFireViewsFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            ICatchAndFireInfoProvider catchAndFireInfoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy,
            Room.Common.Mods.IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _cards = parameters.Cards;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _catchAndFireViewsFactory = catchAndFireViewsFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _catchAndFireInfoProvider = catchAndFireInfoProvider;
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
            _soundPlayer = modsSoundPlayerProvider.Provide(Room.Common.Mods.BingoModifiers.CatchAndFire);
        }

        protected override void OnInitialize()
        {
            _currentMode = _bffModuleInfoProvider.SelectedModeIndex;
            _goodBingoAnimationPriorityItem = _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>(
                "GoodBingoAnimation", GoodBingoAnimationPriority.CatchAndFire, true);
        }

        /// <summary>
        /// Because this is async void, Start returns before the widget exists; bingos called while
        /// the widget is loading get no animation, and if creation is cancelled no subscription is
        /// made at all.
        /// </summary>
        protected override async void OnStart()
        {
            await ShowBarAsync();
            if (IsWidgetActive)
            {
                _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            }
        }

        protected override void OnStop()
        {
            // Guarded so that it unsubscribes and hides only when OnStart actually got as far as
            // subscribing.
            if (IsWidgetActive)
            {
                _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            // Done here rather than in OnStop because the item is registered once in OnInitialize,
            // not on every start.
            _bingoRoomPriorityService.UnregisterItem(_goodBingoAnimationPriorityItem);
        }

        private async Task ShowBarAsync()
        {
            IOperationResult<ICatchAndFireRoundSideWidgetView> result =
                await _catchAndFireViewsFactory.CreateRoundSideWidgetViewAsync(_currentMode, StopToken);
            // On cancellation or a dead controller, any view that did finish loading is released
            // here and _sideWidgetView stays null, which keeps IsWidgetActive false.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _sideWidgetView = result.Result;
            // Kept in a field because RemoveItemFromLayout in HideBar needs the same model
            // instance that was added.
            _barItemModel = new RankPanelItemModel(_sideWidgetView, TopRankPanelPriority.RoomModuleItem);
            _topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
            // After a restart the new view shows the items already collected in this round.
            if (IsBingoShown)
            {
                _sideWidgetView.Show();
                _sideWidgetView.SetBingoCount(_collectedBingoCount);
            }
        }

        private async void HideBar()
        {
            // The item is taken out of the layout before its view is disposed, and both fields are
            // cleared before the first await, so the widget counts as inactive as soon as OnStop
            // returns.
            _topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
            _sideWidgetView.Dispose();
            _sideWidgetView = null;
            _barItemModel = null;

            IRankView rankView = _layoutView.GetView<IRankView>();
            await rankView.ShowRankTopPlacesAsync();
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // When another priority item is on top, this bingo gets neither an animation nor a
            // count increment.
            if (_bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
            {
                // The card is matched by id among the cards passed in Parameters; First throws
                // InvalidOperationException if no card matches.
                IBingoCard targetCard = _cards.First(x => x.Id == model.cardId);
                await ShowBingoAnimationAsync(targetCard.View);
            }
        }

        private async Task ShowBingoAnimationAsync(ICardView cardView)
        {
            IOperationResult<ICatchAndFireBingoAnimationView> result =
                await _catchAndFireViewsFactory.CreateBingoAnimationViewAsync(_currentMode, StopToken);
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            ICatchAndFireBingoAnimationView view = result.Result;
            cardView.BingoPlaceholder.AddChild(view);

            // Subscribed before Play so that an IntroCompleted raised as soon as the animation
            // starts is not missed.
            Task introCompletedTask = TaskUtils.FromEventSafe(
                eventHandler => view.IntroCompleted += eventHandler, eventHandler => view.IntroCompleted -= eventHandler, StopToken);

            // Steps run in order: start the win animation, wait for its intro (the view raises it
            // on the "fly_out" scene event), then fly the item. Both positions are read only when
            // the third step starts, after the intro has finished.
            await new Flow(StopToken, "ShowBingoFlow")
                .WithVoid(() => view.Play())
                .WithTask(() => introCompletedTask)
                .WithTask(() => ShowBingoItemFlyAnimationAsync(
                    view.GetFlyStartWorldPosition(), _sideWidgetView.GetFlyingItemFlyEndWorldPosition(), UpdateSideWidget))
                .Run();
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to, Action flyCompletedAction)
        {
            IOperationResult<IModFlyAnimView> result =
                await _catchAndFireViewsFactory.CreateRoundFlyItemViewAsync(_currentMode, StopToken);
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            // The using block disposes the fly item view after the flight, even if the awaited
            // animation throws.
            using (IModFlyAnimView itemView = result.Result)
            {
                // The sound callbacks are set on the animator just for this flight and replaced
                // with empty actions afterwards, so later flights through the same animator don't
                // play these sounds.
                _flyAnimator.OnFlyingStarted = new FuncAction(() => _soundPlayer.PlaySound("sound_item_fly"), true);
                _flyAnimator.OnFlyingEnded = new FuncAction(() => _soundPlayer.PlaySound("sound_item_land"), true);

                // The duration in milliseconds comes from the module config, and
                // flyCompletedAction (UpdateSideWidget here) is passed to the animator as the
                // completion action.
                var parameters = new ItemFlyAnimationParameters(from, to, _catchAndFireInfoProvider.Config.BingoWinAnimationFlyDurationMs, Vector2D.One, flyCompletedAction);
                await _flyAnimator.PlayFlyAnimationAsync(_layoutView.OverRoomPlaceholder, itemView, parameters, StopToken);

                _flyAnimator.OnFlyingStarted = new EmptyIntervalAction(0f);
                _flyAnimator.OnFlyingEnded = new EmptyIntervalAction(0f);
            }
        }

        /// <summary>
        /// Runs when the flight completes. The first landed item switches the widget to its shown
        /// state; after that only the text changes. For example, a count of 0 calls Show and
        /// becomes 1 with text "1", and the next bingo sets the text to "2".
        /// </summary>
        private void UpdateSideWidget()
        {
            if (!IsBingoShown)
            {
                _sideWidgetView.Show();
            }

            _collectedBingoCount++;

            _sideWidgetView.SetBingoCount(_collectedBingoCount);
        }

        /// <summary>
        /// Supplies the cards that cardId values from good bingo events are resolved against.
        /// </summary>
        internal class Parameters
        {
            public readonly IReadOnlyCollection<IBingoCard> Cards;

            public Parameters(IReadOnlyCollection<IBingoCard> cards)
            {
                Cards = cards;
            }
        }
    }
}
