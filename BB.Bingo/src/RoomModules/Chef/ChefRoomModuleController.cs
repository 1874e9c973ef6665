/*
 * Drives the Chef module inside a bingo room. Between OnStart and OnStop it listens for three room
 * events. When a user round starts, it queues reward, announcement and PantryPass checks into the
 * end-round flow and a tip check into the after-round flow. When the round summary starts or the
 * room basis is activated, it shows a pre-game BFF badge, and it removes that badge when cards are
 * being bought. The badge controller is its only mutable state. The end-round checks read a
 * "RoundSummaryContext" entry that must already be in the bingo data repository.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.Chef.BffBadge;
using BB.Bingo.RoomModules.Chef.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.Announcements.StartCooking;
using BB.Features.Chef.External.PantryPass;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Events;
using Monosyne;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Chef
{
    internal class ChefRoomModuleController : ModuleControllerBase
    {
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IChefTipHolder _chefTipHolder;
        private readonly IRewardsManager _rewardsManager;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IShowChefStartCookingPopupCommand _showChefStartCookingPopupCommand;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
        private readonly IHandlePantryPassRewardsCommand _pantryPassRewardsCommand;

        /// <summary>
        /// Holds the pre-game badge controller currently shown, or null when none is shown.
        /// ActivatePreRoundBadge and DeactivatePreRoundWidget are the only writers.
        /// </summary>
        private ChefPreGameBffBadgeController _preRoundBadgeController;

        public ChefRoomModuleController(
            IBingoSession bingoSession,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IChefTipHolder chefTipHolder,
            IRewardsManager rewardsManager,
            IRewardsHandler rewardsHandler,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            ICreateControllerCommand createControllerCommand,
            IShowChefStartCookingPopupCommand showChefStartCookingPopupCommand,
            IBingoDataObservableRepository bingoDataObservableRepository,
            IHandlePantryPassRewardsCommand pantryPassRewardsCommand)
        {
            _bingoSession = bingoSession;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _chefTipHolder = chefTipHolder;
            _rewardsManager = rewardsManager;
            _rewardsHandler = rewardsHandler;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _createControllerCommand = createControllerCommand;
            _showChefStartCookingPopupCommand = showChefStartCookingPopupCommand;
            _bingoDataObservableRepository = bingoDataObservableRepository;
            _pantryPassRewardsCommand = pantryPassRewardsCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Keep these in step with the Unsubscribe calls in OnStop, which use the same handler
            // methods.
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
        }

        protected override void OnDispose()
        {
            // Removes any badge controller still shown so that it is not left behind when the
            // module is disposed.
            DeactivatePreRoundWidget();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // On activation the badge is shown and the tip check is started without awaiting
                // its task, using the module's StopToken. Returning true skips base.HandleEvent
                // for this event.
                case RoomBasisWasActivated _:
                    ActivatePreRoundBadge();
                    CheckChefTipsAsync(StopToken);
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OnUserRoundStarting()
        {
            // This runs on every user round start. Each step is added with its own priority value,
            // which places it within the end-round or after-round flow. The first three lambdas
            // ignore the flow's token, while the tip check passes it through.
            _bingoRoomFlowBuilder.EndRoundFlowBuilder.WithTask((c, t) => CheckChefRewardsAsync(), EndRoundFlowStepPriority.CheckChefRewards);
            _bingoRoomFlowBuilder.EndRoundFlowBuilder.WithTask((c, t) => CheckChefAnnouncementsAsync(), EndRoundFlowStepPriority.CheckChefAnnouncements);
            _bingoRoomFlowBuilder.EndRoundFlowBuilder.WithTask((c, t) => CheckChefPantryPassRewardsAsync(), EndRoundFlowStepPriority.CheckChefPantryPassRewards);
            _bingoRoomFlowBuilder.AfterRoundFlowBuilder.WithTask((c, t) => CheckChefTipsAsync(t), AfterRoundFlowStepPriority.CheckChefTips);
        }

        private void OnRoundSummaryStarted()
        {
            ActivatePreRoundBadge();
        }

        private void OnCardsBuying(int obj)
        {
            DeactivatePreRoundWidget();
        }

        private void ActivatePreRoundBadge()
        {
            // The badge is shown only when the BFF module is active and its badge type is
            // PreGameChef. Otherwise any existing badge is left as it is.
            if (_bffModuleInfoProvider.IsActive && _bffModuleInfoProvider.Model.Badge.Type == BffBadgeType.PreGameChef)
            {
                // Removing the previous badge first means a second activation replaces the badge
                // instead of adding another. For example, the round summary may start after the
                // room basis was activated.
                DeactivatePreRoundWidget();
                _preRoundBadgeController = _createControllerCommand.CreateAndAddController<ChefPreGameBffBadgeController>(
                    this,
                    viewContext: ViewContext,
                    container: _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder());
            }
        }

        private Task CheckChefTipsAsync(CancellationToken token)
        {
            // With no tip models the method returns a completed task, so the flow step finishes at
            // once without creating ChefTipsController.
            if (_chefTipHolder.TipModels.Any())
            {
                // The tips controller is placed on the module's Canvas with no overlay and the
                // caller's token, and its task is returned to the caller.
                return _createControllerCommand.CreateAndAddControllerAsync<ChefTipsController, Unit>(
                    this,
                    viewContext: ViewContext,
                    container: Canvas,
                    token: token,
                    overlaySettings: OverlaySettings.NoOverlay);
            }

            return Task.CompletedTask;
        }

        private Task CheckChefRewardsAsync()
        {
            // Only rewards listed under RewardEvent.Round are handled here. They are copied to an
            // array before being passed on with the end-round handler settings.
            var rewards = _rewardsManager.List(RewardEvent.Round).ToArray();
            return _rewardsHandler.HandleAsync(this, rewards, RewardsHandlerSettings.EndRoundRewardsHandlerSettings);
        }

        private void DeactivatePreRoundWidget()
        {
            RemoveIfNotNull(_preRoundBadgeController);
            // Clearing the field makes later calls no-ops until ActivatePreRoundBadge creates a
            // new badge.
            _preRoundBadgeController = null;
        }

        private async Task CheckChefAnnouncementsAsync()
        {
            // The end-round checks need the round summary context under the "RoundSummaryContext"
            // key. Without it the step throws InvalidOperationException naming the current round
            // id.
            if (!_bingoDataObservableRepository.TryGetValue<RoundSummaryContext>("RoundSummaryContext", out var roundSummaryContext))
            {
                throw new System.InvalidOperationException($"Can't check chef announcements without active context. Round Id: {_bingoSession.Round.Id}");
            }

            // Only chef ingredient rewards are passed to the start-cooking popup. The array may be
            // empty, and the popup command is still called with it.
            var chefRewards = roundSummaryContext.WonRewards.Where(r => r.IsChefIngredientReward()).ToArray();
            OperationResult<ChefStartCookingCommandResult> showChefAnnouncementResult =
                await _showChefStartCookingPopupCommand.ExecuteAsync(chefRewards, ChefStartCookingPopupMode.AfterRoundIngredients, ViewContext, StopToken);

            // Only a completed command whose result is Next sends ReturnToMapEvent as a bubbling
            // event. Any other outcome ends the step with no further action.
            if (showChefAnnouncementResult.IsCompleted
                && showChefAnnouncementResult.Result == ChefStartCookingCommandResult.Next)
            {
                DispatchBubblingEvent(BB.Features.Events.SidePanelEvents.ReturnToMapEvent.Default);
            }
        }

        private Task CheckChefPantryPassRewardsAsync()
        {
            if (!_bingoDataObservableRepository.TryGetValue<RoundSummaryContext>("RoundSummaryContext", out var roundSummaryContext))
            {
                throw new System.InvalidOperationException($"Can't check chef PantryPass rewards without active context. Round Id: {_bingoSession.Round.Id}");
            }

            // The won rewards are copied into an array sized to the collection's count before they
            // are searched.
            var wonRewards = roundSummaryContext.WonRewards.ToArray(roundSummaryContext.WonRewards.Count);
            // A reward counts if it is a PantryPass itself or contains one, and the first match
            // stops the search.
            var isPantryPassPrize = wonRewards.Any(r => r.IsPantryPass() || r.ContainsPantryPass());
            if (!isPantryPassPrize)
            {
                return Task.CompletedTask;
            }

            // When one qualifies, the command receives every won reward, not only the PantryPass
            // ones.
            return _pantryPassRewardsCommand.ExecuteAsync(this, ViewContext, wonRewards);
        }

        private void RemoveIfNotNull(ControllerBase controller)
        {
            // This lets callers pass the field even when no badge is shown.
            if (controller == null) return;
            RemoveController(controller);
        }
    }
}
