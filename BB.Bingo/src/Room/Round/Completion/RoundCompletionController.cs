/*
 * Drives the room from the end of a bingo round to the end-round flow. On start it sends the
 * rewards request at once, under a timeout, and lets it run while the round completion flow and
 * the round-over announcer play. When both are done it awaits the rewards. On success it
 * dispatches module updates, raises RewardReceived, clears round data, sets the user state to None
 * and runs EndRoundFlowController in a child view context. On failure it may report a timeout,
 * then bubbles a disconnected room completion. Each await is followed by a liveness check, and
 * each exit path calls Complete with the default result.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Bingo.City.Common.Events;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Round.EndFlow;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.Room.NetworkCommunication.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.Room.Round.UserStates;    
using BB.Bingo.RoomModules.RoundAnnounces.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.EndRound;
using BB.Features.Communication.EndRound.Dto;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.BingoGame;
using BB.Logging;
using Core;
using DynamicConfig;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;
using Exception = System.Exception;
using Ioc;
using BB.Utils;

namespace BB.Bingo.Room.Round.Completion
{
  internal class RoundCompletionController : ControllerWithResultBase<RoundCompletionResult>
  {
    /// <summary>
    /// Default timeout for the rewards request, in milliseconds; the dynamic config key read in
    /// GetTokenWithTimeout can override it.
    /// </summary>
    private const int ReceiveRewardsTimeoutMs = 15000;
 
    [UsedImplicitly]
    private static readonly Logger Log =
      LogManager.Default.GetLogger(
        nameof(RoundCompletionController),
        LogCategory.Bingo);

    private readonly Parameters        _parameters;
    private readonly IBingoSession _bingoSession;
    private readonly BingoEventAggregator _bingoEventAggregator;
    private readonly IBingoUserStateMachine _bingoUserStateMachine;
    private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
    private readonly IRoundResultDataProcessor _roundResultDataProcessor;
    private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IOverlayFactory          _overlayFactory;
    private readonly AmbientContext           _ambientContext;
    private readonly IBingoRoomSoundsPlayer    _bingoRoomSoundsPlayer;
    private readonly IShowAnnouncerCommand _showAnnouncerCommand;
    private readonly IErrorHandler _errorHandler;
    private readonly IDynamicConfig _dynamicConfig;

    public RoundCompletionController(
      Parameters parameters,
      IBingoSession bingoSession,
      BingoEventAggregator bingoEventAggregator,
      IBingoUserStateMachine bingoUserStateMachine,
      IBingoDataObservableRepository bingoDataObservableRepository,
      IRoundResultDataProcessor roundResultDataProcessor,
      IBingoRoomFlowBuilder bingoRoomFlowBuilder,
      ICreateControllerCommand createControllerCommand,
      IOverlayFactory overlayFactory,
      AmbientContext ambientContext,
      IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
      IShowAnnouncerCommand showAnnouncerCommand,
      IErrorHandler errorHandler,
      IDynamicConfig dynamicConfig)
    {
      _parameters = parameters;
      _bingoSession = bingoSession;
      _bingoEventAggregator = bingoEventAggregator;
      _bingoUserStateMachine = bingoUserStateMachine;
      _bingoDataObservableRepository = bingoDataObservableRepository;
      _roundResultDataProcessor = roundResultDataProcessor;
      _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
      _createControllerCommand = createControllerCommand;
      _overlayFactory = overlayFactory;
      _ambientContext = ambientContext;
      _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
      _showAnnouncerCommand = showAnnouncerCommand;
      _errorHandler = errorHandler;
      _dynamicConfig = dynamicConfig;
    }

    public override bool HasFastInitialization => true;
    
    protected override void OnInitialize()
    {
    }

    /// <summary>
    /// As an async void override, it gives callers no task to await; the outcome is reported only
    /// through the Complete calls on each exit path.
    /// </summary>
    protected override async void OnStart()
    {
      var tokenForRewardsRequest = GetTokenWithTimeout();
      // The request starts before the animations and is awaited only later, so its network time
      // overlaps with the completion flow and the announcer.
      var processingOperationTask = _roundResultDataProcessor.ProcessAsync(_parameters.RewardsData, tokenForRewardsRequest);
      
      await RunRoundCompletionFlowAsync();

      // If the controller is no longer alive after the flow, it completes with the default result
      // and skips everything else.
      if (IsControllerDead)
      {
        Complete(RoundCompletionResult.Default);
        return;
      }

      await ShowRoundOverAnimationAsync();

      if (IsControllerDead)
      {
        Complete(RoundCompletionResult.Default);
        return;
      }

      // By now the request may have finished, failed or been cancelled. Its token is linked to
      // StopToken, so either the timeout or the controller stopping can cancel it.
      var processingOperation = await processingOperationTask;

      if (processingOperation.IsCompleted)
      {
        Log.Info($"OnRewardReceived. RoundId: {_bingoSession.Round.Id}.");
        
        var roundResult = processingOperation.Result;
        
        // Waits for whoever handles RoomModulesUpdatedEvent to report a result, with a spinner
        // shown meanwhile, before the reward is raised to the room.
        await DispatchModulesUpdateEventAsync(roundResult.CityModules);

        if (IsControllerDead)
        {
          Complete(RoundCompletionResult.Default);
          return;
        }

        // Listeners receive the rewards first. Then the purchase id and round id are cleared and
        // the user state goes to None, and each of these two steps bubbles its own
        // BingoGameStateChanged.
        _bingoEventAggregator.Room.RewardReceived.Raise(processingOperation.Result);
        ResetRoundData();
        TrySetUserState(BingoUserState.None);

        // The child view context is disposed once the awaited end-round flow controller call
        // returns.
        using (var childViewContext = ViewContext.CreateChild())
        {
          var roundOverFlowParameters = new EndRoundFlowController.Parameters(_parameters.UserRoundModel, roundResult);
          await _createControllerCommand.CreateAndAddControllerAsync<EndRoundFlowController, EndRoundFlowController.Parameters, Unit>(
            this,
            roundOverFlowParameters,
            null,
            null,
            childViewContext,
            null,
            null,
            StopToken);
        }
      }
      else
      {
        // On failure, an incomplete request is reported as a timeout only when its token was
        // cancelled while this controller is still alive. The room then closes with a disconnect
        // reason taken from the user's round state.
        CheckIfRequestCanceledByTimeout(tokenForRewardsRequest);
        
        var bingoGameDisconnectedResult = new BingoGameDisconnectedResult(
          NetCommunicationUtils.GetPossibleDisconnectReasonByUserState(_bingoSession.Round.UserState), null);
        
        DispatchBubblingEvent(new BingoRoomCompletedEvent(bingoGameDisconnectedResult));
      }
      
      Complete(RoundCompletionResult.Default);
    }

    protected override void OnStop()
    {
    }

    protected override void OnDispose()
    {
    }

    private Task RunRoundCompletionFlowAsync()
    {
      var context = new BingoRoomFlowContext(this);
      var flow = _bingoRoomFlowBuilder
        .RoundCompletionFlowBuilder
        .Build("RoundCompletionFlow", context, StopToken);
      
      return flow.RunAsync();
    }

    private async Task DispatchModulesUpdateEventAsync(CityModuleDto data)
    {
      using (var childContext = ViewContext.CreateChild())
      {
        // The spinner overlay stays up only while waiting for the modules update result.
        using (_overlayFactory.Show(childContext, OverlaySettings.SimpleSpinnerOverlay))
        {
          var modulesUpdatedEvent = new RoomModulesUpdatedEvent(data);
          DispatchBubblingEvent(modulesUpdatedEvent);
          await modulesUpdatedEvent.WaitForResultAsync();
        }
      }
    }

    private void TrySetUserState(BingoUserState state)
    {
      // The previous state is captured only for the log line.
      var roundUserState = _bingoUserStateMachine.State;

      // If the state machine rejects the transition, the BingoGameException is raised as a room
      // error and the session's user state is left as it was. A round update is sent in both
      // cases.
      try
      {
        _bingoUserStateMachine.ToState(state);
        Log.Info($"User state has been updated. From: {roundUserState}, To: {state}.");
        _bingoSession.Round.UserState = state;
        _bingoEventAggregator.Room.UserStateChanged.Raise(state);
      }
      catch (BingoGameException e)
      {
        _bingoEventAggregator.Room.RoomError.Raise(e);
      }
      
      SendRoundUpdate();
    }

    private void ResetRoundData()
    {
      _bingoSession.Round.PurchaseId = null;
      _ambientContext.ClearRoundId();
      SendRoundUpdate();
    }

    private async Task ShowRoundOverAnimationAsync()
    {
      // An invisible overlay is shown while the round-over sound and announcer play, and it is
      // removed when the announcer command finishes.
      using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
      {
        _bingoRoomSoundsPlayer.PlaySound("mc_roundover");
        await _showAnnouncerCommand.ExecuteAsync<IRoundOverView>(this);
      }
    }
    
    private CancellationToken GetTokenWithTimeout()
    {
      // Linking to StopToken cancels the request when the controller stops, not only when the
      // timeout passes. For example, with no config override the token cancels 15000 ms after
      // start unless the controller stops first.
      var cts = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
      var timeout = _dynamicConfig.GetOrDefault("bingo_game:receive_rewards_timeout_ms", ReceiveRewardsTimeoutMs);

      cts.CancelAfter(timeout);
      return cts.Token;
    }

    private void CheckIfRequestCanceledByTimeout(CancellationToken tokenWithTimeout)
    {
      // Checking IsControllerAlive stops a cancellation caused by the controller stopping from
      // being reported as a timeout, since both cancel the same linked token.
      if (tokenWithTimeout.IsCancellationRequested && IsControllerAlive)
      {
        var developerMessage =
          $"Request for getting round results was canceled by timeout. RoundId: {_bingoSession.Round.Id}";
        
        _errorHandler.Handle(new ReportableError(
          1058,
          developerMessage));
      }
    }
    
    private void SendRoundUpdate()
    {
      var round = _bingoSession.Round;
      var room = _bingoSession.Room;
      
      // The round counts as in process only in rooms with extended processing, and then only while
      // the user waits for the round to start or is in RoundCompletion.
      var isRoundCompleted = round.UserState == BingoUserState.RoundCompletion;
      var isUserWaitStartRound = round.IsUserWaitStartRound;
      var isRoundInProcess = room.IsExtendedRoundProcessingActive && (isUserWaitStartRound || isRoundCompleted);
      
      // A missing wait_confirm_round_result entry is treated as false.
      var isWaitConfirmRoundResult = _bingoDataObservableRepository.TryGetValue(
                                       "wait_confirm_round_result",
                                       out ObservableItem<bool> waitConfirmRoundResult) &&
                                     waitConfirmRoundResult.Value;
      
      var roundInfo = new RoundInfo(
        isRoundCompleted,
        isUserWaitStartRound,
        isWaitConfirmRoundResult,
        round.InventoryId,
        round.PurchaseId,
        isRoundInProcess);
      
      DispatchBubblingEvent(new BingoGameStateChanged(roundInfo));
    }
    
    /// <summary>
    /// Inputs given by whoever creates the controller: the raw rewards data for the request and the
    /// user's round model, which is passed on to the end-round flow.
    /// </summary>
    public class Parameters
    {
      public readonly BingoRewardsDataModel RewardsData;
      public readonly UserRoundModel UserRoundModel;

      public Parameters(BingoRewardsDataModel rewardsData, UserRoundModel userRoundModel)
      {
        RewardsData = rewardsData;
        UserRoundModel = userRoundModel;
      }
    }
  }
  
  internal class RoundCompletionResult: BingoGameResultBase
  {
    public RoundCompletionResult()
    { 
    }

    /// <summary>
    /// Shared instance returned on every exit path of OnStart; it carries no data of its own.
    /// </summary>
    public static readonly RoundCompletionResult Default = new RoundCompletionResult();
  }
}
