/*
 * Loads the dice minigame's data, registers the matching composition module into the "Dice"
 * container scope, and then starts the matching minigame controller. TryGetGameDataAsync is the
 * only place that sets _minigameModel. UpdateScope, RunGameAsync, IsGameActive,
 * TriggerGameInactiveAsync and the module factories all read that field, so calling any of them
 * first would dereference null. Each of the three completion types appears in both
 * _moduleFactories and the RunGameAsync switch. A new type has to be added in both places, or
 * UpdateScope or RunGameAsync throws ArgumentOutOfRangeException for it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Composition.Infra;
using BB.Features.Dice.Adventure;
using BB.Features.Dice.Adventure.Composition;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Multiboard;
using BB.Features.Dice.Multiboard.Composition;
using BB.Features.Dice.SnakesAndLadders;
using BB.Features.Dice.SnakesAndLadders.Composition;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.SaveUpGame;
using BB.Controllers;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Controllers
{
    internal class DiceController : SaveUpScopedControllerBase
    {
        /// <summary>
        /// Maps a completion type to a factory that builds its composition module. The cast inside
        /// each factory runs only when the factory is invoked, so a model whose runtime type does
        /// not match its completion type fails then with InvalidCastException.
        /// </summary>
        private readonly Dictionary<MinigameCompletionType, Func<ICompositionModule>> _moduleFactories;
        private readonly IDiceCommunicationService _communicationService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        /// <summary>
        /// Null until a non-cancelled TryGetGameDataAsync stores the fetched model. It can be
        /// replaced again by a later successful fetch.
        /// </summary>
        private DiceMinigameBaseModel _minigameModel;

        public DiceController(
            SaveUpControllerParameters parameters,
            IDiceCommunicationService communicationService,
            ICreateControllerCommand createControllerCommand,
            IContainer container, IFeaturedTriggeringSystem featuredTriggeringSystem) : base(parameters, container)
        {
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _featuredTriggeringSystem = featuredTriggeringSystem;

            // The lambdas capture the field, not its current value. They are built here while the
            // field is still null, yet they use whatever model is stored when UpdateScope calls
            // them.
            _moduleFactories = new Dictionary<MinigameCompletionType, Func<ICompositionModule>>
            {
                {MinigameCompletionType.Multiboard, () => new MultiboardModule((Communication.Models.GetData.Multiboard.MultiboardMinigameModel)_minigameModel, parameters.Source)},
                {MinigameCompletionType.Adventure, () => new AdventureModule((Communication.Models.GetData.Adventure.AdventureMinigameModel)_minigameModel, parameters.Source)},
                {MinigameCompletionType.SnakesAndLadders, () => new SnakesAndLaddersModule((Communication.Models.GetData.SnakesAndLadders.SnakesAndLaddersMinigameModel)_minigameModel, parameters.Source)}
            };
        }

        protected override string ScopeName => "Dice";

        public override bool HasFastInitialization => true;

        protected override void UpdateScope(ContainerBuilder builder)
        {
            // The lookup keys on the stored model's completion type. For example, Adventure yields
            // an AdventureModule, which loads its registrations into the scope builder.
            if (_moduleFactories.TryGetValue(_minigameModel.CompletionType, out var moduleFactory))
            {
                moduleFactory().Load(builder);
            }
            else
            {
                // A completion type with no factory stops scope setup instead of leaving the scope
                // without minigame registrations.
                throw new ArgumentOutOfRangeException(nameof(_minigameModel.CompletionType), _minigameModel.CompletionType, null);
            }
        }

        protected override async Task<IOperationResult<FeatureModel[]>> TriggerGameClosedAsync()
        {
            // The close request runs inside a child view context with the controller's StopToken.
            var closingInfo = await ViewContext.ExecuteInChildAsync(c => _communicationService.CloseAsync(Parameters.Data.Id, c, StopToken));

            // Only a completed request returns the server's features. Any other outcome returns an
            // OperationResult built without them.
            return closingInfo.IsCompleted
                ? new OperationResult<FeatureModel[]>(closingInfo.Result.Features)
                : new OperationResult<FeatureModel[]>();
        }

        protected override async Task RunGameAsync(IContainer container)
        {
            // Each case awaits creating and adding its minigame controller under a spinner
            // overlay, passing the scoped container it received.
            switch (_minigameModel.CompletionType)
            {
                case MinigameCompletionType.Multiboard:
                    await _createControllerCommand.CreateAndAddControllerAsync<MultiboardMinigameController, Unit>(this, container: container, overlaySettings: OverlaySettings.SpinnerOverlay);
                    break;

                case MinigameCompletionType.Adventure:
                    await _createControllerCommand.CreateAndAddControllerAsync<AdventureMinigameController, Unit>(this, container: container, overlaySettings: OverlaySettings.SpinnerOverlay);
                    break;

                case MinigameCompletionType.SnakesAndLadders:
                    await _createControllerCommand.CreateAndAddControllerAsync<SnakesAndLaddersMinigameController, Unit>(this, container: container, overlaySettings: OverlaySettings.SpinnerOverlay);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(_minigameModel.CompletionType), _minigameModel.CompletionType, null);
            }
        }

        protected override Task TriggerGameInactiveAsync()
        {
            // Hands the features from the loaded model to the triggering system, running inside a
            // child view context.
            return ViewContext.ExecuteInChildAsync(c => _featuredTriggeringSystem.TriggerAsync(_minigameModel.Features, this, c));
        }

        protected override bool IsGameActive()
        {
            return _minigameModel.Active;
        }

        protected override async Task<bool> TryGetGameDataAsync()
        {
            // Fetches data for the id in Parameters.Data, with the controller's StopToken.
            var gameDataResult = await ViewContext.ExecuteInChildAsync(c => _communicationService.GetDataAsync(Parameters.Data.Id, c, StopToken));

            // A cancelled fetch returns false and leaves any previously stored model in place.
            if (gameDataResult.IsCancelled)
            {
                return false;
            }

            // IsCancelled is the only outcome checked, so every other result is stored as the
            // current model.
            _minigameModel = gameDataResult.Result;
            return true;
        }
    }
}
