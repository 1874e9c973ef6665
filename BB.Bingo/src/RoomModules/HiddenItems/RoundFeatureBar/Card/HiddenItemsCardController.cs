/*
 * Drives the hidden-items panel of one bingo card during a round. It reads the current mode once,
 * sizes the card's panel, and mirrors that panel on the matching preview card once the preview
 * cards load. Each valid daub on this card is counted. When the count reaches a daub number from
 * the card's config, an item flies from the daubed cell and the next panel slot is filled. An
 * instant-win daub fills every slot that is still empty at once.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.HiddenItems.Common;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
using BB.Controllers;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card
{
    internal class HiddenItemsCardController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IHiddenItemsAnimator _hiddenItemsAnimator;

        private readonly IBingoCard _bingoCard;
        private readonly IHiddenItemsCardView _cardView;

        private readonly HiddenItemsCardConfigModel _cardConfig;

        private readonly int _panelItemsCount;

        private readonly HiddenItemsConfig _config;

        /// <summary>
        /// _daubsCount counts this card's valid daubs that are not instant wins. _hiddenItemsCount
        /// is both the number of slots revealed so far and the index of the next slot to fill.
        /// </summary>
        private int _daubsCount;
        private int _hiddenItemsCount;
        private int _currentMode;

        /// <summary>
        /// Holds only the latest fly animation, since each new flight replaces the reference. It
        /// starts as a completed task so the check in OnGoodBingoCalled passes before any flight.
        /// </summary>
        private Task _flyItemAnimationTask = Task.CompletedTask;

        /// <summary>
        /// Stays null until the preview cards load, so every use goes through the null-conditional
        /// operator.
        /// </summary>
        private IHiddenItemsPreviewCardView _previewCardView;

        public HiddenItemsCardController(
            Parameters parameters,
            BingoEventAggregator bingoEventAggregator,
            IHiddenItemsInfoProvider hiddenItemsInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IHiddenItemsAnimator hiddenItemsAnimator)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _hiddenItemsAnimator = hiddenItemsAnimator;

            _bingoCard = parameters.BingoCard;
            // The card's view is cast to IHiddenItemsCardView, so this controller requires the
            // card to have been built with the hidden-items view.
            _cardView = (IHiddenItemsCardView)_bingoCard.View;

            _cardConfig = parameters.CardConfig;
            _panelItemsCount = parameters.PanelItemsCount;

            _config = hiddenItemsInfoProvider.Config;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The mode index is read once here and then used for the panel, the preview card and
            // each fly animation for the whole life of this controller.
            _currentMode = _bffModuleInfoProvider.GetCurrentModeIndex();
        }

        protected override void OnStart()
        {
            _cardView.CardPanelComponent.SetItemHolderCount(_panelItemsCount);
            _cardView.CardPanelComponent.SetPanelItemsMode(_currentMode);

            // Valid daubs and preview-card loading are subscribed with replay, so events raised
            // before this controller started are still delivered.
            _bingoEventAggregator.Room.ValidDaub.SubscribeWithReplay(OnValidDaub);
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Room.PreviewCardsLoaded.SubscribeWithReplay(OnPreviewCardsLoaded);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _bingoEventAggregator.Room.PreviewCardsLoaded.Unsubscribe(OnPreviewCardsLoaded);
        }

        protected override void OnDispose() { }

        private void OnValidDaub(ICardCell cell)
        {
            // Valid daubs arrive for every card in the room; only cells of this card go further.
            if (_bingoCard.Id != cell.CardId)
            {
                return;
            }

            _previewCardView?.DaubTile(cell.Index);

            if (cell.WithActiveMode(Room.Common.Mods.BingoModifiers.InstantWin))
            {
                // Fills the panel from the last slot down to the first unrevealed one. With 5
                // slots and 2 revealed, slots 4, 3 and 2 are shown. The daub count is not advanced
                // for this daub.
                for (var itemIndex = _panelItemsCount - 1; itemIndex >= _hiddenItemsCount; itemIndex--)
                {
                    _cardView.CardPanelComponent.ShowCompletedPanelItem(itemIndex);
                    _previewCardView?.ShowCardPanelItem(itemIndex);
                }

                return;
            }

            _daubsCount++;

            // A slot is revealed when the running daub count equals any configured daub number.
            // With daub numbers 3 and 7, the third daub on this card fills slot 0 and the seventh
            // fills slot 1.
            if (_cardConfig.daubsConfig.Any(a => a.daubNumber == _daubsCount))
            {
                // The slot index is copied into a local before the counter advances. The
                // completion callback then fills the slot this flight targets, even if later daubs
                // start more flights.
                var itemIndex = _hiddenItemsCount;
                ++_hiddenItemsCount;

                var startPosition = cell.View.WorldPosition;
                var target = _cardView.CardPanelComponent.GetFlyTargetPosition(itemIndex);
                // Modes at or above StartHighMods from the config run the animation in its high
                // variant.
                var isHighMode = _currentMode >= _config.StartHighMods;

                _flyItemAnimationTask = _hiddenItemsAnimator.ShowItemFlyFromCellAnimationAsync(
                    startPosition,
                    target,
                    _currentMode,
                    _config.RoundItemFlyPanelDurationMs,
                    isHighMode,
                    _cardView.OverNumPlaceholder,
                    StopToken,
                    () =>
                    {
                        // The slot appears on the card panel and the preview card only when the
                        // flight completes, not when the daub lands.
                        _cardView.CardPanelComponent.ShowCompletedPanelItem(itemIndex);
                        _previewCardView?.ShowCardPanelItem(itemIndex);
                    });
            }
        }

        private async void OnGoodBingoCalled(Room.Common.Communication.Models.BingoCallResultDataModel model)
        {
            if (model.cardId != _bingoCard.Id)
            {
                return;
            }

            // When a good bingo is called on this card, a flight that is still running is awaited.
            if (!_flyItemAnimationTask.IsCompleted)
            {
                await _flyItemAnimationTask;
            }
        }

        private void OnPreviewCardsLoaded(IReadOnlyList<RoomBasis.PreviewCards.PreviewCardsWidget.Views
            .IPreviewCardView> previewCardViews)
        {
            // The list is indexed by this card's Id, so the view at that position is taken as this
            // card's preview and cast to the hidden-items preview type.
            _previewCardView = (IHiddenItemsPreviewCardView)previewCardViews[_bingoCard.Id];
            _previewCardView.SetCardPanel(_panelItemsCount);
            _previewCardView.SetPanelItemsMode(_currentMode);
        }

        /// <summary>
        /// Per-card inputs that HiddenItemsRoundController supplies when it creates this
        /// controller: the card, its daub config and the panel slot count.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard BingoCard;
            public readonly HiddenItemsCardConfigModel CardConfig;
            public readonly int PanelItemsCount;

            public Parameters(IBingoCard bingoCard,
                HiddenItemsCardConfigModel cardConfig,
                int panelItemsCount)
            {
                BingoCard = bingoCard;
                CardConfig = cardConfig;
                PanelItemsCount = panelItemsCount;
            }
        }
    }
}
