/*
 * Runs one scratch card mini-game for a theme and card index. OnStart loads the theme config,
 * builds the card view and one tile view per card tile, embeds a non-animated loot table
 * controller in the view's loot table container, then wires view events and adds the card to
 * Canvas. Play ends either when the hidden-tile counter reaches zero or after Reveal All.
 * CompleteMiniGame then plays win animations (or, in flash mode, waits a fixed delay), shows a
 * summary popup, hands all outcome rewards to the rewards handler, and completes. The
 * flash-scratch choice is read from and written back to the info provider.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.ScratchCards.Analytics;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Events;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.Views;
using BB.UnitOfWork;
using BB.UI.ShowingBehavior;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Components;

namespace BB.Features.ScratchCards.Controllers
{
    internal class ScratchCardsSubGameController : ControllerWithResultBase
    {
        /// <summary>
        /// Input for one card: the theme used for every factory call, the card index used for views
        /// and animations, and the spend model that supplies tiles, paytable and outcomes.
        /// </summary>
        public class Parameters
        {
            [PublicAPI]
            public readonly int ThemeId;
            [PublicAPI]
            public readonly int Index;
            [PublicAPI]
            public readonly ScratchCardsSpendModel Model;

            public Parameters(int themeId, int index, ScratchCardsSpendModel model)
            {
                ThemeId = themeId;
                Index = index;
                Model = model;
            }
        }

        private readonly Parameters _parameters;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IScratchCardsInfoProvider _infoProvider;
        private readonly IScratchCardsViewsFactory _viewsFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IDelayService _delayService;
        private readonly IScratchCardsAnalytics _scratchCardsAnalytics;

        private IScratchCardsSubGameMiniGameView _gameView;
        /// <summary>
        /// Counts tiles still hidden. It is set to the number of created tile views, lowered on
        /// each TileRevealed, and completes the game when it reaches zero.
        /// </summary>
        private int _hiddenTilesCount;
        /// <summary>
        /// Theme config loaded first in OnStart; its delays drive the tooltip timing and the
        /// flash-mode reveal wait.
        /// </summary>
        private ScratchCardsConfig _config;

        public ScratchCardsSubGameController(Parameters parameters, IRewardsHandler rewardsHandler,
            IScratchCardsInfoProvider infoProvider, IScratchCardsViewsFactory viewsFactory, ICreateControllerCommand createControllerCommand, 
            IShowPopupCommand showPopupCommand, IDelayService delayService, IScratchCardsAnalytics scratchCardsAnalytics)
        {
            _parameters = parameters;
            _rewardsHandler = rewardsHandler;
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _createControllerCommand = createControllerCommand;
            _showPopupCommand = showPopupCommand;
            _delayService = delayService;
            _scratchCardsAnalytics = scratchCardsAnalytics;
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {

        }

        protected override async void OnStart()
        {
            // The config is fetched before any view so that ShowTooltipWithDelay and
            // CompleteMiniGame can read its delays; IsControllerDead covers a stop during the
            // fetch.
            _config = await _viewsFactory.GetMainConfigAsync(_parameters.ThemeId, StopToken); 
            
            if (IsControllerDead)
            {
                return;
            }
            
            var viewOperation = await _viewsFactory.CreateSubGameAsync<IScratchCardsSubGameMiniGameView>(_parameters.ThemeId, _parameters.Index, ViewContext, StopToken);
            
            if (viewOperation.IsCancelled)
            {
                Cancel();

                return;
            }
            
            _gameView = viewOperation.Result;
            
            // One tile view is requested per card tile, in the model's order, and all are created
            // together through CreateAllOrDisposeAsync; a cancelled result cancels the controller.
            var createTilesTasks = _parameters.Model.CardTiles
                .Select(t => _viewsFactory.CreateTileRewardAsync(_parameters.ThemeId, t, _parameters.Index, StopToken))
                .WrapTasksWithFunc();

            var tilesOperation = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, createTilesTasks);
            
            if (tilesOperation.IsCancelled)
            {
                Cancel();

                return;
            }

            var tiles = tilesOperation.Result;

            _gameView.SetTiles(tiles);
            // For example, a card with 9 tiles starts at 9, and the ninth TileRevealed brings the
            // counter to 0 and ends the game.
            _hiddenTilesCount = tiles.Length;

            // The embedded loot table is built with Animate false, so it appears in its final
            // state inside the card instead of playing its open animation.
            var parameters = new ScratchCardsLootTableController.Parameters(
                _parameters.ThemeId,
                false, 
                _parameters.Index,
                _parameters.Model.Paytable);
            
            var lootControllerOperation = await _createControllerCommand.CreateControllerAsync<ScratchCardsLootTableController, ScratchCardsLootTableController.Parameters>(
                parameters, canvas: _gameView.LootTableContainer, cancellationToken:StopToken);
            
            if (lootControllerOperation.IsCancelled)
            {
                Cancel();
                
                return;
            }
            
            _gameView.SetData(_parameters.Model);

            // The toggle starts from the stored flash-scratch choice.
            _gameView.FlashToggleComponent.ConfigureToggle(_infoProvider.IsFlashScratch);

            _gameView.RevealAllClicked += OnRevealAllClicked;
            _gameView.TileRevealed += OnTileRevealed;
            _gameView.FlashToggleComponent.FlashToggleChanged += OnFlashToggleChanged;

            // The loot table becomes a child controller only after the card's data, toggle and
            // event handlers are set up.
            AddController(lootControllerOperation.Result);
                
            _gameView.Show();

            // Not awaited: the tooltip timer runs alongside the rest of start-up.
            ShowTooltipWithDelay();

            Canvas.AddChild(_gameView);

            // Announces to parent controllers that the card is now on screen.
            DispatchBubblingEvent(ScratchCardsSubGameShowRequestedEvent.Instance);
        }
        
        protected override void OnStop()
        {
            // There is nothing to detach when start-up stopped before the view was created.
            if (_gameView != null)
            {
                _gameView.RevealAllClicked -= OnRevealAllClicked;
                _gameView.TileRevealed -= OnTileRevealed;
                _gameView.FlashToggleComponent.FlashToggleChanged -= OnFlashToggleChanged;
                Canvas.RemoveChild(_gameView, ComponentRemoveMode.DestroyGameObject);
            }
        }

        protected override void OnDispose()
        {

        }
        
        /// <summary>
        /// The tooltip appears only if flash scratch is off both before and after
        /// FlashToolbarDelayMs. Turning flash on during the wait suppresses the tooltip, and a stop
        /// during the wait returns early.
        /// </summary>
        private async void ShowTooltipWithDelay()
        {
            if (!_gameView.FlashToggleComponent.IsFlashScratch)
            {
                await _delayService.WaitSafeAsync(_config.FlashToolbarDelayMs, StopToken);
                
                if (IsControllerDead)
                {
                    return;
                }
            
                if (!_gameView.FlashToggleComponent.IsFlashScratch)
                {
                    _gameView.FlashToggleComponent.ShowTooltip();
                }
            
            }
            
        }

        private void OnFlashToggleChanged(bool isFlashScratch)
        {
            // Analytics is reported only when the value actually changes from the stored one,
            // while the stored value is always overwritten with the toggle's state.
            if (isFlashScratch != _infoProvider.IsFlashScratch)
            {
                _scratchCardsAnalytics.ReportToggleFlashScratch(isFlashScratch);
            }
            
            _infoProvider.IsFlashScratch = isFlashScratch;
        }

        /// <summary>
        /// Each reveal lowers the counter; at zero, the reveal button is disabled so Reveal All can
        /// no longer be pressed, and completion starts.
        /// </summary>
        private void OnTileRevealed()
        {
            _hiddenTilesCount--;

            if (_hiddenTilesCount == 0)
            {
                _gameView.DisableRevealButton();
                CompleteMiniGame();
            }
        }

        /// <summary>
        /// The button is disabled before the await so it cannot start a second reveal; completion
        /// runs only if the controller is still alive after all tiles are shown.
        /// </summary>
        private async void OnRevealAllClicked()
        {
            _gameView.DisableRevealButton();
            
            await _gameView.RevealAllTilesAsync(StopToken);

            if (IsControllerDead)
            {
                return;
            }
            
            CompleteMiniGame();
        }

        /// <summary>
        /// Flash mode replaces the per-outcome win animations with a single FlashRevealAllDelayMs
        /// wait. Either way, the summary and reward handling follow, and the controller completes
        /// last.
        /// </summary>
        private async void CompleteMiniGame()
        {
            if (_gameView.FlashToggleComponent.IsFlashScratch)
            {
                await _delayService.WaitSafeAsync(_config.FlashRevealAllDelayMs, StopToken);
            }
            else
            {
                await PlayWinItemsAsync();
            }
            
            if (IsControllerDead)
            {
                return;
            }

            await ShowCardRewardsAsync();
            
            Complete(Monosyne.Unit.Nothing);
        }

        private async Task ShowCardRewardsAsync()
        {
            // A child view context scopes the summary popup and the reward handling, and is
            // disposed once both finish.
            using (var childViewContext = ViewContext.CreateChild())
            {
                await ShowSummaryPopupAsync(childViewContext);
                
                if (IsControllerDead)
                {
                    return;
                }
                
                // Every outcome's current rewards are flattened into one id array in outcome
                // order; for example, outcomes with rewards [a, b] and [c] give [a.Id, b.Id,
                // c.Id].
                var allRewards = _parameters.Model.Outcome.SelectMany(o => o.CurrentRewards).Select(r => r.Id).ToArray();
                
                await _rewardsHandler.HandleAsync(this, allRewards, RewardsHandlerSettings.ScratchCardsMiniGameRewardsHandlerSettings, childViewContext);
            }
        }

        private async Task ShowSummaryPopupAsync(IViewContext viewContext)
        {
            var createViewOperation = await _viewsFactory.CreateSubGameSummaryViewAsync(_parameters.ThemeId, _parameters.Model, _parameters.Index, StopToken);
            
            // A cancelled view creation skips only the popup; ShowCardRewardsAsync still goes on
            // to the rewards handler if the controller is alive.
            if (createViewOperation.IsCancelled)
            {
                return;
            }

            // The popup view is disposed once ShowPopupAsync returns.
            using (var popupView = createViewOperation.Result)
            {
                await _showPopupCommand.ShowPopupAsync(popupView, viewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);
            }
        }

        private async Task PlayWinItemsAsync()
        {
            // Outcomes are played strictly one after another, first the card's win items and then
            // the notification for that outcome, stopping as soon as the controller is dead.
            foreach (var summaryModel in _parameters.Model.Outcome)
            {
                await _gameView.PlayWinItemsAsync(summaryModel);
                await ShowWinNotificationAsync(summaryModel);
                
                if (IsControllerDead)
                {
                    return;
                }
            }
        }

        private async Task ShowWinNotificationAsync(ScratchCardsSummaryItemModel summaryModel)
        {
            var createViewOpRes = await _viewsFactory.CreateWinViewAsync(_parameters.ThemeId, summaryModel, _parameters.Index, StopToken);
            
            // The notification is shown only when view creation completed; otherwise this outcome
            // gets no notification.
            if (createViewOpRes.IsCompleted)
            {
                using (var winView = createViewOpRes.Result)
                {
                    Canvas.AddChild(winView);

                    // Big and progressive wins play card-specific animations using the card index;
                    // any win type not listed falls through to the small-win animation, which is
                    // given the outcome's entity count.
                    switch (summaryModel.WinType)
                    {
                        case ScratchCardsWinType.SuperItemBigWin:
                            await winView.PlayBigWinAnimationAsync(_parameters.Index);
                            break;
                        case ScratchCardsWinType.ProgressiveWin:
                            await winView.PlayProgressiveWinAnimationAsync(_parameters.Index);
                            break;
                        case ScratchCardsWinType.ItemWin:
                            await winView.PlayItemWinAnimationAsync();
                            break;
                        case ScratchCardsWinType.GemWin:
                            await winView.PlayGemWinAnimationAsync();
                            break;
                        default:
                            await winView.PlaySmallWinAnimationAsync(summaryModel.Entities.Count);
                            break;
                    }

                    // The win view is deactivated here and then disposed when the using block
                    // ends.
                    Canvas.RemoveChild(winView, ComponentRemoveMode.Deactivate);
                }
            }
        }
    }
}
