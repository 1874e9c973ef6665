/*
 * Shows the pyramid progress bar in the room's top rank panel and fills it as pyramid cells are
 * daubed. On start it subscribes to valid-daub events and then builds the bar asynchronously.
 * Cells daubed before the bar is placed wait in a queue and are drained once it is. Each collected
 * cell raises the shared round-bar value, capped at the bar size. It then either flies an icon
 * from the cell to the bar or, for a hidden cell, animates the bar directly. Stopping unsubscribes
 * and removes the bar, and subclasses can hook in before the bar appears and after it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Pyramid.FeatureBar
{
    internal abstract class PyramidFeatureBarControllerBase : ControllerBase
    {
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IItemModFlyAnimator _flyAnimator;
        private readonly IPyramidInfoProvider _infoProvider;
        private readonly IPyramidViewsFactory _viewsFactory;
        private readonly Func<IRoundPromoBadgeViewPresenter> _promoTimerPresenterFactory;
        private readonly IBingoSoundPlayer _soundPlayer;

        /// <summary>
        /// Non-null only while the bar sits in the top layout. BarShown and BarView both depend on
        /// it, so BarView must not be read before it is set.
        /// </summary>
        private RankPanelItemModel _barItemModel;
        private IRoundPromoBadgeViewPresenter _promoTimerPresenter; 

        /// <summary>
        /// Holds pyramid cells daubed while the bar is not shown; AccruePicked drains them in
        /// arrival order.
        /// </summary>
        private readonly Queue<ICardCell> _picked = new Queue<ICardCell>();

        protected PyramidFeatureBarControllerBase(
            IBingoSession bingoSession,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemModFlyAnimator flyAnimator,
            IPyramidInfoProvider infoProvider,
            IPyramidViewsFactory viewsFactory,
            Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory,
            IFeatureModsSoundPlayerProvider soundPlayerProvider)
        {
            _bingoSession = bingoSession;
            _layoutView = layoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _flyAnimator = flyAnimator;
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _promoTimerPresenterFactory = promoTimerPresenterFactory;

            // The sound player always comes from the classic pyramid modifier, whichever pyramid
            // modifier a cell carries.
            _soundPlayer = soundPlayerProvider.Provide(BingoModifiers.PyramidClassic);
        }

        public override bool HasFastInitialization => true;

        private IPyramidFeatureBarView BarView => (IPyramidFeatureBarView)_barItemModel.View;
        private bool BarShown => _barItemModel != null; 

        protected sealed override void OnInitialize() { }

        protected sealed override async void OnStart()
        {
            // Subscribing before the bar is built means daubs that arrive during view creation are
            // queued rather than dropped.
            _bingoEventAggregator.Room.ValidDaubProcessed.SubscribeWithReplay(OnValidDaubProcessed);
            await ShowBarAsync();
        }
        protected sealed override void OnStop()
        {
            _bingoEventAggregator.Room.ValidDaubProcessed.Unsubscribe(OnValidDaubProcessed);

            if (BarShown)
                HideBar();
        }
        protected sealed override void OnDispose() { }

        private async Task ShowBarAsync()
        {
            var viewResult = await _viewsFactory.CreateFeatureBarViewAsync(StopToken);
            if (viewResult.IsCancelled)
                return;

            var barView = viewResult.Result;

            await OnBarShowingAsync();

            // The subclass hook is awaited, so the controller may have stopped meanwhile; in that
            // case the new view is disposed instead of being added.
            if (IsControllerAlive == false)
            {
                barView.Dispose();
                return;
            }

            // The bar starts, without animation, from the value already stored in the shared round
            // model.
            barView.SetProgressStatic(_infoProvider.RoundModel.RoundBar.ProgressBarValue, _infoProvider.RoundModel.RoundBar.ProgressBarSize);

            _barItemModel = new RankPanelItemModel(barView, TopRankPanelPriority.RoomModuleItem);
            var rankView = _layoutView.GetView<IRankView>();

            if (rankView.TryAddToTopLayotuItem(_barItemModel) == false)
                throw new BingoGameException($"Can't add [{_barItemModel.View.GetType().Name}] bar item to top list layout!");

            // The bar model is already set here, so daubs arriving from now on are accrued
            // immediately; cells queued before this point are drained now.
            AccruePicked();
            await OnBarShowedAsync();
        }
        protected virtual Task OnBarShowingAsync() => Task.CompletedTask;

        /// <summary>
        /// Places the promo badge presenter inside the bar's content area; HideBar disposes the
        /// presenter created here.
        /// </summary>
        private Task OnBarShowedAsync()
        {
            var contentHolder = new PromoTimerHolderComponent(BarView.Content);
            _promoTimerPresenter = _promoTimerPresenterFactory.Invoke();
            return _promoTimerPresenter.PresentAtAsync(contentHolder, StopToken);
        }

        private void HideBar()
        {
            _promoTimerPresenter.Dispose();
            _promoTimerPresenter = null;

            var rankView = _layoutView.GetView<IRankView>();

            if (rankView.TryRemoveItemFromTopLayout(_barItemModel) == false)
                throw new BingoGameException($"Can't remove [{_barItemModel.View.GetType().Name}] bar item from top list layout!");

            // Once the bar item is removed, the top places are shown again; that task is not
            // awaited.
            rankView.ShowRankTopPlacesAsync();

            // The model is cleared so BarShown is false before the subclass hook runs.
            _barItemModel.View.Dispose();
            _barItemModel = null;
            OnBarHidden();
        }

        protected virtual void OnBarHidden() { }

        private void OnValidDaubProcessed(ICardCell cell)
        {
            // Only cells collected with one of the pyramid modifiers matter; every other daub is
            // ignored.
            if (cell.WithCollectedMode(PyramidConstants.Modifiers.ToArray(PyramidConstants.Modifiers.Count)) == false)
                return;

            _picked.Enqueue(cell);

            // While the bar is not shown, cells stay queued and ShowBarAsync drains them later.
            if (BarShown)
                AccruePicked();
        }

        private void AccruePicked()
        {
            while (_picked.Count > 0)
            {
                var cell = _picked.Dequeue();
                // Each collect is started without being awaited, so several fly animations can run
                // at once.
                CollectItemAsync(cell).AvoidUnobserved();
            }
        }

        private Task CollectItemAsync(ICardCell cell)
        {
            // A value of -1 means no progress was added, and AnimateProgressUpdatingAsync then
            // skips the bar update.
            var progressBarNewValue = -1;
            var completeActionsRequired = false;

            var roundBarModel = _infoProvider.RoundModel.RoundBar;

            // Progress grows only while the round runs and the bar is not full. The model is
            // changed here, before any animation, so the next cell sees the new value. Example:
            // value 90, size 100 and parameter 25 give min(115, 100) = 100, which requires the
            // complete actions. A later cell then fails this check and keeps -1.
            if (_bingoSession.Round.State == BingoRoundState.Running && roundBarModel.ProgressBarValue < roundBarModel.ProgressBarSize)
            {
                roundBarModel.ProgressBarValue = Math.Min(roundBarModel.ProgressBarValue + GetCollectedProgressValue(cell), roundBarModel.ProgressBarSize);
                progressBarNewValue = roundBarModel.ProgressBarValue;
                completeActionsRequired = progressBarNewValue == roundBarModel.ProgressBarSize;
            }

            // A visible cell flies an icon to the bar and the bar updates on arrival; a hidden
            // cell updates the bar at once.
            return cell.View.Visible
                ? AnimateIncreasingFlyAsync(cell, progressBarNewValue, completeActionsRequired)
                : AnimateProgressUpdatingAsync(progressBarNewValue, completeActionsRequired);
        }

        private static int GetCollectedProgressValue(ICardCell cell)
        {
            // The first pyramid mod on the cell supplies the amount as an integer string. First
            // throws if there is no such mod, and int.Parse throws if the text is not numeric.
            var mod = cell.Mods.First(m => PyramidConstants.Modifiers.Contains(m.Type));
            return int.Parse(mod.Parameters);
        }

        private async Task AnimateIncreasingFlyAsync(ICardCell cell, int progressBarNewValue, bool completeActionsRequired)
        {
            var targetWorldPosition = BarView.ProgressTargetWorldPosition;
            var sourceWorldPosition = cell.View.WorldPosition;

            // Picks the first modifier, in the constants' order, that the cell was collected with;
            // its icon is the one that flies.
            var mod = PyramidConstants.Modifiers.First(m => cell.WithCollectedMode(m));

            // The callback runs when the flight arrives: it pulses the bar target, then animates
            // progress.
            var parameters = new ItemModFlyAnimationParameters(mod, sourceWorldPosition, targetWorldPosition, 500,
                Vector2D.One, async () =>
                {
                    BarView.PlayTargetAnimation();
                    await AnimateProgressUpdatingAsync(progressBarNewValue, completeActionsRequired);
                });

            await _flyAnimator.PlayModFlyAnimationAsync(_layoutView.OverRoomPlaceholder, parameters, StopToken);
        }

        private async Task AnimateProgressUpdatingAsync(int progressBarNewValue, bool completeActionsRequired)
        {
            // The max sound plays when this cell filled the bar, and the complete animation starts
            // only after the fill animation ends.
            if (progressBarNewValue > -1)
            {
                _soundPlayer.PlaySound(completeActionsRequired ? "sound_increase_max" : "sound_increase");
                await BarView.SetProgressAnimatedAsync(progressBarNewValue);

                if (completeActionsRequired)
                    BarView.PlayCompleteAnimation();
            }
        }
    }
}
