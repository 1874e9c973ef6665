/*
 * Runs the dice meta challenge entry flow as a controller whose bool result reports how it ended.
 * On start it requests the challenge data from the server and converts it to a model. It then
 * either triggers the maintenance popups, or downloads the feature's assets and opens the minigame
 * controller as a child. The challenge id from the parameters is pushed into the shared info
 * provider at construction, before any of this runs.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Communication;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.MetaChallenge.Common;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;
using Core;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Features.DiceMetaChallange
{
    internal class DiceMetaController : ControllerWithResultBase<bool>
    {
        private readonly MetaChallengeParameters _parameters;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IDiceMetaCommunicationService _diceMetaCommunicationService;
        private readonly IDiceMetaAssetLoader _diceMetaAssetLoader;
        private readonly ICreateControllerCommand _createControllerCommand;


        public DiceMetaController(
            MetaChallengeParameters parameters,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IDiceMetaCommunicationService diceMetaCommunicationService,
            IDiceMetaAssetLoader diceMetaAssetLoader,
            ICreateControllerCommand createControllerCommand,
            IDiceMetaInfoProvider diceMetaInfoProvider)
        {
            _parameters = parameters;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _diceMetaCommunicationService = diceMetaCommunicationService;
            _diceMetaAssetLoader = diceMetaAssetLoader;
            _createControllerCommand = createControllerCommand;
            // Written at construction, so anything that reads the provider afterwards gets this
            // challenge's id before OnStart requests data.
            diceMetaInfoProvider.MetaChallengeId = parameters.Id;
        }


        public override bool HasFastInitialization => true;


        protected override void OnInitialize() { }


        /// <summary>
        /// Being async void, this cannot be awaited by the base class, and exceptions from the
        /// awaited calls are not caught here; the outcome is reported only through Complete. The
        /// result is false for a cancelled request or a failed asset load, and true after the
        /// maintenance popups or once the minigame task completes.
        /// </summary>
        protected override async void OnStart()
        {
            var communicationResult = await _diceMetaCommunicationService.RequestDiceMetaDataAsync(ViewContext, StopToken);
            // A cancelled request ends with false before the response is read or converted.
            if (communicationResult.IsCancelled)
            {
                Complete(false);
                return;
            }

            var getDiceDataResponse = communicationResult.Result;
            var diceMetaModel = DiceMetaDataConverter.ConvertGetDataResponseToModel(getDiceDataResponse);

            // Maintenance takes priority: the popups are shown instead of the minigame, no assets
            // are downloaded, and the flow still completes with true.
            if (diceMetaModel.IsMaintanencePopUpActive)
            {
                await ShowMaintenancePopupsAsync();
                Complete(true);
                return;
            }

            // Uses the default download settings and this controller's stop token; a false from
            // the loader ends the flow with a false result.
            var assetsLoaded = await _diceMetaAssetLoader.LoadAssetsAsync(DownloadSettings.Default, StopToken);

            if (!assetsLoaded)
            {
                Complete(false);
                return;
            }

            var controllerParams = new DiceMetaMiniGameController.Parameters(_parameters.Id, _parameters.Source, diceMetaModel.MinigameModel);
            // The child gets the challenge id, the source and the converted minigame model, with a
            // spinner overlay requested while it is created; Complete(true) runs only after this
            // call's task completes.
            await _createControllerCommand.CreateAndAddControllerAsync<DiceMetaMiniGameController, DiceMetaMiniGameController.Parameters, Unit>(
                this,
                controllerParams,
                overlaySettings: OverlaySettings.SpinnerOverlay);

            Complete(true);
        }


        private Task ShowMaintenancePopupsAsync()
        {
            // Builds the standard meta-challenge trigger parameters narrowed to the maintenance
            // feature subtype and passes them, with this controller, to the triggering system; the
            // caller awaits the returned task.
            var triggeredParam = PredefinedTriggeringParams.OpenMetaChallengeBuilder()
                .WithFeatureSubTypes(FeatureSubType.MetaChallengeMaintenance)
                .Build();

            return _featuredTriggeringSystem.TriggerAsync(triggeredParam, this);
        }


        protected override void OnStop() { }


        protected override void OnDispose() { }
    }
}
