/*
 * Triggers featured-system features at set points of the bingo room flow. On initialization it
 * adds join-bingo and buy-card-screen tasks to the room start flow. Each time a user round starts,
 * it adds end-round and buy-card-screen tasks to the end-round flow. Every trigger runs inside a
 * social-login scope from the handler and passes the controller that owns the result. The
 * buy-card-screen task also subscribes to FeaturesCollected, so features collected later
 * re-trigger the buy-card screen. That subscription is dropped once cards are bought or the module
 * stops.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Bingo.RoomModules.FeaturedSystem
{
  internal class FeaturedSystemModuleController : ModuleControllerBase
  {
    private readonly IFeaturedSystemCollector _featuredSystemCollector;
    private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
    private readonly BingoEventAggregator _eventAggregator;
    private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
    private readonly IFeaturedSystemSocialLoginHandler _socialLoginHandler;

    public FeaturedSystemModuleController(
      IFeaturedSystemCollector featuredSystemCollector,
      IFeaturedTriggeringSystem featuredTriggeringSystem,
      BingoEventAggregator eventAggregator,
      IBingoRoomFlowBuilder bingoRoomFlowBuilder,
      IFeaturedSystemSocialLoginHandler socialLoginHandler)
    {
      _featuredSystemCollector = featuredSystemCollector;
      _featuredTriggeringSystem = featuredTriggeringSystem;
      _eventAggregator = eventAggregator;
      _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
      _socialLoginHandler = socialLoginHandler;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
      // Both tasks receive the flow context, and its ResponsibleController is passed to the
      // triggering system.
      _bingoRoomFlowBuilder
          .RoomStartFlowBuilder
          .WithTask(TriggerJoinBingoFeaturesAsync,
              RoomShowFlowStepPriority.TriggerJoinRoomFeaturedSystem)
          .WithTask(TriggerAlreadyCollectedBuyCardScreenFeaturesAsync,
            RoomShowFlowStepPriority.BuyCardScreenFeatures);
    }

    protected override void OnStart()
    {
      _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
      _eventAggregator.Room.CardsBought.Subscribe(OnCardsBought);
    }

    protected override void OnStop()
    {
      _featuredSystemCollector.FeaturesCollected -= OnFeatureCollected;
      _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
      _eventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
    }

    protected override void OnDispose() { }

    private void OnUserRoundStarting()
    {
      // Runs on every user round start, so the end-round flow gets these tasks again for each
      // round the user plays.
      _bingoRoomFlowBuilder
        .EndRoundFlowBuilder
        .WithTask(TriggerEndRoundFeaturesAsync,
          EndRoundFlowStepPriority.EndRoundFeatures)
        .WithTask(TriggerAlreadyCollectedBuyCardScreenFeaturesAsync, EndRoundFlowStepPriority.BuyCardScreenFeatures);
    }

    private void OnCardsBought()
    {
      // After cards are bought, newly collected features stop re-triggering the buy-card screen
      // until a later buy-card-screen task subscribes again.
      _featuredSystemCollector.FeaturesCollected -= OnFeatureCollected;
    }

    private async Task TriggerEndRoundFeaturesAsync(BingoRoomFlowContext context, System.Threading.CancellationToken _)
    {
      // The login scope is disposed once the trigger completes or throws.
      using (_socialLoginHandler.Create(LoginSource.FeaturedRoomEndRound))
      {
        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.EndRound,
          context.ResponsibleController);
      }
    }

    private async Task TriggerJoinBingoFeaturesAsync(BingoRoomFlowContext context, System.Threading.CancellationToken _)
    {
      using (_socialLoginHandler.Create(LoginSource.FeaturedRoomEndRound))
      {
        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.JoinBingo,
          context.ResponsibleController);
      }
    }

    /// <summary>
    /// Both event arguments are ignored. With no flow context available here, this module
    /// controller is passed as the owner of the buy-card-screen features.
    /// </summary>
    private async void OnFeatureCollected(List<FeatureModel> _, string __)
    {
      await TriggerBuyCardScreenFeaturesAsync(this);
    }

    private Task TriggerAlreadyCollectedBuyCardScreenFeaturesAsync(BingoRoomFlowContext context,
      System.Threading.CancellationToken _)
    {
      // Subscribed before the trigger starts, so features collected while it runs also re-trigger
      // the screen.
      _featuredSystemCollector.FeaturesCollected += OnFeatureCollected;

      return TriggerBuyCardScreenFeaturesAsync(context.ResponsibleController);
    }

    private async Task TriggerBuyCardScreenFeaturesAsync(ControllerBase controller)
    {
      using (_socialLoginHandler.Create(LoginSource.FeaturedRoomEndRound))
      {
        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.BuyCardScreen, controller);
      }
    }
  }
}
