/*
 * Drives the round events module. It adds the promo badges controller once at initialization,
 * keeps a round events badge controller alive between rounds, and queues a quest completion check
 * into the room start and end round flows. The events badge controller is created when the room
 * basis activates and after a round summary completes. It is removed when a round summary starts
 * or the module is disposed. A non-null _modsBadgesController marks it as present, so every
 * removal also clears the field.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomModules.RoundEvents.EventsBadge;
using BB.Bingo.RoomModules.RoundEvents.Promo;
using BB.Bingo.RoomModules.RoundEvents.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using Monosyne.Scene.V3;
using BB.Bingo.Room.Common;
using Ioc;

namespace BB.Bingo.RoomModules.RoundEvents
{
    internal class RoundEventsModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IRoundEventsInfoProvider _roundEventsInfoProvider;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOverlayFactory _overlayFactory;

        private RoundEventsBadgeController _modsBadgesController;
        public override bool HasFastInitialization => true;
        private bool IsModsBadgesActive => _modsBadgesController != null;

        public RoundEventsModuleController(IBingoRoomLayoutView bingoRoomLayoutView,
                                           ICreateControllerCommand createControllerCommand,
                                           BingoEventAggregator bingoEventAggregator,
                                           IRoundEventsInfoProvider roundEventsInfoProvider,
                                           IBingoRoomFlowBuilder bingoRoomFlowBuilder,
                                           IFeaturedTriggeringSystem featuredTriggeringSystem,
                                           IOverlayFactory overlayFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _roundEventsInfoProvider = roundEventsInfoProvider;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _overlayFactory = overlayFactory;
        }

        protected override void OnInitialize()
        {
            // The BFF mode flag becomes ShowPreRoundBadge, so pre-round promo badges appear only
            // in BFF mode.
            var parameters = new PromoBadgesController.Parameters(_roundEventsInfoProvider.IsBffModeActive);
            _createControllerCommand.CreateAndAddController<PromoBadgesController, PromoBadgesController.Parameters>(this, parameters, null, ViewContext, Canvas);
            // The quest check is queued once into the room start flow at the priority set aside
            // for it.
            _bingoRoomFlowBuilder.RoomStartFlowBuilder.WithTask(CheckQuestsCompleteAsync, RoomShowFlowStepPriority.CheckQuestsComplete);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundCompleted);
            _bingoEventAggregator.Room.RewardReceived.Subscribe(OnRewardsReceived);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundCompleted);
            _bingoEventAggregator.Room.RewardReceived.Unsubscribe(OnRewardsReceived);
        }

        protected override void OnDispose()
        {
            if (IsModsBadgesActive)
            {
                DeactivateModsBadges();
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case RoomBasisWasActivated _:
                    // Room basis activation shows the events badge for the first time. It returns
                    // true, so the base handler is not called.
                    ActivateModsBadges();
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OnRoundCompleted()
        {
            // The presence check keeps a second controller from being added when one already
            // exists.
            if (!IsModsBadgesActive)
            {
                ActivateModsBadges();
            }
        }

        /// <summary>
        /// Subscribed to RoundSummary.Started, so the events badge is removed when the summary
        /// begins. This also works when no controller exists, since DeactivateModsBadges uses
        /// RemoveIfNotNull.
        /// </summary>
        private void OnRoundStarted()
        {
            DeactivateModsBadges();
        }

        private void OnRewardsReceived(BBRewardSummaryDataModel arg)
        {
            // Each reward received queues one more quest check into the end round flow.
            _bingoRoomFlowBuilder.EndRoundFlowBuilder.WithTask(CheckQuestsCompleteAsync, EndRoundFlowStepPriority.CheckQuestsComplete);
        }

        private void ActivateModsBadges()
        {
            var isBffModeActive = _roundEventsInfoProvider.IsBffModeActive;
            // BFF mode decides both where the badges go and in which order. In BFF mode they use
            // the purchase bundles view's placeholder with the bundles rack order, otherwise the
            // purchase cards view's placeholder with the cards rack order.
            var roundEventsViewPlaceholder = isBffModeActive ? _bingoRoomLayoutView.GetPurchaseBundlesView().BadgePlaceholder : _bingoRoomLayoutView.GetView<IPurchaseCardsView>().BadgePlaceholder;
            var parameters = new RoundEventsBadgeController.Parameters(isBffModeActive ? PreGameRackConstants.PurchaseBundlesRackModsOrder : PreGameRackConstants.PurchaseCardsRackModsOrder);
            _modsBadgesController = _createControllerCommand.CreateAndAddController<RoundEventsBadgeController, RoundEventsBadgeController.Parameters>(this, parameters, null, ViewContext, roundEventsViewPlaceholder);
        }

        private void DeactivateModsBadges()
        {
            this.RemoveIfNotNull(_modsBadgesController);
            _modsBadgesController = null;
        }

        private async Task CheckQuestsCompleteAsync(BingoRoomFlowContext flowContext, CancellationToken token)
        {
            // The spinner overlay stays up for the whole trigger call. The using block disposes it
            // whether the trigger finishes, throws or is cancelled.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.QuestCompletion, flowContext.ResponsibleController);
            }
        }
    }
}
