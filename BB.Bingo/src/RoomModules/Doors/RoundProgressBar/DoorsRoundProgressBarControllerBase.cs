/*
 * Shows a Doors progress bar in the room's top rank layout and advances it whenever a daubed cell
 * carrying the Doors mod is collected. OnStart subscribes to valid daubs and then loads the bar
 * view asynchronously. Daubs that arrive before the bar exists wait in a queue, which is drained
 * once the bar is added. Each collected cell flies an item to the bar, raises the round bar model
 * by one and then animates the bar. OnStop unsubscribes and removes the bar. Subclasses hook into
 * showing and hiding; the base hooks create and dispose the promo timer presenter placed inside
 * the bar content.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Controllers;
using BB.Features.BingoGame;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    internal abstract class DoorsRoundProgressBarControllerBase<TView> : ControllerBase where TView : class, IDoorsRoundProgressBarView
    {
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemModFlyAnimator _flyAnimator;
        private readonly IDoorsInfoProvider _infoProvider;
        private readonly IDoorsViewsFactory _viewsFactory;
        private readonly Func<IRoundPromoBadgeViewPresenter> _promoTimerPresenterFactory;

        /// <summary>
        /// Cells collected but not yet animated; filled by the daub handler and drained only while
        /// the bar is shown.
        /// </summary>
        private readonly Queue<ICardCell> _picked = new Queue<ICardCell>();

        /// <summary>
        /// Non-null exactly while the bar sits in the top layout; BarView casts its view, so
        /// BarView is only usable while BarShown is true.
        /// </summary>
        private RankPanelItemModel _barItemModel;
        private IRoundPromoBadgeViewPresenter _promoTimerPresenter;

        protected DoorsRoundProgressBarControllerBase(IBingoSession bingoSession, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator,
            IItemModFlyAnimator flyAnimator, IDoorsInfoProvider infoProvider,
            IDoorsViewsFactory viewsFactory, Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory)
        {
            _bingoSession = bingoSession;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _promoTimerPresenterFactory = promoTimerPresenterFactory;
        }

        public override bool HasFastInitialization => true;
        private bool BarShown => _barItemModel != null;
        protected TView BarView => (TView) _barItemModel.View;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Subscribing before the view loads means daubs during loading are queued rather than
            // lost.
            _bingoEventAggregator.Room.ValidDaubProcessed.SubscribeWithReplay(OnValidDaubProcessed);
            
            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.ValidDaubProcessed.Unsubscribe(OnValidDaubProcessed);
            
            // Stop can arrive while the view is still loading, before the model exists; HideBar
            // would dereference a null model.
            if (BarShown)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task ShowBarAsync() 
        {
            var result = await _viewsFactory.CreateRoundProgressBarViewAsync<TView>(StopToken);
            // Cancelled through StopToken when the controller stops during loading, so nothing is
            // added to the layout.
            if (result.IsCancelled)
            {
                return;
            }

            var barView = result.Result;
            await OnBarShowingAsync();
            
            // The controller may have stopped during the subclass hook; the view is disposed here
            // because it never reached the layout, and OnStop saw BarShown as false.
            if (!IsControllerAlive)
            {
                barView.Dispose();
                return;
            }
            
            // From here BarShown is true, so OnValidDaubProcessed animates new cells directly
            // instead of only queuing them.
            _barItemModel = new RankPanelItemModel(barView, TopRankPanelPriority.RoomModuleItem);

            if (!_layoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel))
            {
                throw new BingoGameException($"Can't add [{_barItemModel.View.GetType().Name}] bar item to top list layout!");
            }
            // Draws the progress already stored in the model without animation before the show
            // animation starts.
            UpdateBarProgress();

            BarView.ShowAnimation();
            // Flushes the daubs queued while the view was loading.
            AccruePicked();
            await OnBarShowedAsync();
        }

        protected virtual Task OnBarShowingAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnBarShowedAsync()
        {
            var timerComponent = new PromoTimerHolderComponent(BarView.Content);
            
            // A new presenter is made for every showing and is disposed in OnBarHiddingAsync, so
            // overrides must call the base versions of both hooks.
            _promoTimerPresenter = _promoTimerPresenterFactory.Invoke();
            
            return _promoTimerPresenter.PresentAtAsync(timerComponent, StopToken);
        }

        private void HideBar()
        {
            // The base hook finishes synchronously, so the presenter is disposed, and the mobile
            // click handler detached, before the view is removed and disposed below.
            OnBarHiddingAsync();
            
            if (!_layoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
            {
                throw new BingoGameException($"Can't remove [{_barItemModel.View.GetType().Name}] bar item from top list layout!");
            }
            
            // Brings the rank top places back after the bar leaves; the mobile variant can hide
            // them while its bar is expanded.
            _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
            _barItemModel.View.Dispose();
            // Clearing the model turns BarShown false, so later daubs are only queued.
            _barItemModel = null;
            OnBarHidden();
        }

        protected virtual void OnBarHidden()
        {
        }

        protected virtual Task OnBarHiddingAsync()
        {
            _promoTimerPresenter.Dispose();
            _promoTimerPresenter = null;
            return Task.CompletedTask;
        }

        private void OnValidDaubProcessed(ICardCell cell)
        {
            // Only cells collected with the Doors modifier count toward the bar.
            if(!cell.WithCollectedMode(BingoModifiers.Doors))
                return;
            
            _picked.Enqueue(cell);
            
            // While the bar is not shown the cell stays queued and is collected by the
            // AccruePicked call in ShowBarAsync.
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
                // Not awaited, so several cells animate at the same time.
                CollectItemAsync(cell).AvoidUnobserved();
            }
        }

        private async Task CollectItemAsync(ICardCell cell)
        {
            // -1 means the model was not changed and the bar stays as it is.
            var progressBarNewValue = -1;
            var completeAnimationRequired = false;
            var roundInfo = _infoProvider.RoundModel.RoundBar;
            // The model is raised synchronously, before any await, so concurrent collections each
            // get their own value and never pass the size. With size 10 and value 9, the first
            // cell gets 10 and the complete animation, while a second cell only flies. Nothing is
            // counted unless the round is running.
            if (_bingoSession.Round.State == BingoRoundState.Running && roundInfo.ProgressBarValue < roundInfo.ProgressBarSize)
            {
                roundInfo.ProgressBarValue++;
                progressBarNewValue = roundInfo.ProgressBarValue;
                completeAnimationRequired = progressBarNewValue == roundInfo.ProgressBarSize;
            }

            // Hidden cells skip the flight but still advance the bar.
            if (cell.View.Visible)
            {
                await MoveItemToProgressAsync(cell);
                // If the controller stopped during the flight, HideBar has cleared the model and
                // BarView must not be touched.
                if (!IsControllerAlive)
                {
                    return;
                }
            }

            if (progressBarNewValue > -1)
            {
                // Animates to the value captured for this cell, not the model's current value.
                await BarView.SetProgressAnimatedAsync(progressBarNewValue);
                if (completeAnimationRequired)
                {
                    BarView.PlayCompleteAnimation();
                }
            }
        }

        private void UpdateBarProgress()
        {
            BarView.SetProgressStatic(_infoProvider.RoundModel.RoundBar.ProgressBarValue, _infoProvider.RoundModel.RoundBar.ProgressBarSize);
        }

        private async Task MoveItemToProgressAsync(ICardCell cell)
        {
            var finishPosition = BarView.ProgressTargetWorldPosition;
            var startPosition = cell.View.WorldPosition;
        
            // The item flies from the cell's world position to the bar's target point, drawn over
            // the room.
            var parameters = new ItemModFlyAnimationParameters(BingoModifiers.Doors, startPosition, finishPosition, 500, Vector2D.One);
            await _flyAnimator.PlayModFlyAnimationAsync(_layoutView.OverRoomPlaceholder, parameters, StopToken);
            
            if (!IsControllerAlive)
            {
                return;
            }
            // Plays the bar's target animation when the flying item arrives.
            BarView.PlayTargetAnimation();
        }
    }
}
