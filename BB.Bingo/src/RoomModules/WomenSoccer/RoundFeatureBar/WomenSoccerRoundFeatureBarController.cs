/*
 * Runs the soccer mod's feature bar for one round. On start it subscribes to good bingo calls and
 * creates the bar view, adds it to the top rank panel and binds its timer to the lightning boost
 * holder. For each good bingo, while this module's animation has top priority, it plays a win
 * animation on the card and flies an item from the card to the bar. It then raises the collected
 * count and plays the bar's jump. Every view comes from the views factory with StopToken.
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
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Features.Boosts.Models;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar
{
    internal class WomenSoccerRoundFeatureBarController : ControllerBase
    {
        #region Parameters
    
        /// <summary>
        /// Per-round input: the cards that are matched by id against bingo calls, and whether the
        /// boost was active for this round.
        /// </summary>
        internal class Parameters
        {
            public readonly IReadOnlyCollection<IBingoCard> Cards;
            public readonly bool IsBoostActive;
    
            public Parameters(IReadOnlyCollection<IBingoCard> cards, bool isBoostActive)
            {
                Cards = cards;
                IsBoostActive = isBoostActive;
            }
        }
        
        #endregion

        public WomenSoccerRoundFeatureBarController(
            Parameters parameters,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemFlyAnimator flyAnimator,
            IWomenSoccerViewsFactory viewsFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IWomenSoccerInfoProvider womenSoccerInfoProvider,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
            ITopRankAddingItemStrategy topRankAddingItemStrategy,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _isBoostActive = parameters.IsBoostActive;
            _cards = parameters.Cards;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _womenSoccerViewsFactory = viewsFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
            _boostHolderFactory = boostHolderFactory;
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.WomenSoccer);
        }

        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;
        private readonly IReadOnlyCollection<IBingoCard> _cards;
        private readonly bool _isBoostActive;
        private readonly Func<BoostType, IBingoRoomBoostHolder> _boostHolderFactory;
        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
        private readonly IBingoSoundPlayer _soundPlayer;

        private IBingoRoomBoostHolder _boostHolder;
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
        private RankPanelItemModel _barItemModel;
        private IWomenSoccerRoundFeatureBarView _barView;
        private int _currentMode;
        /// <summary>
        /// Counts the bingos whose item reached the bar during this round; the bar shows it as "x"
        /// followed by the count.
        /// </summary>
        private int _collectedBingoCount;

        protected override void OnInitialize()
        {
            // The lightning boost holder gets the bar's timer view once the bar exists and is
            // disposed in OnDispose.
            _boostHolder = _boostHolderFactory(BoostType.LightningBoost);
            _currentMode = _bffModuleInfoProvider.SelectedModeIndex;
            // OnGoodBingoCalled plays an animation only while this item is top priority, and
            // OnDispose unregisters it.
            _goodBingoAnimationPriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", GoodBingoAnimationPriority.WomenSoccer, true);
        }

        /// <summary>
        /// Async void, so exceptions here are not observed by the caller. The subscription is made
        /// before the bar exists, so a bingo can arrive while _barView is still null; it then plays
        /// its card animation but flies no item.
        /// </summary>
        protected override async void OnStart()
        {
            if (_isBoostActive)
            {
                _soundPlayer.PlaySound("sound_fire_intro");
            }
            
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);

            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            // Unsubscribing first stops new bingos from starting animations while the bar is torn
            // down.
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            
            // _barItemModel is set only after the bar was added to the layout, so HideBar is
            // skipped when view creation was cancelled or has not finished.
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
            // If creation is cancelled, the method returns and leaves _barView and _barItemModel
            // null.
            var result = await _womenSoccerViewsFactory.CreateRoundProgressBarViewAsync(_currentMode, _isBoostActive, StopToken);
            if (result.IsCancelled) return;
            _barView = result.Result;
            _boostHolder.SetBoostTimerView(_barView.BoostTimerView);

            // RemoveItemFromLayout in HideBar must get this same model instance.
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            _topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
        }

        private async void HideBar()
        {
            // The bar leaves the layout and its timer is detached before the view is disposed; the
            // rank top places are shown again last.
            _topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
            _boostHolder.ClearBoostTimerView();
            _barView.Dispose();
            _barItemModel = null;
            await _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            if (_bingoRoomPriorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
            {
                // First throws if no card has the called id, so the bingo must belong to one of
                // this round's cards.
                var card = _cards.First(x => x.Id == model.cardId);
                await ShowBingoAnimationAsync(card.View);
            }
        }

        /// <summary>
        /// Each step is awaited in turn: create the card animation, play its intro, fly the item,
        /// then update the bar. The view becomes a child of the card's bingo placeholder.
        /// </summary>
        private async Task ShowBingoAnimationAsync(ICardView cardView)
        {
            var result = await _womenSoccerViewsFactory.CreateBingoAnimationViewAsync(_currentMode, _isBoostActive, StopToken);
            if (result.IsCancelled) return;
            
            var view = result.Result;
            cardView.BingoPlaceholder.AddChild(view);
            
            await ShowBingoViewAsync(view);
            // IsControllerDead is checked after each await because the controller may stop while a
            // step runs.
            if (IsControllerDead || _barView == null) return;
            
            await ShowBingoItemFlyAnimationAsync(view.FlyStartWorldPosition, _barView.FlyingItemFlyEndWordPosition);
            if (IsControllerDead) return;
            
            // The count rises only after the flight finishes. With 2 bingos already collected, the
            // next one sets the text to "x3".
            _collectedBingoCount++;
            _barView.SetBingoCount(_collectedBingoCount);

            await _barView.ShowBingoAnimationAsync();
        }

        private Task ShowBingoViewAsync(IWomenSoccerBingoAnimationView view)
        {
            // The task is created before Play, so an IntroCompleted raised during Play is not
            // missed. StopToken is passed so the wait can end together with the controller.
            var task = TaskUtils.FromEventSafe(e => view.IntroCompleted += e, e => view.IntroCompleted -= e, StopToken);
            
            view.Play();
            
            return task;
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to)
        {
            var result = await _womenSoccerViewsFactory.CreateBingoAnimationFlyItemViewAsync(_currentMode, _isBoostActive, StopToken);
            if (result.IsCancelled) return;
            
            // The using block disposes the fly item when the flight returns or throws.
            using (var itemView = result.Result)
            {
                var parameters = new ItemFlyAnimationParameters(
                                    from, to,
                                    _womenSoccerInfoProvider.Config.BingoWinAnimationFlyDurationMs, Vector2D.One, null);
                
                // The flight runs under the layout's OverRoomPlaceholder rather than under the
                // card.
                await _flyAnimator.PlayFlyAnimationAsync(_layoutView.OverRoomPlaceholder, itemView, parameters, StopToken);
            }
        }
    }
}
