/*
 * Drives the power-up feature inside a bingo room. It loads the module's asset bundles and listens
 * on the event aggregator for power-up data, charger configuration, room errors and card loads.
 * When cards arrive, it spawns a per-round PowerUpRoundController. The handlers cache the two data
 * models in fields, and these are combined with the loaded cards into PowerUpRoundParameters.
 * Subscriptions exist only between OnStart and OnStop, and no round controller is created while
 * the city has power-ups disabled.
 */
using System;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge;
using BB.Commands;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using XLog;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomBasis.PowerUps
{
    internal class PowerModuleController : ModuleControllerBase
    {
        public override bool HasFastInitialization => true;

        static readonly Logger Log = LogManager.Default.GetLogger("PowerModuleController", LogCategory.Bingo);

        readonly ICreateControllerCommand _createControllerCommand;
        readonly IBingoSession _bingoSession;
        readonly IErrorHandler _errorHandler;
        readonly BingoEventAggregator _eventAggregator;
        readonly ILoader _moduleAssetsLoader;

        BingoPowerupsDataModel _powerUpDataModel;
        BingoPowerupChargerDataModel _powerUpsChargerConfig;

        /// <summary>
        /// This is read on every card load rather than cached, so a change to the city's setting
        /// takes effect at the next round.
        /// </summary>
        private bool IsPowerUpsEnabled => _bingoSession.City.PowerupsEnabled;
        
        public PowerModuleController(
            ICreateControllerCommand createControllerCommand,
            IBingoSession bingoSession,
            IErrorHandler errorHandler,
            BingoEventAggregator eventAggregator,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IPowerUpsInfoProvider powerUpsInfoProvider,
            IBingoPowerUpsPathResolver powerUpsPathResolver
        )
        {
            _createControllerCommand = createControllerCommand;
            _bingoSession = bingoSession;
            _errorHandler = errorHandler;
            _eventAggregator = eventAggregator;
            // The loader covers the module's own bundles plus the optional ones named by the path
            // resolver. It is built here but only loaded in OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(powerUpsInfoProvider.Id)
                .WithOptionalBundles(powerUpsPathResolver.GetOptionalBundleIds())
                .Build();
        }

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // If cancellation arrived during the base load, the asset load is skipped and the
            // method returns normally instead of throwing.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // Each subscription here has a matching Unsubscribe in OnStop. Adding an event means
            // updating both, so that handlers do not outlive the controller's running phase.
            _eventAggregator.Service.BingoRoomErrorOccurred.Subscribe(OnBadRequest);
            _eventAggregator.Service.PowerupsUpdated.Subscribe(OnPowerupsUpdated);
            _eventAggregator.Room.PowerUpsChargerConfigReceived.Subscribe(OnPowerUpsConfigReceived);
            _eventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
        }

        protected override void OnStop()
        {
            _eventAggregator.Service.BingoRoomErrorOccurred.Unsubscribe(OnBadRequest);
            _eventAggregator.Service.PowerupsUpdated.Unsubscribe(OnPowerupsUpdated);
            _eventAggregator.Room.PowerUpsChargerConfigReceived.Unsubscribe(OnPowerUpsConfigReceived);
            _eventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        }

        protected override void OnDispose()
        {
        }

        private void OnPowerUpsConfigReceived(BingoPowerupChargerDataModel config)
        {
            _powerUpsChargerConfig = config;
        }

        private void OnBadRequest(BingoRoomErrorDataModel model)
        {
            // Only the server's reason code is used; it is wrapped in a ReportableError and passed
            // to the shared error handler.
            _errorHandler.Handle(new ReportableError(model.reason_code));
        }

        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            if (!IsPowerUpsEnabled)
            {
                return;
            }

            // Cards can arrive before the first PowerupsUpdated event. In that case the handler
            // waits for one instead of starting the round without data.
            if (_powerUpDataModel == null)
            {
                Log.Info("No power-up data received before bingo round start.");
                try
                {
                    // The wait is bound to StopToken and its awaited value is ignored. Afterwards
                    // the field set by OnPowerupsUpdated, which stays subscribed, is checked
                    // instead.
                    await TaskUtils.FromEvent<BingoPowerupsDataModel>(
                        x => _eventAggregator.Service.PowerupsUpdated.Subscribe(x),
                        x => _eventAggregator.Service.PowerupsUpdated.Unsubscribe(x),
                        StopToken);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                
                // The controller may have been stopped while waiting, or the field may still be
                // empty, and in either case nothing is created.
                if (IsControllerDead || _powerUpDataModel == null)
                {
                    return;
                }
            }
            
            // The charger config is passed as stored, which is null if
            // PowerUpsChargerConfigReceived has not fired yet.
            var powerUpParameters = new PowerUpRoundParameters(cards, _powerUpsChargerConfig, _powerUpDataModel);
            // The round controller is created with this controller as its owner argument, is given
            // this controller's view context, and is tied to its StopToken.
            await _createControllerCommand.CreateAndAddControllerAsync<PowerUpRoundController, PowerUpRoundParameters, Unit>(
                this,
                powerUpParameters,
                initController: controller => controller.SetViewContext(ViewContext),
                stopToken: StopToken);
        }

        private void OnPowerupsUpdated(BingoPowerupsDataModel model)
        {
            // Each update replaces the cached model, so only the latest one reaches the next
            // round.
            Log.Info($"OnPowerupsUpdated {model}.");
            _powerUpDataModel = model;
        }
    }
}
