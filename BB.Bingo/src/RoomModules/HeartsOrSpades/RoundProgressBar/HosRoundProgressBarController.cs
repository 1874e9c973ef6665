/*
 * Shows the Hearts-or-Spades round progress bar in the room's top rank layout and fills its
 * indicators as matching cells are daubed. On start it creates the bar view, adds it to the
 * layout, sets the initial phase and places a promo timer badge inside the bar. It subscribes to
 * valid-daub events only after that setup succeeds. Each daub of a cell collected in this mode is
 * queued, and the queue length decides the indicator index, the phase and the animations played.
 * The phase is initial up to the view's threshold and extended beyond it. Stopping unsubscribes
 * and tears the bar down, and disposing releases the fly animator.
 */
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Controllers;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar
{
    internal class HosRoundProgressBarController : ControllerBase
    {
        private readonly IHosViewsFactory _viewsFactory;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IItemModFlyAnimator _itemModFlyAnimator;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly Func<IRoundPromoBadgeViewPresenter> _promoTimerPresenterFactory;
        /// <summary>
        /// Only ever grows; its count is the number of cells collected so far and drives every
        /// index and phase decision below.
        /// </summary>
        private readonly Queue<ICardCell> _pickedCells = new Queue<ICardCell>();
        /// <summary>
        /// Set only while the bar sits in the top layout; BarShown reads it, and HideBar clears it.
        /// </summary>
        private RankPanelItemModel _barItemModel;
        private IHosRoundProgressBarView _barView;
        private IRoundPromoBadgeViewPresenter _promoTimerPresenter;

        public HosRoundProgressBarController(IHosViewsFactory viewsFactory, BingoEventAggregator eventAggregator,
            IBingoRoomLayoutView bingoRoomLayoutView, IItemModFlyAnimator itemModFlyAnimator,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider, Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory)
        {
            _viewsFactory = viewsFactory;
            _eventAggregator = eventAggregator;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _itemModFlyAnimator = itemModFlyAnimator;
            // The sound player is resolved once for the Hearts-or-Spades modifier and reused for
            // every landing sound.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.HeartsOrSpades);
            _promoTimerPresenterFactory = promoTimerPresenterFactory;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// True when the collected count equals the total of both indicator groups, e.g. 10 with 5
        /// initial plus 5 extended.
        /// </summary>
        private bool IsProgressBarFilled => _pickedCells.Count == IndicatorsCount;
        private int LastPickedItemIndex => _pickedCells.Count - 1;
        private int InitialIndicatorsThreshold => _barView.InitialIndicatorsThreshold;
        private int IndicatorsCount => _barView.IndicatorsCount;
        private bool BarShown => _barItemModel != null;

        protected override void OnInitialize()
        {
        }
        
        protected override async void OnStart()
        {
            await ShowBarAsync();
            // ShowBarAsync returns early on cancellation or when the controller stopped during
            // view creation, leaving BarShown false; subscribing only when the bar exists keeps
            // the daub handler away from a missing view.
            if (BarShown && IsControllerAlive)
            {
                _eventAggregator.Room.ValidDaubProcessed.SubscribeWithReplay(OnValidDaubProcessed);
            }
        }
        
        protected override void OnStop()
        {
            // Mirrors OnStart: the subscription and the layout item exist only when the bar was
            // shown.
            if (BarShown)
            {
                _eventAggregator.Room.ValidDaubProcessed.Unsubscribe(OnValidDaubProcessed);
                HideBar();
            }
        }
        
        protected override void OnDispose()
        {
            _itemModFlyAnimator.Dispose();
        }

        private async Task ShowBarAsync()
        {
            // The stop token is read once, so every await in this setup uses the same token.
            var token = StopToken;
            var createBarViewResult = await _viewsFactory.CreateRoundProgressBarViewAsync(token);
            if (createBarViewResult.IsCancelled) return;
            _barView = createBarViewResult.Result;

            // The controller may have stopped while the view was loading; the new view is then
            // disposed instead of being attached.
            if (!IsControllerAlive)
            {
                _barView.Dispose();
                _barView = null;
                return;
            }
            
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            // A failed insertion into the top layout throws instead of continuing with an unplaced
            // bar.
            if (!_bingoRoomLayoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel))
            {
                throw new BingoGameException("Can't add Hos bar item to top list layout!");
            }
            await _barView.SetInitialPhaseModeAsync(token);
            // The promo badge is presented inside the bar's content only after the initial phase
            // state has been set.
            var promoTimerHolder = new PromoTimerHolderComponent(_barView.Content);
            _promoTimerPresenter = _promoTimerPresenterFactory();
            await _promoTimerPresenter.PresentAtAsync(promoTimerHolder, token);
        }

        private void HideBar()
        {
            // The presenter can still be null when setup stopped before reaching the presenter
            // step.
            if (_promoTimerPresenter != null)
            {
                _promoTimerPresenter.Dispose();
                _promoTimerPresenter = null;
            }
            // A failed removal throws before the view is disposed.
            if (!_bingoRoomLayoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
            {
                throw new BingoGameException("Can't remove Hos bar item from top list layout!");
            }
            _barView.Dispose();
            _barView = null;
            // Clearing the model makes BarShown false, so a repeated OnStop does nothing.
            _barItemModel = null;
        }

        private async void OnValidDaubProcessed(ICardCell cell)
        {
            // Daubs on cells without the Hearts-or-Spades collected mode leave the bar unchanged.
            if (!cell.WithCollectedMode(BingoModifiers.HeartsOrSpades))
            {
                return;
            }
            
            _pickedCells.Enqueue(cell);
            // The enqueue comes first. With a threshold of 5, the fifth cell (count 5, index 4) is
            // still handled in the initial phase, and the sixth (count 6, index 5) in the extended
            // one.
            if (_pickedCells.Count <= InitialIndicatorsThreshold)
            {
                await ProcessInitialPhaseCollectionAsync(cell, LastPickedItemIndex);
            }
            else
            {
                await ProcessExtendedPhaseCollectionAsync(cell, LastPickedItemIndex);
            }
        }

        private async Task ProcessInitialPhaseCollectionAsync(ICardCell cell, int pickedItemIndex)
        {
            await PlayCollectionAnimatedAsync(cell, pickedItemIndex);
            await ShowItemCollectionAnimatedAsync(pickedItemIndex);
            // The view switches to the extended phase only after the last initial indicator fills;
            // earlier cells leave the phase unchanged.
            await TryToTransitToExtendedPhaseModeAsync();
        }

        private async Task TryToTransitToExtendedPhaseModeAsync()
        {
            if (!_barView.IsExtendedPhase && _pickedCells.Count >= InitialIndicatorsThreshold)
            {
                await _barView.TransitToExtendedPhaseModeAsync(StopToken);
            }
        }

        private async Task ProcessExtendedPhaseCollectionAsync(ICardCell cell, int pickedItemIndex)
        {
            // Requests the transition even when this cell arrived before the initial-phase handler
            // reached its own transition step. The alive check then stops the animations if the
            // controller stopped meanwhile.
            await TryToTransitToExtendedPhaseModeAsync();
            if (!IsControllerAlive) return;
            await PlayCollectionAnimatedAsync(cell, pickedItemIndex);
            await ShowItemCollectionAnimatedAsync(pickedItemIndex);
        }

        private async Task PlayCollectionAnimatedAsync(ICardCell cell, int pickedItemIndex)
        {
            // Cells whose view is hidden skip the flight and fill their indicator directly.
            if (cell.View.Visible)
            {
                // The flight aims at the indicator's world position; the view substitutes its
                // default target when that position is zero.
                var targetPosition = _barView.GetIndicatorTargetWorldPosition(LastPickedItemIndex);
                var itemFlyAnimationParameters = new ItemModFlyAnimationParameters(BingoModifiers.HeartsOrSpades,
                    cell.View.WorldPosition, targetPosition, delay: 250, new Vector2D(1, 1),
                    () =>
                    {
                        // When the flight lands, the completion sound plays and the indicator fill
                        // starts.
                        _soundPlayer.PlaySound("sound_fly_complete", false, false);
                        _barView.FillIndicatorAsync(pickedItemIndex, StopToken);
                    });
                await _itemModFlyAnimator.PlayModFlyAnimationAsync(_bingoRoomLayoutView.OverRoomPlaceholder,
                    itemFlyAnimationParameters, StopToken);
            }
            else
            {
                await _barView.FillIndicatorAsync(pickedItemIndex, StopToken);
            }
        }

        private async Task ShowItemCollectionAnimatedAsync(int pickedItemIndex)
        {
            // An index below the threshold belongs to the initial phase; with a threshold of 5,
            // that is indices 0 to 4.
            if (pickedItemIndex < InitialIndicatorsThreshold)
            {
                await ShowInitialPhaseCollectionAnimatedAsync(pickedItemIndex);
            }
            else
            {
                await ShowExtendedPhaseCollectionAnimatedAsync(pickedItemIndex);
            }
        }

        private async Task ShowInitialPhaseCollectionAnimatedAsync(int pickedItemIndex)
        {
            // The last initial index (threshold minus one) gets no hit or highlight, because the
            // phase transition follows it. The check repeats after the hit because an overlapping
            // daub may have moved the bar to the extended phase during the await.
            if (pickedItemIndex >= (InitialIndicatorsThreshold - 1) || _barView.IsExtendedPhase)
            {
                return;
            }

            await _barView.HitBarAsync(StopToken);
            
            if (pickedItemIndex >= (InitialIndicatorsThreshold - 1) || _barView.IsExtendedPhase)
            {
                return;
            }
            
            // The highlighted level is one ahead of the index, so index 2 highlights level x3.
            await _barView.HighlightLevelAsync(pickedItemIndex + 1, StopToken);
        }

        private async Task ShowExtendedPhaseCollectionAnimatedAsync(int pickedItemIndex)
        {
            // Filling the final indicator shows the win state instead of a hit.
            if (IsProgressBarFilled)
            {
                await _barView.SetWinModeAsync(StopToken);
                return;
            }

            // The level is the index divided by the threshold and is skipped on exact multiples.
            // With a threshold of 5, index 7 highlights x1, while index 5 only hits; the hit and
            // the highlight run in parallel.
            var levelHightlightTask = pickedItemIndex % InitialIndicatorsThreshold > 0
                ? _barView.HighlightLevelAsync(pickedItemIndex / InitialIndicatorsThreshold, StopToken)
                : Task.CompletedTask;
            await Task.WhenAll(_barView.HitBarAsync(StopToken), levelHightlightTask);
        }
    }
}
