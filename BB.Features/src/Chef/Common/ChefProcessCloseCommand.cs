/*
 * Reports a closed chef controller to the server and decides what follows. ExecuteAsync starts a
 * silent network request with the chef id and the close result's impression events. It then either
 * runs the postponed standalone feature action or, in the lobby states, hands the pending request
 * to ProcessServerResult. That method turns any features in the response into feature models and
 * triggers them. The request starts before the branch, so it runs in every case, but its result is
 * read only in the lobby branch.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Utils;
using Core;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Chef.Common;

internal class ChefProcessCloseCommand : IChefProcessCloseCommand, IControllerCommand
{
    /// <summary>
    /// Code given to ForSilentRequest when the strategy for the close call is built.
    /// </summary>
    private const int KitchenCloseRequestCode = 2203;

    private readonly int _chefId;
    private readonly CloseChefControllerResult _chefCloseResult;
    private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilder;
    private readonly IChefApi _chefApi;
    private readonly IFeatureFactory _featureFactory;
    private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
    private readonly IGameStateManager _gameStateManager;
    private readonly Func<IHandleStandaloneFeatureCommand> _handleStandaloneFeatureCommandFactory;
    private readonly IChefBaseResponseHandler _baseResponseHandler;

    public ChefProcessCloseCommand(
        int chefId, CloseChefControllerResult chefCloseResult,
        Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilder,
        IChefApi chefApi, IFeatureFactory featureFactory,
        IFeaturedTriggeringSystem featuredTriggeringSystem,
        IGameStateManager gameStateManager,
        Func<IHandleStandaloneFeatureCommand> handleStandaloneFeatureCommandFactory,
        IChefBaseResponseHandler baseResponseHandler)
    {
        _chefId = chefId;
        _chefCloseResult = chefCloseResult;
        _networkExecutionStrategyBuilder = networkExecutionStrategyBuilder;
        _chefApi = chefApi;
        _featureFactory = featureFactory;
        _featuredTriggeringSystem = featuredTriggeringSystem;
        _gameStateManager = gameStateManager;
        _handleStandaloneFeatureCommandFactory = handleStandaloneFeatureCommandFactory;
        _baseResponseHandler = baseResponseHandler;
    }

    public async Task ExecuteAsync(ControllerBase controller)
    {
        // The controller's stop token is read once and passed to the strategy together with the
        // server call.
        var controllerToken = controller.StopToken;

        var strategy = _networkExecutionStrategyBuilder.Invoke()
            .ForSilentRequest(KitchenCloseRequestCode)
            .Build<ChefCloseResponseDto>();

        // The task is not awaited here, so the request runs while the postponed action runs; when
        // neither branch below applies, its result is never read.
        var serverCallTask = strategy
            .ExecuteAsync(() => _chefApi.ProcessCloseAsync(_chefId, _chefCloseResult.ImpressionEvents), controllerToken);

        // A postponed action takes precedence over feature triggering, even in the lobby; the
        // command for it is created fresh from the factory on each run.
        if (_chefCloseResult.HasPostponedAction)
        {
            var command = _handleStandaloneFeatureCommandFactory();
            await command.ExecuteAsync(controller, _chefCloseResult.PostponedActionModel);
        }
        else if (_gameStateManager.CurrentState.In(GameStates.GameState.Lobby, GameStates.GameState.BackToLobby))
        {
            ProcessServerResult(serverCallTask, controller);
        }
    }

    /// <summary>
    /// Because this is async void, ExecuteAsync returns before the response is handled, and no task
    /// carries this method's outcome back to the caller.
    /// </summary>
    private async void ProcessServerResult(Task<OperationResult<ChefCloseResponseDto>> serverCallTask, ControllerBase controller)
    {
        var result = await _baseResponseHandler.HandleResponseAsync(controller, serverCallTask);

        // The controller may have been stopped while the response was pending; if so, no features
        // are triggered.
        if (controller.StopToken.IsCancellationRequested)
        {
            return;
        }

        // A response whose features list is null or empty triggers nothing.
        if (result.IsCompleted && !result.Result.features.IsNullOrEmpty())
        {
            // Select is lazy, so Create runs for each item only as the triggering system
            // enumerates the sequence.
            var features = result.Result.features.Select(dto => _featureFactory.Create(dto));
            await _featuredTriggeringSystem.TriggerAsync(features, controller);
        }
    }
}
