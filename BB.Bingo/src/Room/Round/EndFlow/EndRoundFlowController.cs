/*
 * Runs the end-of-round sequence for one user round and then the after-round sequence, completing
 * the controller with Unit.Nothing. OnStart builds a RoundSummaryContext from the constructor's
 * models and publishes it in the observable repository under "RoundSummaryContext". Most steps
 * read that context. A token source linked to the controller's stop token is cancelled when the
 * next user round starts. That cancellation ends the controller early, skipping the repository
 * cleanup, the completion event and the after-round flow. OnStop unsubscribes and disposes the
 * token source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.City.Common.Models;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.Room.Round.Common.Models;
using BB.Controllers;
using BB.Features.CityEvents;
using BB.Features.CollectionPass.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Sharing;
using BB.Flows.Units;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.Room.Round.EndFlow
{
    /// <summary>
    /// Only the constructor copies the round model and summary model out of Parameters; every step
    /// reads them, or the context built from them in OnStart, rather than taking arguments.
    /// </summary>
    internal class EndRoundFlowController : ControllerWithResultBase<Unit>
    {
        private readonly IRoundSummaryRewardsDispatcher _roundSummaryRewardsDispatcher;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly ICollectionSharingCommand _collectionSharingCommand;
        private readonly IRewardsManager _rewardsManager;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
        private readonly IRoundSummaryContextFactory _roundSummaryContextFactory;
        private readonly ICityEventsUpdateProcessor _cityEventsUpdateProcessor;
        private readonly IErrorHandler _errorHandler;
        private readonly Steps.IShowNextTierCommand _showNextTierCommand;
        private readonly Features.CollectionPass.Common.IHandleCollectionPassRewardsCommand _handleRewardsCommand;
        private readonly UserRoundModel _roundModel;
        private readonly BBRewardSummaryDataModel _roundSummaryModel;

        /// <summary>
        /// Built once per start in OnStart; every step that reads it runs after that point, so it
        /// is non-null while the flow runs.
        /// </summary>
        private RoundSummaryContext _roundSummaryContext;
        /// <summary>
        /// Linked to StopToken, so stopping the controller or a new user round starting
        /// (OnUserRoundStarting) cancels both flows. It is null before OnStart and after OnStop.
        /// </summary>
        private CancellationTokenSource _endFlowTokenSource;

        public EndRoundFlowController(
            Parameters parameters,
            IRoundSummaryRewardsDispatcher roundSummaryRewardsDispatcher,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            ICollectionSharingCommand collectionSharingCommand,
            IRewardsManager rewardsManager,
            IRewardsHandler rewardsHandler,
            BingoEventAggregator eventAggregator,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IBingoDataObservableRepository bingoDataObservableRepository,
            IRoundSummaryContextFactory roundSummaryContextFactory,
            ICityEventsUpdateProcessor cityEventsUpdateProcessor,
            IErrorHandler errorHandler,
            Steps.IShowNextTierCommand showNextTierCommand,
            Features.CollectionPass.Common.IHandleCollectionPassRewardsCommand handleRewardsCommand
        )
        {
            _roundSummaryRewardsDispatcher = roundSummaryRewardsDispatcher;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _collectionSharingCommand = collectionSharingCommand;
            _rewardsManager = rewardsManager;
            _rewardsHandler = rewardsHandler;
            _eventAggregator = eventAggregator;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _bingoDataObservableRepository = bingoDataObservableRepository;
            _roundSummaryContextFactory = roundSummaryContextFactory;
            _cityEventsUpdateProcessor = cityEventsUpdateProcessor;
            _errorHandler = errorHandler;
            _showNextTierCommand = showNextTierCommand;
            _handleRewardsCommand = handleRewardsCommand;
            _roundModel = parameters.RoundModel;
            _roundSummaryModel = parameters.RoundSummaryModel;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The method is async void, so the awaits below do not hold up the caller. The controller
        /// reports its end only through Complete.
        /// </summary>
        protected override async void OnStart()
        {
            _endFlowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            var endFlowToken = _endFlowTokenSource.Token;

            // Subscribed before the flow starts so that a round starting at any point during
            // either flow cancels it. The subscription is removed in OnStop.
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);

            // A context left under this key means an earlier run did not reach the cleanup below,
            // for example when it was cancelled before that cleanup. The stale entry is dropped
            // and reported with error 30024 before the new one is added.
            if (_bingoDataObservableRepository.TryGetValue<RoundSummaryContext>("RoundSummaryContext", out var existingSummaryContext))
            {
                _bingoDataObservableRepository.Remove("RoundSummaryContext");
                _errorHandler.Handle(new ReportableError(30024, string.Empty, null));
            }

            _roundSummaryContext = _roundSummaryContextFactory.Create(_roundSummaryModel, _roundModel);
            _bingoDataObservableRepository.Add("RoundSummaryContext", _roundSummaryContext);

            // Each step is registered with an EndRoundFlowStepPriority value. The step lambdas
            // ignore the flow context and token they are given and close over this controller's
            // fields instead.
            await _bingoRoomFlowBuilder.EndRoundFlowBuilder
                .WithVoid((c, t) => CollectRoomEvents(), EndRoundFlowStepPriority.CollectRoomEvents)
                .WithOverlapUnit((c, t) => GetStartOverlapsUnit(), EndRoundFlowStepPriority.StartOverlaps)
                .WithOverlapUnit((c, t) => GetCompleteOverlapsUnit(), EndRoundFlowStepPriority.CompleteOverlaps)
                .WithVoid((c, t) => SendRoundInstrumentation(), EndRoundFlowStepPriority.SendRoundInstrumentation)
                .WithVoid((c, t) => ClaimFreeRounds(), EndRoundFlowStepPriority.ClaimFreeRounds)
                .WithVoid((c, t) => DispatchRoundSummaryRewards(), EndRoundFlowStepPriority.DispatchRoundSummaryRewards)
                .WithTask((c, t) => CheckLevelUpAsync(), EndRoundFlowStepPriority.CheckLevelUp)
                .WithTask((c, t) => CheckCityTicketAsync(), EndRoundFlowStepPriority.CheckCityTicket)
                .WithTask((c, t) => TryShowCollectionItemSharingAsync(), EndRoundFlowStepPriority.ShowCollectionItemSharing)
                .WithTask((c, t) => TryShowNextTierAsync(), EndRoundFlowStepPriority.ShowNextTier)
                .WithVoid((c, t) => CheckStarsProgress(), EndRoundFlowStepPriority.CheckStarsProgress)
                .WithTask((c, t) => HandleCollectionPassRewardsAsync(), EndRoundFlowStepPriority.CheckCollectionPassRewards)
                .WithVoid((c, t) => ProcessErrors(), EndRoundFlowStepPriority.ProcessErrors)
                .Build("EndRoundFlow", new BingoRoomFlowContext(this), endFlowToken)
                .RunAsync();

            // If a new round started during the end flow, the context stays in the repository.
            // EndRoundFlowCompleted is not raised, the after-round flow is skipped, and the
            // controller still completes.
            if (endFlowToken.IsCancellationRequested)
            {
                Complete(Unit.Nothing);
                return;
            }

            // The context is removed before EndRoundFlowCompleted is raised, so listeners of that
            // event no longer find it in the repository.
            _bingoDataObservableRepository.Remove("RoundSummaryContext");
            _eventAggregator.Room.EndRoundFlowCompleted.Raise();

            await _bingoRoomFlowBuilder.AfterRoundFlowBuilder
                .Build("AfterRoundFlow", new BingoRoomFlowContext(this), endFlowToken)
                .RunAsync();

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);

            // After disposal the field is nulled, so a late UserRoundStarting event hits the
            // null-conditional in OnUserRoundStarting and does nothing.
            _endFlowTokenSource?.Dispose();
            _endFlowTokenSource = null;
        }

        protected override void OnDispose()
        {
        }

        private void OnUserRoundStarting()
        {
            _endFlowTokenSource?.Cancel();
        }

        /// <summary>
        /// Each error gathered in the context during the round summary becomes a BingoGameException
        /// with the same code and message. Each one is raised separately on RoomError, in the order
        /// the context holds them.
        /// </summary>
        private void ProcessErrors()
        {
            _roundSummaryContext.Errors
                .Select(e => new BingoGameException(e.ErrorCode, e.Message))
                .ForEach(e => _eventAggregator.Room.RoomError.Raise(e));
        }

        private void CollectRoomEvents()
        {
            _cityEventsUpdateProcessor.Collect(_roundSummaryModel.GetEventsGroup());
        }

        private void ClaimFreeRounds()
        {
            _rewardsManager.ClaimAll(RewardType.ClaimJokerRounds);
        }

        private void DispatchRoundSummaryRewards()
        {
            _roundSummaryRewardsDispatcher.Dispatch(_roundSummaryContext);
        }

        private void SendRoundInstrumentation()
        {
            // The request is sent only when the instrumentation config is available and its
            // enabled flag is set. Otherwise the step does nothing.
            if (_featuredSystemGameConfigs.SummaryEndInstrumentationConfig.IsAvailable
                && _featuredSystemGameConfigs.SummaryEndInstrumentationConfig.Config.enabled)
            {
                var request = new RoundInstrumentationServiceRequest { round_id = _roundModel.RoundConfig.round_id };

                _bingoRoomCommunicationService.Send<RoundInstrumentationServiceRequest>("ROOM_INSTRUMENTATION", request);
            }
        }

        private Task TryShowCollectionItemSharingAsync()
        {
            // This query is deferred, so the item list is enumerated again for each reward that
            // the filter below tests.
            var uncollectedItems = _roundSummaryContext.CityInfo.CollectionItems.GetAllItems().Where(i => !i.IsCollected);
            // Example: a Collection reward with ItemId 7 and non-null options whose
            // HideShareRewardPopup is false passes the filter if item 7 is still uncollected.
            // Sharing then runs only in a series city; otherwise an already completed task keeps
            // the flow moving.
            var rewards = _roundSummaryContext.GetUniqueRewards(RewardType.Collection,
                reward => CollectionItemSharingCanBePerformed(reward, uncollectedItems));

            if (_roundSummaryContext.CityInfo.IsSeries && rewards.Count > 0)
            {
                return _collectionSharingCommand.ExecuteAsync(this, _roundSummaryContext.CityInfo.Id,
                    rewards, _roundSummaryContext.CityInfo.CollectionItems);
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// A reward qualifies only when it has options, refers to an item that is not yet
        /// collected, and does not ask to hide the share popup. Null options fail at the first
        /// check, so HideShareRewardPopup is never read on null.
        /// </summary>
        private static bool CollectionItemSharingCanBePerformed(RewardModel rewardModel, IEnumerable<CollectionItem> uncollectedItems)
        {
            return rewardModel.Options != null
                   && uncollectedItems.Any(ci => rewardModel.ItemId == ci.Id)
                   && !rewardModel.Options.HideShareRewardPopup;
        }

        private Task CheckLevelUpAsync()
        {
            if (!_roundSummaryContext.RoundInfo.IsHasLevelUp)
            {
                return Task.CompletedTask;
            }

            // Room tickets are left out here because CheckCityTicketAsync hands all RoomTicket
            // rewards to the same handler, so a level-up ticket is not handled twice.
            var levelUpRewards = _rewardsManager
                .List(RewardEvent.LevelUp)
                .Where(r => r.Type != RewardType.RoomTicket)
                .ToArray();

            return _rewardsHandler.HandleAsync(this, levelUpRewards,
                RewardsHandlerSettings.EndRoundRewardsHandlerSettings);
        }

        /// <summary>
        /// This step runs whether or not the round had a level-up. Any pending RoomTicket reward
        /// from the rewards manager is passed on, even an empty array.
        /// </summary>
        private Task CheckCityTicketAsync()
        {
            var cityTicketRewards = _rewardsManager
                .List(RewardType.RoomTicket)
                .ToArray();

            return _rewardsHandler.HandleAsync(this, cityTicketRewards,
                RewardsHandlerSettings.EndRoundRewardsHandlerSettings);
        }

        private void CheckStarsProgress()
        {
            // Both star reward types are claimed in one ClaimAll call, with no popup or await
            // step.
            var starsProgressRewards = new[]
                {RewardType.StarsProgress, RewardType.Stars};

            _rewardsManager.ClaimAll(starsProgressRewards);
        }

        private Task TryShowNextTierAsync()
        {
            return _showNextTierCommand.ExecuteAsync(this, _roundSummaryContext);
        }

        /// <summary>
        /// The unit only raises EndRoundOverlapsStarted when it starts. GetCompleteOverlapsUnit
        /// does the same for EndRoundOverlapsCompleted, and the two events frame whatever steps are
        /// registered between them.
        /// </summary>
        private ILifecycleUnit GetStartOverlapsUnit()
        {
            return new LifecycleUnitSource(startAction: _eventAggregator.Room.EndRoundOverlapsStarted.Raise);
        }

        private ILifecycleUnit GetCompleteOverlapsUnit()
        {
            return new LifecycleUnitSource(startAction: _eventAggregator.Room.EndRoundOverlapsCompleted.Raise);
        }

        private Task HandleCollectionPassRewardsAsync()
        {
            var rewards = _roundSummaryContext.WonRewards
                .Where(x => x.Type == RewardType.CollectionPassPoints)
                .ToList();

            // This flag is computed from all won rewards, not only from the CollectionPassPoints
            // ones selected above. It is computed even when the method returns early below.
            var btsCollectionPassUsed = _roundSummaryContext.WonRewards.Any(r => r.IsPantryPass() || r.ContainsPantryPass());

            // With no CollectionPassPoints rewards the command is not run at all, even if the flag
            // above is set.
            if (!rewards.Any())
                return Task.CompletedTask;

            return _handleRewardsCommand.ExecuteAsync(this, rewards, btsCollectionPassUsed);
        }

        /// <summary>
        /// Holds the two per-round inputs that the constructor copies into fields.
        /// </summary>
        public class Parameters
        {
            public readonly UserRoundModel RoundModel;
            public readonly BBRewardSummaryDataModel RoundSummaryModel;

            public Parameters(UserRoundModel roundModel, BBRewardSummaryDataModel roundSummaryModel)
            {
                RoundModel = roundModel;
                RoundSummaryModel = roundSummaryModel;
            }
        }
    }
}
