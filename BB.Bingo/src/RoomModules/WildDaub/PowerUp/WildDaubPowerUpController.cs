/*
 * Runs one wild daub activation. On start it sets the badge icon, shortens the ball slider, covers
 * each card with a WildDaubGridCover, subscribes to cell clicks and waits for the countdown
 * ProgressController. The first accepted click, or an auto-selected cell on expiry, is sent as a
 * card update request. When the round update arrives, the controller checks that the server put a
 * WildDaub mod on that cell, then force-daubs it, removes the covers and the countdown, and
 * releases the power-up. Usage is reported through IWildDaubApi whenever the countdown result
 * arrives.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Bingo.RoomModules.WildDaub.Common.Communication;
using BB.Commands;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using BB.Utils;
using Core.Utils;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
    internal class WildDaubPowerUpController : PowerUpControllerBase
    {
        /// <summary>
        /// Passed to CutOnBallsCount on start; OnStop restores the slider with ResetToDefault.
        /// </summary>
        private const int BallsCuttingCountInSlider = 3;

        private readonly IBingoRoomLayoutView _bingoLayoutView;
        private readonly IControllerFactory _controllerFactory;
        private readonly IUiFactory _uiFactory;
        private readonly IBingoSession _bingoSession;
        private readonly IAutoWildDaubCellSelector _autoWildDaubCellSelector;
        private readonly IWildDaubApi _wildDaubApi;
        private readonly IBingoCardsDataConverter _bingoCardsConverter;
        private ProgressController _progressController;
        /// <summary>
        /// The cell chosen by a click or by auto-selection. Once it is set, ActivateCell ignores
        /// every further choice.
        /// </summary>
        private ICardCell _activatedCell;
        /// <summary>
        /// Set on the first accepted click; every later click is ignored after that.
        /// </summary>
        private bool _waitCardsUpdate;
        private IPowerUpIconView _powerUpView;
        /// <summary>
        /// One grid cover per card, filled in OnStart. RemoveWildDaubGrid indexes it directly, so
        /// it expects an entry for every card it is given.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<IBingoCard, WildDaubGridCover> _gridMap = new System.Collections.Generic.Dictionary<IBingoCard, WildDaubGridCover>();

        public WildDaubPowerUpController(
            IBingoRoomLayoutView bingoLayoutView,
            IControllerFactory controllerFactory,
            IUiFactory uiFactory,
            BB.Bingo.RoomBasis.BingoCards.Common.Communication.IBingoCardsCommunicationService bingoCardsCommunicationService,
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            PowerUpControllerParameters parameters,
            IAutoWildDaubCellSelector autoWildDaubCellSelector,
            IWildDaubApi wildDaubApi,
            IBingoCardsDataConverter bingoCardsConverter) : base(bingoSession, eventAggregator, bingoCardsCommunicationService, parameters)
        {
            _bingoLayoutView = bingoLayoutView;
            _controllerFactory = controllerFactory;
            _uiFactory = uiFactory;
            _bingoSession = bingoSession;
            _autoWildDaubCellSelector = autoWildDaubCellSelector;
            _wildDaubApi = wildDaubApi;
            _bingoCardsConverter = bingoCardsConverter;
        }

        private bool IsCellChosen => _activatedCell != null;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The countdown is built on the layout's "timer" node and added as a child controller;
            // OnStart then waits on its Result.
            var canvasNode = _bingoLayoutView.GetNode<ContainerNode>("timer");
            _progressController = _controllerFactory.CreateEx<ProgressController>()
                .WithContext(ViewContext)
                .WithCanvas(canvasNode)
                .Build();
            _powerUpView = _uiFactory.Create<IActiveWildDaubPowerUpIconView>();
            AddController(_progressController);
        }

        protected override void OnStart()
        {
            base.OnStart();

            _bingoLayoutView.GetView<IPowerUpBadgeView>().PowerUpComponent.SetPowerUpIcon(_powerUpView);

            var ballSliderView = _bingoLayoutView.GetView<IBallSliderView>();
            ballSliderView.CutOnBallsCount(BallsCuttingCountInSlider);

            foreach (var card in Cards)
            {
                CoverWithWildDaubGrid(card);
                card.Cells.ForEach(c => c.Clicked += OnCellClicked);
            }
            // OnProgressStopedAsync runs once the countdown produces a result, whether it was
            // stopped by a click or expired.
            this.WaitForResult(_progressController.Result, OnProgressStopedAsync);
        }

        protected override void OnStop()
        {
            _bingoLayoutView.GetView<IBallSliderView>().ResetToDefault();

            foreach (var card in Cards)
            {
                RemoveWildDaubGrid(card);
                card.Cells.ForEach(c => c.Clicked -= OnCellClicked);
            }

            base.OnStop();
        }

        protected override void OnRoundUpdated(BingoRoundDataModel roundData)
        {
            // Round updates that arrive after the controller is no longer alive are ignored.
            if (!IsControllerAlive)
            {
                return;
            }

            // The cell is daubed only when the server confirmed it, meaning the returned card data
            // carries a WildDaub mod at the activated cell's index.
            if (IsCellChosen && CheckIsWildDaubActivated(roundData.cards))
            {
                // The local cell gets the same WildDaub mod and is marked as occurred before the
                // forced press. WildDaubDaubStrategy.CanDaub accepts the WildDaubPowerUp initiator
                // for a cell that is not yet daubed.
                var instantWinMod = new CellModModel(BingoModifiers.WildDaub, _activatedCell.Index);
                _activatedCell.Mods.Add(instantWinMod);
                _activatedCell.IsOccurred = true;

                _activatedCell.ForcePress(CellPressInitiator.WildDaubPowerUp);
            }

            // This cleanup runs on every live update, whether or not a cell was daubed.
            Cards.ForEach(RemoveWildDaubGrid);
            RemoveController(_progressController);
            Charger.ReleasePowerUp();
            base.OnRoundUpdated(roundData);
        }

        private void OnCellClicked(ICardCell cell, CellPressInitiator initiator)
        {
            // Only direct player clicks on undaubed cells are accepted, and only the first of
            // those.
            if (initiator != CellPressInitiator.CellClick || _waitCardsUpdate || cell.IsDaubed)
            {
                return;
            }

            _waitCardsUpdate = true;
            ActivateCell(cell);

            if (IsCellChosen)
            {
                _progressController.StopCountdown();
            }
        }

        private void ActivateCell(ICardCell cell)
        {
            if (IsCellChosen)
            {
                return;
            }

            _activatedCell = cell;
            // The request carries the cell's Number in the index slot, while
            // CheckIsWildDaubActivated later matches the returned mods against the cell's Index.
            SendCardsUpdates(PowerUpType.WildDaub, cell.CardId, cell.Number);
        }

        private Task OnProgressStopedAsync(ProgressControllerCompleteResult result)
        {
            // On expiry a cell is auto-selected; if none can be generated, a request with -1 for
            // both the card and the index is still sent.
            if (result.Result == ProgressResult.Expired)
            {
                if (_autoWildDaubCellSelector.TryGenerateAutoWildCell(Cards, out var cell))
                {
                    ActivateCell(cell);
                }
                else {
                    SendCardsUpdates(PowerUpType.WildDaub, -1, -1);
                }
            }

            // The reported seconds are -1 on expiry and otherwise the remaining seconds truncated;
            // for example, 7.8 s becomes 7.
            var leftSeconds = result.Result == ProgressResult.Expired ? -1 : (int)result.RemainingTime.TotalSeconds;
            _wildDaubApi.SendWildDaubUseInstrumentation(RoundId, leftSeconds, _bingoSession.City.Id);

            return TaskUtils.CompletedTask;
        }

        private void RemoveWildDaubGrid(IBingoCard card)
        {
            _gridMap[card].Deactivate();
        }

        private void CoverWithWildDaubGrid(IBingoCard card) {
            var gridCover = new WildDaubGridCover(_uiFactory);
            gridCover.SetCard(card);
            _gridMap[card] = gridCover;
        }

        private bool CheckIsWildDaubActivated(System.Collections.Generic.IReadOnlyCollection<BingoCardDataModel> cards)
        {
            // The activated cell's card is looked up in the update by card id, then converted to a
            // model so its mods can be checked. A missing card counts as not activated.
            BingoCardDataModel card = cards.FirstOrDefault(c => c.cardId == _activatedCell.CardId);
            return card != null && _bingoCardsConverter.ToModel(card).Mods.Any(m => _activatedCell.Index == m.Index && m.Type == BingoModifiers.WildDaub);
        }

        private void SendCardsUpdates(PowerUpType powerupsType, int cellCardId, int cellIndex) {
            // Builds a single-cell request with one card id and a one-element index array, and
            // asks for card data to be sent.
            var dataModel = new PowerUpDataModel(powerupsType)
            {
                SendCardData = true,
                CardId = cellCardId,
                CellIndexes = new int[] {cellIndex}
            };
            SendCardsUpdateRequest(dataModel);
        }
    }
}
