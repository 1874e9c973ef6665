/*
 * Runs the save-up flow for one pick-pack game. It fetches the game's data from the communication
 * service and exposes that data to a child scope as an IPickPackDataContext. From there it either
 * launches PickPackMinigameController or handles the inactive and closed cases. UpdateScope,
 * IsGameActive and TriggerGameInactiveAsync all read the shared _dataModel field, which stays null
 * until TryGetGameDataAsync succeeds. Every service call carries StopToken and the game id from
 * Parameters.Data.
 */
using System.Threading.Tasks;
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.PickPack.Communication.Api;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Data;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Utils;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Controllers
{
    internal class PickPackController : SaveUpScopedControllerBase
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPickPackCommunicationService _communicationService;
        /// <summary>
        /// Null until TryGetGameDataAsync stores a non-cancelled result; each later successful
        /// fetch replaces it.
        /// </summary>
        private SaveUpDataModel<PickPackMinigameModel> _dataModel;

        public PickPackController(
            SaveUpControllerParameters parameters,
            IContainer container,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            ICreateControllerCommand createControllerCommand,
            IPickPackCommunicationService communicationService) : base(parameters, container)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
        }

        protected override string ScopeName => "PickPack";

        protected override void UpdateScope(ContainerBuilder builder)
        {
            // Wraps the fetched model's Data together with the save-up data and source, so
            // everything resolved in the PickPack scope reads one shared model instance.
            builder.RegisterInstance<IPickPackDataContext>(
                new PickPackDataContext(_dataModel.Data, Parameters.Data, Parameters.Source));
        }

        protected override async Task<bool> TryGetGameDataAsync()
        {
            IOperationResult<SaveUpDataModel<PickPackMinigameModel>> result =
                await _communicationService.GetDataAsync(Parameters.Data.Id, ViewContext, StopToken);
            // Cancellation yields false and leaves _dataModel untouched. Any other outcome is
            // stored and reported as true, even one without data, and IsGameActive then decides.
            if (result.IsCancelled)
                return false;
            _dataModel = result.Result;
            return true;
        }

        protected override bool IsGameActive() => _dataModel.HasData;

        protected override Task TriggerGameInactiveAsync()
        {
            // Hands the fetched model's FailedData to the featured triggering system inside a
            // child view context.
            return ViewContext.ExecuteInChildAsync(childContext =>
                _featuredTriggeringSystem.TriggerAsync(_dataModel.FailedData, this, childContext));
        }

        protected override async Task<IOperationResult<FeatureModel[]>> TriggerGameClosedAsync()
        {
            IOperationResult<SaveUpDataModel<FeatureModel[]>> result =
                await ViewContext.ExecuteInChildAsync(childContext =>
                    _communicationService.CloseAsync(Parameters.Data.Id, childContext, StopToken));
            // Features are returned only when the close call completed, its model has data, and
            // the array passes the IsNullOrEmpty check. A cancelled call, a missing payload or an
            // empty array all fall through to the parameterless result.
            if (result.IsCompleted)
            {
                SaveUpDataModel<FeatureModel[]> dataModel = result.Result;
                if (dataModel.HasData && !dataModel.Data.IsNullOrEmpty())
                    return new OperationResult<FeatureModel[]>(dataModel.Data);
            }

            return new OperationResult<FeatureModel[]>();
        }

        /// <summary>
        /// Creates the minigame controller as a child of this one inside the scoped container, with
        /// the spinner overlay shown while it is created.
        /// </summary>
        protected override Task RunGameAsync(IContainer container) =>
            _createControllerCommand
                .CreateAndAddControllerAsync<PickPackMinigameController, Unit>(this, container: container, overlaySettings:OverlaySettings.SpinnerOverlay);
    }
}
