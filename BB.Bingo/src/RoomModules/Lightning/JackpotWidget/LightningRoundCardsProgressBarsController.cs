/*
 * Keeps the Lightning card configs, builds one progress-bar child controller per loaded card from
 * them, and turns power-up completion messages into delayed per-card events. Configs come from the
 * communication service and are held in one field. A card load creates children only if that field
 * is already set. Power-up messages schedule one LightningPowerUpCardProgressBarEvent per card id
 * through DispatchDivingEvent. Stopping detaches every handler and then removes the children that
 * the last creation stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Lightning.Common.Communication.Services;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using Core;
using BB.Features.ErrorHandling.ErrorReporter;
using XLog;
using BB.Commands;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.Common.Utils;
using BB.Logging;
using BB.UnitOfWork;
using BB.Features.ErrorHandling;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    using Controllers;
    
    /// <summary>
    /// Creates one progress-bar controller per loaded card that has a config, and staggers the
    /// power-up events across cards.
    /// </summary>
    internal class LightningRoundCardsProgressBarsController : ControllerBase
    {
        /// <summary>
        /// Used only for the duplicate-config warning; errors go to _errorHandler as reportable
        /// errors that all share one code.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("LightningRoundCardsProgressBarsController", LogCategory.Bingo);
        
        private readonly IErrorHandler _errorHandler;

        private readonly ILightningCommunicationService _lightningCommunicationService;

        private readonly BingoEventAggregator _bingoEventAggregator;

        private readonly ICreateControllerCommand _createControllerCommand;

        private readonly ILightningInfoProvider _infoProvider;

        /// <summary>
        /// Null until the first config message arrives; CardConfigsReceived reads it to decide
        /// whether a card load may build controllers.
        /// </summary>
        private LightningCardConfigsModel _configsModel;

        /// <summary>
        /// Set only when a creation finishes without cancellation; OnStop removes these children
        /// and nulls the array, so a second stop skips the removal.
        /// </summary>
        private LightningCardProgressBarController[] _cardProgressBarControllers;

        public LightningRoundCardsProgressBarsController(
            IErrorHandler errorHandler, 
            ILightningCommunicationService lightningCommunicationService,
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand, 
            ILightningInfoProvider infoProvider
            )
        {
            _lightningCommunicationService = lightningCommunicationService;
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _infoProvider = infoProvider;

            _errorHandler = errorHandler;
        }

        public override bool HasFastInitialization => true;

        private bool CardConfigsReceived => _configsModel != null;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Uses replay so that configs sent before this controller started are still received;
            // cards loaded before that are reported as an error.
            _lightningCommunicationService.LightningCardConfigsReceived.SubscribeWithReplay(OnLightningCardConfigsReceived);
            _lightningCommunicationService.LightningPowerUpCompletedCardsReceived.Subscribe(OnLightningPowerUpCompletedCardsReceived);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
        }

        protected override void OnStop()
        {
            // Handlers are detached first, so card loads and power-up messages no longer reach
            // this controller while its children are removed.
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _lightningCommunicationService.LightningPowerUpCompletedCardsReceived.Unsubscribe(OnLightningPowerUpCompletedCardsReceived);
            _lightningCommunicationService.LightningCardConfigsReceived.Unsubscribe(OnLightningCardConfigsReceived);

            if (_cardProgressBarControllers != null)
            {
                // Removes every child that the last successful creation stored.
                _cardProgressBarControllers.ForEach(x => RemoveController(x, true));
                _cardProgressBarControllers = null;
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnLightningCardConfigsReceived(LightningCardConfigsModel model)
        {
            // A second config set only logs a warning and replaces the first; controllers already
            // created keep their old configs.
            if (CardConfigsReceived)
            {
                Log.Warn("Lightning cards configs were received twice.");
            }
            
            _configsModel = model;
        }

        private void OnLightningPowerUpCompletedCardsReceived(LightningPowerUpCompletedCardsModel model)
        {
            // A null array is reported and nothing is scheduled; an empty array schedules nothing
            // and reports nothing.
            int[] cardsCompletedByPowerUp = model.cardsCompletedByPowerUp;

            if (cardsCompletedByPowerUp == null)
            {
                _errorHandler.Handle(new ReportableError(35018, "PowerUp received but with null model."));
                
                return;
            }
            
            // The stagger delays are counted on the canvas frame pulse, not on wall time.
            IFramePulse framePulse = Canvas.GetFramePulse();
            
            int flyCardProgressBarDelayMs = _infoProvider.Config.RoundPowerupFlyDelayMs;
            int delay = 0;

            // Cards are processed in ascending id order, each one delay step apart. Example: ids
            // 7, 3, 5 with a 200 ms step fire 3 at 0 ms, 5 at 200 ms and 7 at 400 ms.
            foreach (int cardId in cardsCompletedByPowerUp.OrderBy(x => x))
            {
                // foreach gives each pass its own cardId, so every timed action dispatches the
                // right id; a repeated id is kept and fires twice, one step apart.
                ActionsUtils.StartTimeOutAction(
                    new Action(() => { DispatchDivingEvent(new LightningPowerUpCardProgressBarEvent(cardId)); }),
                    delay,
                    framePulse);

                delay += flyCardProgressBarDelayMs;
            }
        }

        /// <summary>
        /// If the configs have not arrived yet, the error is reported and these cards get no bars;
        /// a later config message only stores the model and does not retry.
        /// </summary>
        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            if (CardConfigsReceived)
            {
                await CreateCardProgressBarControllersAsync(cards);
            }
            else
            {
                _errorHandler.Handle(new ReportableError(35018,  "Cards progress bars started creating before configs received."));
            }
        }

        private async Task CreateCardProgressBarControllersAsync(IReadOnlyList<IBingoCard> cards)
        {
            // The array is sized by the card count and indexed by card position; slots for cards
            // with no config stay null and are left out of the creation.
            var tasks = new Task<OperationResult<LightningCardProgressBarController>>[cards.Count];

            for (int i = 0; i < cards.Count; i++)
            {
                IBingoCard bingoCard = cards[i];
                // Matches by card id; if several configs share one id, only the first is used.
                LightningCardConfigModel configModel = _configsModel.cardConfigs.FirstOrDefault(x => x.cardId == bingoCard.Id);

                if (configModel != null)
                {
                    var parameters = new LightningCardProgressBarController.Parameters(bingoCard, configModel);
                    
                    // Each creation receives StopToken, so stopping the parent also cancels the
                    // creations still pending.
                    tasks[i] = _createControllerCommand.CreateControllerAsync<LightningCardProgressBarController, LightningCardProgressBarController.Parameters>(parameters, token: StopToken);
                }
                else
                {
                    _errorHandler.Handle(new ReportableError(35018,  $"Configs for creating progress bar on card #{bingoCard.Id} weren't received."));
                }
            }

            // Only the slots that hold a task are passed on. Example: three cards with configs for
            // only the first and third give slots [task, null, task], so two tasks go in and the
            // result holds two controllers, no longer lined up with card positions.
            var resultContainer =
                await TransactionsFacade.CreateAllOrDisposeAsync<LightningCardProgressBarController>(StopToken, tasks.Where(x => x != null).WrapTasksWithFunc());

            // On cancellation nothing is stored or added.
            if (!resultContainer.IsCancelled)
            {
                _cardProgressBarControllers = resultContainer.Result;
                _cardProgressBarControllers.ForEach(AddController);
            }
        }
    }
}
