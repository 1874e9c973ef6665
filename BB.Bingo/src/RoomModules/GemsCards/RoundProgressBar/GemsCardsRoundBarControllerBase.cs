/*
 * Runs a round progress bar that counts collected gems. On start it subscribes to reward and daub
 * events, reads the starting balance once, and then creates the bar view asynchronously and adds
 * it to the rank panel's top layout. Daubed cells in the gems mode are queued and drained once the
 * bar exists: each visible cell flies to the bar before the balance goes up by one and the shown
 * number is refreshed. Reward amounts go straight into the balance. Stop unsubscribes and, if the
 * bar was added, disposes the promo timer presenter and then removes and disposes the bar.
 * Subclasses can hook in before the bar is added and after it is removed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.Features.GemsCards;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Utils;
using Core.Utils;
using Vector2D = Monosyne.Vector2D;

namespace BB.Bingo.RoomModules.GemsCards.RoundProgressBar
{
    /// <summary>
    /// TView must be a reference type because BarView casts the item model's view to it.
    /// </summary>
    internal abstract class GemsCardsRoundBarControllerBase<TView> : Controllers.ControllerBase where TView : class, IGemsCardsRoundBarView
    {
        private readonly IGemsCardsViewsFactory _viewsFactory;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly System.Func<IRoundPromoBadgeViewPresenter> _promoTimerPresenterFactory;
        private readonly IGemsCardsItemsRewardsEventProducer _gemsCardsItemsRewardsEventProducer;

        /// <summary>
        /// Holds gem cells daubed before the bar exists. It is drained only when the bar is shown
        /// or when a new cell arrives after that.
        /// </summary>
        private readonly Queue<ICardCell> _picked = new Queue<ICardCell>();
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;
        private readonly IGemsCardsAnimator _animator;
        private IRoundPromoBadgeViewPresenter _promoTimerPresenter;
        private RankPanelItemModel _barItemModel;
        /// <summary>
        /// This is a local count, not a live read of the provider. It is seeded at start, then
        /// grows by one per collected cell and by each reward amount.
        /// </summary>
        private int _gemsBalance;

        protected GemsCardsRoundBarControllerBase(IGemsCardsInfoProvider infoProvider, IGemsCardsViewsFactory viewsFactory, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator, System.Func<IGemsCardsAnimator> animatorFactory, System.Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory, IGemsCardsItemsRewardsEventProducer gemsCardsItemsRewardsEventProducer)
        {
            _viewsFactory = viewsFactory;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _promoTimerPresenterFactory = promoTimerPresenterFactory;
            _gemsCardsItemsRewardsEventProducer = gemsCardsItemsRewardsEventProducer;

            _gemsCardsInfoProvider = infoProvider;
            _animator = animatorFactory.Invoke();
        }

        public override bool HasFastInitialization { get; } = true;

        private TView BarView => (TView) _barItemModel.View;

        /// <summary>
        /// Becomes true as soon as the item model is created, just before it is added to the
        /// layout, and false again at the end of HideBar.
        /// </summary>
        private bool BarShown => _barItemModel != null;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _gemsCardsItemsRewardsEventProducer.Changed += OnGemsItemsRewardReceived;
            // Subscribed before the bar exists, so matching cells arriving during loading are
            // queued rather than lost.
            _bingoEventAggregator.Room.ValidDaubProcessed.SubscribeWithReplay(OnValidDaubProcessed);

            _gemsBalance = _gemsCardsInfoProvider.Balance;

            // OnStart returns before this finishes, so Stop can run while the bar is still
            // loading.
            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            _gemsCardsItemsRewardsEventProducer.Changed -= OnGemsItemsRewardReceived;
            _bingoEventAggregator.Room.ValidDaubProcessed.Unsubscribe(OnValidDaubProcessed);

            // If Stop came before the bar was added, there is nothing to remove.
            if (BarShown)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
            _picked.Clear();
            _animator.Dispose();
        }

        protected virtual Task OnBarShowingAsync() => Task.CompletedTask;

        protected virtual void OnBarHid()
        {
        }

        private void OnBarHiding()
        {
            // The presenter is created only in OnBarShowedAsync, after the bar joined the layout.
            _promoTimerPresenter.Dispose();
            _promoTimerPresenter = null;
        }

        private async Task OnBarShowedAsync()
        {
            BarView.ShowAnimation();

            // The balance is set before draining so that queued cells add on top of it. For
            // example, with a start balance of 10 and 2 cells daubed during loading, the bar shows
            // 10, then 11 and 12 as each flight lands.
            UpdateBarProgress();

            AccruePicked();

            _promoTimerPresenter = _promoTimerPresenterFactory.Invoke();
            // The bar view is cast to the promo timer container, which both bar views shown here
            // implement.
            await _promoTimerPresenter.PresentAtAsync((IPromoTimerViewContainer) BarView, StopToken);
        }

        private void UpdateBarProgress()
        {
            BarView.SetProgress(_gemsBalance);
        }

        private void OnValidDaubProcessed(ICardCell cell)
        {
            // Cells daubed without the gems mode are ignored entirely.
            if (!cell.WithCollectedMode(BingoModifiers.GemsCards))
            {
                return;
            }

            // Cells queue up while the bar is still loading and are drained once the bar is
            // shown.
            _picked.Enqueue(cell);

            if (BarShown)
            {
                AccruePicked();
            }
        }

        private void AccruePicked()
        {
            while (_picked.Count > 0)
            {
                var cell = _picked.Dequeue();
                // Each collection is started without awaiting, so several flights can run at once
                // and each increments the balance when it finishes.
                CollectItemAsync(cell).AvoidUnobserved();
            }
        }

        private async Task CollectItemAsync(ICardCell cell)
        {
            // Cells that are not visible skip the flight and count immediately.
            if (cell.View.Visible)
            {
                await MoveItemToProgressAsync(cell);

                // If the controller stopped during the flight, the balance is left unchanged.
                if (!IsControllerAlive)
                {
                    return;
                }
            }

            _gemsBalance++;

            UpdateBarProgress();
        }

        private async Task ShowBarAsync()
        {
            var result = await _viewsFactory.CreateRoundBarViewAsync<TView>(StopToken);
            // A cancelled creation leaves BarShown false, so Stop has nothing to hide.
            if (result.IsCancelled)
            {
                return;
            }

            var barView = result.Result;
            await OnBarShowingAsync();

            // If the controller stopped while the showing hook ran, the view never joined the
            // layout and is disposed here.
            if (!IsControllerAlive)
            {
                barView.Dispose();
                return;
            }

            _barItemModel = new RankPanelItemModel(barView, TopRankPanelPriority.RoomModuleItem);

            if (!_layoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel))
            {
                throw new BingoGameException("Can't add gems bar item to top list layout!");
            }

            await OnBarShowedAsync();
        }

        private void HideBar()
        {
            // Disposes the promo timer presenter before the bar item leaves the layout.
            OnBarHiding();

            if (!_layoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
            {
                throw new BingoGameException("Can't remove gems bar item from top list layout!");
            }

            _barItemModel.View.Dispose();
            // Clearing the model makes BarShown false before the subclass hook runs.
            _barItemModel = null;

            OnBarHid();
        }

        private async Task MoveItemToProgressAsync(ICardCell cell)
        {
            // Both points are world positions read at the moment the flight starts. The flight is
            // played in the over-room placeholder so it can cross from the card to the bar.
            Vector2D targetWorldPosition = BarView.ProgressTargetWorldPosition;
            Vector2D itemWorldPosition = cell.View.WorldPosition;

            await _animator.PlayMoveItemToProgressBarAnimationAsync(itemWorldPosition, targetWorldPosition, _layoutView.OverRoomPlaceholder, StopToken);

            if (!IsControllerAlive)
            {
                return;
            }

            // Pulses the bar's target once the item has arrived.
            BarView.PlayTargetAnimation();
        }

        private void OnGemsItemsRewardReceived(long amount)
        {
            // The long amount is narrowed to int before it is added.
            _gemsBalance += (int) amount;

            if (BarShown)
            {
                UpdateBarProgress();
            }
        }
    }
}
