/*
 * Shows a bar in the room's top rank layout for the bingo progressive modifier. On each good bingo
 * it plays a win animation on the called card, flies an item from the card to the bar, and
 * advances the bar by one step. OnInitialize registers a priority item, OnStart subscribes to
 * GoodBingoCalled before loading the bar, OnStop unsubscribes and removes the bar, and OnDispose
 * unregisters the priority item. A bingo plays its animation only while that priority item is top
 * priority. The bar view, the mode index and the cached fly duration are shared between the start
 * path and the bingo handler.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar
{
    using BB.Assets;
    using BB.Bingo.Common.Exception;
    using BB.Bingo.Common.PriorityItemsService;
    using BB.Bingo.Common.Sounds;
    using BB.Bingo.Room.Common.Communication.Models;
    using BB.Bingo.Room.Common.Events;
    using BB.Bingo.Room.Common.Layout;
    using BB.Bingo.Room.Common.Mods;
    using BB.Bingo.Room.Common.PriorityService;
    using BB.Bingo.Room.Common.PriorityService.PrioritySets;
    using BB.Bingo.Room.Common.Promo;
    using BB.Bingo.Room.Modules.Features.FlyAnimator;
    using BB.Bingo.RoomBasis.BingoCards.Card;
    using BB.Bingo.RoomBasis.Bff.Common;
    using BB.Bingo.RoomBasis.Ranks.Common.Models;
    using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
    using BB.Bingo.RoomModules.BingoProgressive.Common;
    using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
    using BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
    using BB.Controllers;
    using BB.Features.ResourceConfig;
    using BB.MonosyneExt.Utils;
    using Core;
    using Core.Utils;
    using Monosyne;
    using Monosyne.Actions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    internal class BingoProgressiveRoundProgressController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IBingoProgressiveViewsFactory _viewsFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IBingoRoomPromosService _cityPromoService;
        private readonly IBingoProgressivePathResolver _bingoProgressivePathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly Func<IRoundPromoBadgeViewPresenter> _promoTimerViewPresenterFactory;
        private readonly IBingoSoundPlayer _soundPlayer;

        private IRoundPromoBadgeViewPresenter _roundPromoBadgeViewPresenter;
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
        private RankPanelItemModel _barItemModel;
        private IBingoProgressiveRoundProgressBarView _barView;
        /// <summary>
        /// Index of the selected mode within the module model's modes, set in OnInitialize. It
        /// picks the animation views, the bar mode and the sound names; for example, index 2 plays
        /// "sound_run_2" and "sound_fly_2".
        /// </summary>
        private int _currentMode;
        /// <summary>
        /// -1 means the duration is not loaded yet. GetFlyItemDurationMsAsync keeps trying to load
        /// it until one config load completes.
        /// </summary>
        private int _flyItemDurationMs = -1;
        /// <summary>
        /// Cards searched by id when a bingo is called. Cleared in OnDispose.
        /// </summary>
        private IReadOnlyCollection<IBingoCard> _cards;

        public BingoProgressiveRoundProgressController(BingoProgressiveRoundProgressParameters parameters,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemFlyAnimator flyAnimator,
            IBingoProgressiveViewsFactory viewsFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IBingoRoomPromosService cityPromoService,
            IBingoProgressivePathResolver bingoProgressivePathResolver,
            IResourceConfigLoader resourceConfigLoader,
            Func<IRoundPromoBadgeViewPresenter> promoTimerViewPresenterFactory,
            Room.Common.Mods.IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _cards = parameters.Cards;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _viewsFactory = viewsFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _cityPromoService = cityPromoService;
            _bingoProgressivePathResolver = bingoProgressivePathResolver;
            _resourceConfigLoader = resourceConfigLoader;
            _promoTimerViewPresenterFactory = promoTimerViewPresenterFactory;
            // Sound player scoped to the BingoProgressive modifier. Every sound this controller
            // plays goes through it.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.BingoProgressive);
        }

        /// <summary>
        /// True from the point ShowBarAsync creates the bar item model until HideBar clears it.
        /// OnStop and the bingo flow use it to tell whether a bar exists.
        /// </summary>
        private bool BarShown => _barItemModel != null;

        protected override void OnInitialize()
        {
            // Maps the selected mode id to its position in the model's modes list.
            _currentMode = _bffModuleInfoProvider.Model.GetModeIndex(_bffModuleInfoProvider.SelectedMode.ModeId);
            // Competes with other modules for the good bingo animation slot. It must be
            // unregistered in OnDispose with this same item.
            _goodBingoAnimationPriorityItem = _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", GoodBingoAnimationPriority.BingoProgressive);
        }

        /// <summary>
        /// Async void: the subscription is made before the bar loads, so a bingo arriving first
        /// plays its card animation but flies no item.
        /// </summary>
        protected override async void OnStart()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            // If the bar load is cancelled, _barItemModel stays null. OnStop then skips HideBar.
            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            // Unsubscribing before hiding the bar stops new bingo flows from starting during
            // teardown.
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);

            if (BarShown)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            _cards = null;
            _bingoRoomPriorityService.UnregisterItem<GoodBingoAnimationPriority>(_goodBingoAnimationPriorityItem);
        }

        /// <summary>
        /// Async void event handler. When another item holds top priority, the bingo is ignored
        /// here. First throws if no card has the called id.
        /// </summary>
        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            if (_bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
            {
                var card = _cards.First(x => x.Id == model.cardId);
                await ShowBingoAnimationFlowAsync(card.View);
            }
        }

        private async Task ShowBingoAnimationFlowAsync(ICardView cardView)
        {
            // Promo state is read once and passed to both view loads, so the win animation and the
            // flying item use the same variant.
            var isPromoActive = _cityPromoService.IsPromoActive(PromoType.BingoProgressive);
            var loadBingoAnimationViewOperation = await ShowBingoViewAsync(cardView, isPromoActive);
            // The card animation has already played at this point. A cancelled load, or a bar that
            // is not shown yet or already hidden, ends the flow without flying an item.
            if (loadBingoAnimationViewOperation.IsCancelled || !BarShown)
            {
                return;
            }

            var view = loadBingoAnimationViewOperation.Result;
            await ShowBingoItemFlyAnimationAsync(view.StartFlyingItemWorldPosition, _barView.ProgressTargetWorldPosition, isPromoActive);
            // The flight is awaited, so the controller may have stopped meanwhile. The bar view is
            // not touched once it is no longer alive.
            if (!IsControllerAlive)
            {
                return;
            }
            _soundPlayer.PlaySound($"sound_run_{_currentMode}");
            // A call while a previous step is still running returns at once inside the bar view,
            // so quick bingos do not stack steps.
            await _barView.PlayStepAnimationAsync();
        }

        /// <summary>
        /// Loads the mode and promo variant of the win view, attaches it to the card's bingo
        /// placeholder, and plays it. It then waits for the view's IntroCompleted event, which the
        /// content's "fly_out" event raises, before returning the load operation for the caller to
        /// inspect. The view is not removed from the card here.
        /// </summary>
        private async Task<IOperationResult<IBingoProgressiveBingoAnimationView>> ShowBingoViewAsync(ICardView cardView, bool promoActive)
        {
            var loadViewOperation = await _viewsFactory.CreateBingoAnimationViewAsync(_currentMode, promoActive, StopToken);
            if (loadViewOperation.IsCancelled)
            {
                return loadViewOperation;
            }
            var view = loadViewOperation.Result;
            cardView.BingoPlaceholder.AddChild(view);
            _soundPlayer.PlaySound("sound_win_animation");
            view.Play();
            await TaskUtils.FromEventSafe(a => view.IntroCompleted += a, a => view.IntroCompleted -= a, StopToken);
            return loadViewOperation;
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to, bool promoActive)
        {
            // A new fly item view is loaded for every bingo and disposed once its flight ends.
            var loadItemViewOperation = await _viewsFactory.CreateBingoAnimationFlyItemViewAsync(_currentMode, promoActive, StopToken);
            if (loadItemViewOperation.IsCancelled)
            {
                return;
            }
            var itemView = loadItemViewOperation.Result;
            // The first completed config load is cached, so later bingos skip the load.
            var duration = await GetFlyItemDurationMsAsync();
            if (!IsControllerAlive)
            {
                return;
            }
            // The animator callback is replaced on every flight so the fly sound uses the current
            // mode index.
            _flyAnimator.OnFlyingStarted = new FuncAction(() => _soundPlayer.PlaySound($"sound_fly_{_currentMode}"));
            var flyAnimationParameters = new ItemFlyAnimationParameters(from, to, duration);
            // The item flies on the over-room placeholder, so it moves from the card's world
            // position to the bar's target world position above the room content.
            await _flyAnimator.PlayFlyAnimationAsync(_layoutView.OverRoomPlaceholder, itemView, flyAnimationParameters, StopToken);
            itemView.Dispose();
        }

        /// <summary>
        /// Order matters: load the view, set its mode so the bar's max and step are computed, add
        /// it to the top layout, then present the promo badge on it. Adding it to the layout fails
        /// loudly with a BingoGameException.
        /// </summary>
        private async Task ShowBarAsync()
        {
            var loadViewOperation = await _viewsFactory.CreateRoundProgressBarViewAsync(StopToken);
            if (loadViewOperation.IsCancelled)
            {
                return;
            }

            _barView = loadViewOperation.Result;
            // The mode count sizes the bar's maximum. See CalculateProgressMaxValue in the bar
            // view.
            _barView.SetMode(_currentMode, _bffModuleInfoProvider.Model.Modes.Length);
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            if (!_layoutView.GetView<BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views.IRankView>().TryAddToTopLayotuItem(_barItemModel))
            {
                throw new BingoGameException($"Can't add [{_barItemModel.View.GetType().Name}] bar item to top list layout!");
            }
            // A fresh badge presenter is created each time the bar is shown and disposed in
            // HideBar.
            _roundPromoBadgeViewPresenter = _promoTimerViewPresenterFactory();
            await _roundPromoBadgeViewPresenter.PresentAtAsync(_barView, StopToken);
        }

        /// <summary>
        /// Undoes ShowBarAsync in reverse order: dispose the badge presenter, remove the item from
        /// the top layout, show the rank top places again, then dispose the bar view and clear the
        /// model. Clearing the model makes BarShown false.
        /// </summary>
        private void HideBar()
        {
            _roundPromoBadgeViewPresenter.Dispose();
            _roundPromoBadgeViewPresenter = null;
            if (!_layoutView.GetView<BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views.IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
            {
                throw new BingoGameException($"Can't remove [{_barItemModel.View.GetType().Name}] bar item from top list layout!");
            }
            // Called without awaiting, so HideBar stays synchronous.
            _layoutView.GetView<BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views.IRankView>().ShowRankTopPlacesAsync();
            _barItemModel.View.Dispose();
            _barItemModel = null;
        }

        /// <summary>
        /// Lazily loads the fly duration from the bingo animation config. While the field is -1,
        /// each call resolves the path and requests the config, and only a completed operation
        /// stores flyDurationMs. For example, a config value of 800 is cached, and every later call
        /// returns 800 without loading.
        /// </summary>
        private async Task<int> GetFlyItemDurationMsAsync()
        {
            if (_flyItemDurationMs == -1)
            {
                var configPath = _bingoProgressivePathResolver.ResolveBingoAnimationConfigPath();
                var operation = await _resourceConfigLoader.GetConfigAsync<BingoProgressiveBingoAnimationConfig>(configPath, StopToken);
                if (operation.IsCompleted)
                {
                    _flyItemDurationMs = operation.Result.flyDurationMs;
                }
            }
            return _flyItemDurationMs;
        }
    }

    /// <summary>
    /// Construction input carrying the cards the controller searches by id.
    /// </summary>
    internal class BingoProgressiveRoundProgressParameters
    {
        public IReadOnlyCollection<IBingoCard> Cards;
    }
}
