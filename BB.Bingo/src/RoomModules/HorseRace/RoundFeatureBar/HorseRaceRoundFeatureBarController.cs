/*
 * Shows a horse race feature bar in the room's top rank layout while the controller runs, and
 * plays a bingo celebration that flies an item from the winning card to that bar. On initialize it
 * reads the current mode index and registers a good-bingo priority item. On start it subscribes to
 * good bingo calls and then loads and adds the bar; on stop it unsubscribes and removes the bar;
 * dispose unregisters the priority item. When a good bingo arrives and this item holds top
 * priority, it plays an intro animation on the card, then flies an item to the bar, and the fly
 * animator's end callback plays the bar's animation. The mode index read at initialize is passed
 * to the bar and to both animation views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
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
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views;
using BB.Controllers;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.HorseRace.RoundFeatureBar
{
    internal class HorseRaceRoundFeatureBarController : ControllerBase
    {
        [NotNull]
        private readonly IBingoRoomLayoutView _layoutView;
        [NotNull]
        private readonly BingoEventAggregator _bingoEventAggregator;
        [NotNull]
        private readonly IItemFlyAnimator _flyAnimator;
        [NotNull]
        private readonly IHorseRaceViewsFactory _horseRaceViewsFactory;
        [NotNull]
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        [NotNull]
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        [NotNull]
        private readonly IHorseRaceInfoProvider _horseRaceInfoProvider;
        [NotNull]
        private readonly IReadOnlyCollection<IBingoCard> _cards;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose; each good bingo is animated
        /// only while this item is the room's top priority.
        /// </summary>
        [CanBeNull]
        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
        /// <summary>
        /// Assigned when the bar is being added and cleared in HideBarAsync; OnStop hides the bar
        /// only when this is set.
        /// </summary>
        [CanBeNull]
        private RankPanelItemModel _barItemModel;
        [CanBeNull]
        private IHorseRaceRoundFeatureBarView _barView;
        /// <summary>
        /// Read once at initialize, so a mode change later in the session is not reflected in the
        /// bar or the animation views.
        /// </summary>
        private int _currentMode;

        internal class Parameters
        {
            [NotNull]
            public readonly IReadOnlyCollection<IBingoCard> Cards;

            public Parameters([NotNull] IReadOnlyCollection<IBingoCard> cards)
            {
                this.Cards = cards;
            }
        }

        public HorseRaceRoundFeatureBarController([NotNull] Parameters parameters,
            [NotNull] IBingoRoomLayoutView layoutView, [NotNull] BingoEventAggregator bingoEventAggregator,
            [NotNull] IItemFlyAnimator flyAnimator, [NotNull] IHorseRaceViewsFactory viewsFactory,
            [NotNull] IBffModuleInfoProvider bffModuleInfoProvider,
            [NotNull] IBingoRoomPriorityService bingoRoomPriorityService,
            [NotNull] IHorseRaceInfoProvider horseRaceInfoProvider)
        {
            this._cards = parameters.Cards;
            this._layoutView = layoutView;
            this._bingoEventAggregator = bingoEventAggregator;
            this._flyAnimator = flyAnimator;
            this._horseRaceViewsFactory = viewsFactory;
            this._bffModuleInfoProvider = bffModuleInfoProvider;
            this._bingoRoomPriorityService = bingoRoomPriorityService;
            this._horseRaceInfoProvider = horseRaceInfoProvider;
        }

        public override bool HasFastInitialization
        {
            get { return true; }
        }

        protected override void OnInitialize()
        {
            this._currentMode = this._bffModuleInfoProvider.GetCurrentModeIndex();
            this._goodBingoAnimationPriorityItem =
                this._bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation",
                    GoodBingoAnimationPriority.HorseRace, true);
        }

        /// <summary>
        /// The subscription is made before the bar finishes loading, so a good bingo can arrive
        /// while _barView is still null; ShowBingoAnimationAsync checks for that before flying.
        /// </summary>
        protected override async void OnStart()
        {
            this._bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            await this.ShowBarAsync();
        }

        /// <summary>
        /// If the bar load was cancelled or has not finished, _barItemModel is null and there is
        /// nothing to remove.
        /// </summary>
        protected override async void OnStop()
        {
            this._bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);

            if (this._barItemModel != null)
                await this.HideBarAsync();
        }

        protected override void OnDispose()
        {
            this._bingoRoomPriorityService.UnregisterItem(this._goodBingoAnimationPriorityItem);
        }

        private async Task ShowBarAsync()
        {
            // Loading is tied to StopToken; a stop during the load gives a cancelled result and
            // the bar is never added.
            var barViewOp =
                await this._horseRaceViewsFactory.CreateRoundProgressBarViewAsync(this.StopToken);

            if (barViewOp.IsCancelled)
                return;

            this._barView = barViewOp.Result;
            this._barView.SetMode(this._currentMode);

            // The callback is set on the shared fly animator, so every completed fly plays the
            // bar's "anim" state until HideBarAsync clears it.
            this._flyAnimator.OnFlyingEnded = new FuncAction(() =>
            {
                this._barView.PlayAnimation();
            }, true);

            this._barItemModel = new RankPanelItemModel(this._barView, TopRankPanelPriority.RoomModuleItem);
            var rankView = this._layoutView.GetView<IRankView>();
            // Failing to add the bar to the top layout is treated as a game error rather than
            // skipped.
            if (!rankView.TryAddToTopLayotuItem(this._barItemModel))
            {
                throw new BingoGameException("Can't add HorseRaceRoundProgressBarView to top list layout!");
            }
        }

        private Task HideBarAsync()
        {
            var rankView = this._layoutView.GetView<IRankView>();
            if (!rankView.TryRemoveItemFromTopLayout(this._barItemModel))
            {
                throw new BingoGameException(
                    "Can't remove HorseRaceRoundProgressBarView from top list layout!");
            }

            // The view is disposed and the fly callback detached, so a fly that ends later does
            // not touch the disposed bar.
            this._barView.Dispose();
            this._barItemModel = null;
            this._flyAnimator.OnFlyingEnded = null;

            // After removal, the rank view returns to showing the top places, and the returned
            // task completes when that finishes.
            return rankView.ShowRankTopPlacesAsync();
        }

        private async void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // When another registered item outranks this one, the bingo is ignored. First throws
            // if no card has the model's card id.
            if (this._bingoRoomPriorityService.IsTopPriority(this._goodBingoAnimationPriorityItem))
            {
                var card = this._cards.First(x => x.Id == model.cardId);
                await ShowBingoAnimationAsync(card.View);
            }
        }

        /// <summary>
        /// Three stages run in order: load the intro view into the card's bingo placeholder, wait
        /// for its intro to finish, then fly an item from the intro to the bar.
        /// </summary>
        private async Task ShowBingoAnimationAsync(ICardView cardView)
        {
            var bingoAnimationViewOp =
                await this._horseRaceViewsFactory.CreateBingoAnimationViewAsync(this._currentMode, this.StopToken);
            if (bingoAnimationViewOp.IsCancelled)
                return;

            IHorseRaceBingoAnimationView view = bingoAnimationViewOp.Result;
            cardView.BingoPlaceholder.AddChild(view);

            await ShowBingoViewAsync(view);

            // The intro can finish or be cancelled after the controller stopped, or before the bar
            // has loaded; the bar view may then be disposed or still null.
            if (this.IsControllerDead || this._barView == null)
                return;

            // Both positions are in world space, so the fly can cross from the card's hierarchy
            // into the bar's.
            Vector2D startPos = view.StartFlyingItemWorldPosition;
            Vector2D endPos = this._barView.ProgressTargetWorldPosition;
            await ShowBingoItemFlyAnimationAsync(startPos, endPos);
        }

        private Task ShowBingoViewAsync(IHorseRaceBingoAnimationView view)
        {
            view.Play();

            // Completes when the view raises IntroCompleted or when StopToken is cancelled.
            return TaskUtils.FromEventSafe(x => view.IntroCompleted += x, x => view.IntroCompleted -= x,
                this.StopToken);
        }

        private async Task ShowBingoItemFlyAnimationAsync(Vector2D from, Vector2D to)
        {
            var itemFlyAnimOp =
                await this._horseRaceViewsFactory.CreateBingoAnimationFlyItemViewAsync(this._currentMode,
                    this.StopToken);

            if (itemFlyAnimOp.IsCancelled)
                return;

            // The fly item view is disposed once the flight ends or is cancelled.
            using (var itemView = itemFlyAnimOp.Result)
            {
                // The flight duration in milliseconds comes from the horse race config.
                var parameters = new ItemFlyAnimationParameters(from, to,
                    this._horseRaceInfoProvider.Config.BingoWinAnimationFlyDurationMs,
                    Vector2D.One, null);

                // The item is animated on the over-room placeholder, so it is drawn above both the
                // card and the bar.
                await this._flyAnimator.PlayFlyAnimationAsync(this._layoutView.OverRoomPlaceholder, itemView,
                    parameters, this.StopToken);
            }
        }
    }
}
