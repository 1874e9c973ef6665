/*
 * Keeps the latest merge panel config and, when the room reports its bingo cards loaded, builds
 * one card controller per card from that config. OnStart subscribes to both events and OnStop
 * removes both handlers, so neither event reaches this controller after it stops. The config must
 * be stored before the cards-loaded event arrives; otherwise an error is reported and that round
 * gets no card controllers. The created controllers are attached only through the transaction
 * helper, which is tied to this controller's StopToken.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Merge.Common.Communication.Services;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Ioc;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Merge.Card
{
    /// <summary>
    /// Creates one MergeCardController per loaded card, using the panel config received earlier.
    /// </summary>
    internal class MergeRoundCardsController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IMergeCommunicationService _mergeCommunicationService;
        private readonly IErrorHandler _errorHandler;

        /// <summary>
        /// Null until the first config arrives; each later config replaces it, so only cards loaded
        /// after that use the new value.
        /// </summary>
        private MergePanelConfigModel _panelConfig;

        public MergeRoundCardsController(
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand,
            IMergeCommunicationService mergeCommunicationService, 
            IErrorHandler errorHandler)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _mergeCommunicationService = mergeCommunicationService;
            _errorHandler = errorHandler;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Cards loaded before this subscription are not delivered here, since only the config
            // subscription uses replay.
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            // Replay lets the config that arrived before this controller started still be stored.
            _mergeCommunicationService.PanelConfigReceived.SubscribeWithReplay(OnPanelConfigReceived);
        }

        protected override void OnStop()
        {
            _mergeCommunicationService.PanelConfigReceived.Unsubscribe(OnPanelConfigReceived);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        }

        protected override void OnDispose()
        {
        }

        private void OnPanelConfigReceived(MergePanelConfigModel config)
        {
            _panelConfig = config;
        }

        /// <summary>
        /// The handler returns void, so the event source does not wait for the card controllers to
        /// be created.
        /// </summary>
        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // Without a config no card controllers are created; the problem is only reported.
            if (_panelConfig != null)
            {
                await CreateCardControllersAsync(cards);
            }
            else
            {
                _errorHandler.Handle(new ReportableError(
                    35029, 
                    $"Panel config hasn't been received before round start"));
            }
        }

        private async Task CreateCardControllersAsync(IReadOnlyList<IBingoCard> cards)
        {
            // Creation runs in parallel, one task per card.
            var tasks = new Task<OperationResult<MergeCardController>>[cards.Count];
            for (var i = 0; i < cards.Count; i++)
            {
                // Each card gets its own Parameters, all sharing the same stored config object.
                // The per-call token is default, so stopping is handled through StopToken in the
                // helper call below.
                tasks[i] = _createControllerCommand.CreateControllerAsync<MergeCardController, MergeCardController.Parameters>(
                    new MergeCardController.Parameters(cards[i], _panelConfig), 
                    token: default);
            }

            // If any creation fails, all are disposed; on cancel none are added as children.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken,
                TransactionFacadeHelper.WrapTasksWithFunc(tasks));
            if (!result.IsCancelled)
            {
                // Every controller in the result is passed to AddController; when the operation is
                // cancelled, this step is skipped entirely.
                result.Result.ForEach(AddController);
            }
        }
    }
}
