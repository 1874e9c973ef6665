/*
 * Shows a per-mode feature bar in the top rank panel and animates each good bingo into it.
 * OnInitialize reads the selected mode and registers this module's good-bingo animation priority
 * item. OnStart subscribes to good-bingo calls and then loads the bar. For each call that arrives
 * while this module holds top priority, a win animation plays on the matching card, and an item
 * flies from that card to the bar, which raises the bar's counter. OnStop unsubscribes and hides
 * the bar, and OnDispose unregisters the priority item, so OnInitialize has to run before any call
 * is handled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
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
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views;
using BB.Controllers;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar
{
    /// <summary>
    /// Controller lifecycle hooks come from ControllerBase; StopToken and IsControllerDead are the
    /// signals used to abandon work after a stop.
    /// </summary>
    internal class PlainTrailRoundFeatureBarController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IPlainTrailViewsFactory _plainTrailViewsFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IPlainTrailInfoProvider _plainTrailInfoProvider;
        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;

        /// <summary>
        /// Registered in OnInitialize and checked on every good-bingo call; only a top-priority
        /// result lets the animation run.
        /// </summary>
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
        /// <summary>
        /// Non-null only after the bar view was created and added to the layout, which is what
        /// OnStop uses to decide whether there is anything to hide.
        /// </summary>
        private RankPanelItemModel _barItemModel;

        private IPlainTrailRoundFeatureBarView _barView;
        /// <summary>
        /// Read once at initialization and passed to every view creation, so the bar, win animation
        /// and fly item all load for the same mode.
        /// </summary>
        private int _currentMode;
        /// <summary>
        /// Starts at zero and only grows, by one per fly item that reaches ReadyToAppear.
        /// </summary>
        private int _collectedBingoCount;

        /// <summary>
        /// Searched by card id for each good bingo to find the card view that hosts the win
        /// animation.
        /// </summary>
        private readonly IReadOnlyCollection<IBingoCard> _cards;

        public PlainTrailRoundFeatureBarController(
            Parameters parameters,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemFlyAnimator flyAnimator,
            IPlainTrailViewsFactory viewsFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IPlainTrailInfoProvider plainTrailInfoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy)
        {
            _cards = parameters.Cards;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _plainTrailViewsFactory = viewsFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _plainTrailInfoProvider = plainTrailInfoProvider;
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
        }

        protected override void OnInitialize()
        {
            // The mode is captured here, not per call, so a later change of the provider's
            // selected mode does not reach views created by this controller.
            _currentMode = _bffModuleInfoProvider.SelectedModeIndex;
            _goodBingoAnimationPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", GoodBingoAnimationPriority.PlainTrail, true);
        }

        /// <summary>
        /// Subscribing before awaiting the bar load means bingos during the load still play the
        /// card animation; only their fly step is skipped while _barView is null.
        /// </summary>
        protected override async void OnStart()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);

            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);

            // The model stays null when bar creation was cancelled or had not finished, and then
            // nothing was added to the layout.
            if (_barItemModel != null)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_goodBingoAnimationPriorityItem);
        }

        private async Task ShowBarAsync()
        {
            // StopToken lets a stop cancel the load; on cancellation the bar and model stay null.
            var barViewCreationOperation = await _plainTrailViewsFactory.CreateRoundFeatureBarViewAsync(_currentMode, StopToken);
            if (barViewCreationOperation.IsCancelled)
            {
                return;
            }

            _barView = barViewCreationOperation.Result;
            // Wrapped as a rank panel item with the room-module priority so the top rank strategy
            // can place it among the other top entries.
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            _topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
        }

        /// <summary>
        /// The order is to take the item out of the layout, dispose its view, clear the model and
        /// then ask the rank view to show its top places again.
        /// </summary>
        private async void HideBar()
        {
            _topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
            _barView.Dispose();
            _barItemModel = null;

            await _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // When another item holds top priority, the bingo is ignored: no animation plays and
            // the counter does not change.
            if (_bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
            {
                // First throws InvalidOperationException when no card in _cards has the called
                // card id.
                var card = _cards.First(x => x.Id == model.cardId);
                await ShowBingoAnimationAsync(card.View);
            }
        }

        private async Task ShowBingoAnimationAsync(ICardView cardView)
        {
            // A new win animation view is created for each bingo and attached to that card's bingo
            // placeholder.
            var viewCreationOperation = await _plainTrailViewsFactory.CreateBingoAnimationViewAsync(_currentMode, StopToken);
            if (viewCreationOperation.IsCancelled)
            {
                return;
            }

            var view = viewCreationOperation.Result;
            cardView.BingoPlaceholder.AddChild(view);
            
            await ShowBingoViewAsync(view);
            // The controller may stop during the intro, or the bar may not have loaded yet; the
            // fly step would then use a stopped controller's bar or none.
            if (IsControllerDead || _barView == null)
            {
                return;
            }

            await ShowBingoItemFlyAnimationAsync(view.FlyStartWorldPosition, _barView.FlyingItemFlyEndWordPosition);
        }

        private Task ShowBingoViewAsync(IPlainTrailBingoAnimationView view)
        {
            // The handler is attached before Play so an IntroCompleted raised during Play is not
            // missed.
            var introCompleteTask = TaskUtils.FromEventSafe(
                e => view.IntroCompleted += e,
                e => view.IntroCompleted -= e,
                StopToken);
            view.Play();

            return introCompleteTask;
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to)
        {
            // Each flight gets its own item view, loaded for the current mode and cancelled by
            // StopToken.
            var itemViewCreationOperation = await _plainTrailViewsFactory.CreateBingoAnimationFlyItemViewAsync(_currentMode, StopToken);
            if (itemViewCreationOperation.IsCancelled)
            {
                return;
            }

            // The using block disposes the item view once the flight ends.
            using (var itemView = itemViewCreationOperation.Result)
            {
                // The counter is tied to the item's ReadyToAppear during the flight only and is
                // detached after the animator returns.
                itemView.ReadyToAppear += OnIncreaseBingoCounter;

                // The flight starts at the card animation's start point and ends at the bar's end
                // point, and its duration comes from the PlainTrail config in milliseconds.
                var flyParameters = new ItemFlyAnimationParameters(
                    from,
                    to,
                    _plainTrailInfoProvider.Config.BingoWinAnimationFlyDurationMs,
                    Vector2D.One);

                // The item flies in the over-room placeholder so it can cross from the card area
                // to the rank panel.
                await _flyAnimator.PlayFlyAnimationAsync(
                    _layoutView.OverRoomPlaceholder,
                    itemView,
                    flyParameters,
                    StopToken);

                itemView.ReadyToAppear -= OnIncreaseBingoCounter;
            }
        }

        private void OnIncreaseBingoCounter()
        {
            // For example, after three fly items have reached ReadyToAppear, the count is 3 and
            // the bar shows 3.
            _collectedBingoCount++;
            _barView.SetBingoCount(_collectedBingoCount);
        }

        /// <summary>
        /// Carries the room's cards into the controller's constructor.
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
