/*
 * Decides when the round and pre-round promo timer badges exist by mapping room events onto two
 * items in the room priority service. OnInitialize registers both items. The event handlers only
 * flip availability, while the priority change callbacks create or remove the badge child
 * controllers when an item is both top priority and available. OnStart and OnStop subscribe and
 * unsubscribe these handlers in pairs, and OnDispose unregisters the items. So the items live for
 * the controller's whole life, but the controller reacts to changes only between start and stop.
 */
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using System;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Controllers;
using BB.Commands;
using Monosyne.Scene.V3;
using BB.Bingo.Room.Common;
using Ioc;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;

namespace BB.Bingo.RoomModules.RoundEvents.Promo
{
    internal class PromoBadgesController : ControllerBase
    {
        /// <summary>
        /// Carries ShowPreRoundBadge, an extra gate that only the pre-round badge checks.
        /// </summary>
        private readonly Parameters _parameters;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;
        private ObservablePriorityItem<PreRoundPromoTimerBadgePriority> _preRoundPromoTimerBadgePriorityItem;
        /// <summary>
        /// A non-null controller field is what marks each badge as shown. The remove methods clear
        /// the field after removal so that the next add is not skipped.
        /// </summary>
        private RoundPromoTimerBadgeController _roundPromoTimerBadgeController;
        private PreRoundPromoTimerBadgeController _preRoundPromoTimerBadgeBadgeController;
        public override bool HasFastInitialization => true;
        
        private bool IsRoundPromoBadgeActive => _roundPromoTimerBadgeController != null;
        private bool IsPreRoundPromoBadgeActive => _preRoundPromoTimerBadgeBadgeController != null;
        
        public PromoBadgesController(
            Parameters parameters,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPriorityService bingoRoomPriorityService,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView bingoRoomLayoutView)
        {
            _parameters = parameters;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _createControllerCommand = createControllerCommand;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        protected override void OnInitialize()
        {
            // Both items are registered under string keys that must match the keys used in OnStart
            // and OnStop for the priority change subscriptions.
            _roundBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>
                (
                    "RoundBadge",
                    RoundBadgePriority.Default,
                    false
                );
            _preRoundPromoTimerBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<PreRoundPromoTimerBadgePriority>
                (
                    "PreRoundPromoTimerBadge",
                    PreRoundPromoTimerBadgePriority.Default,
                    false
                );
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoRoomPriorityService.SubscribeToPriorityChange("RoundBadge", OnRoundBadgePriorityChanged);
            _bingoRoomPriorityService.SubscribeToPriorityChange("PreRoundPromoTimerBadge", OnPreRoundPromoBadgePriorityChanged);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoRoomPriorityService.UnsubscribeFromPriorityChange("RoundBadge", OnRoundBadgePriorityChanged);
            _bingoRoomPriorityService.UnsubscribeFromPriorityChange("PreRoundPromoTimerBadge", OnPreRoundPromoBadgePriorityChanged);
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem<RoundBadgePriority>(_roundBadgePriorityItem);
            _bingoRoomPriorityService.UnregisterItem<PreRoundPromoTimerBadgePriority>(_preRoundPromoTimerBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case RoomBasisWasActivated _:
                    // Activation of the room basis makes the pre-round badge eligible before any
                    // round has run. It returns true, so the base handler is not called for this
                    // event.
                    _preRoundPromoTimerBadgePriorityItem.IsAvailable = true;
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OnCardsBuying(int cardsCount)
        {
            // Buying cards takes the pre-round badge out of contention; the card count is not
            // used.
            _preRoundPromoTimerBadgePriorityItem.IsAvailable = false;
        }

        private void OnUserRoundStarting()
        {
            _roundBadgePriorityItem.IsAvailable = true;
        }

        private void OnRoundSummaryStarted()
        {
            // When the round summary starts, the round badge is withdrawn and the pre-round badge
            // becomes eligible again for the next round.
            _roundBadgePriorityItem.IsAvailable = false;
            _preRoundPromoTimerBadgePriorityItem.IsAvailable = true;
        }

        private void OnRoundBadgePriorityChanged()
        {
            // Both top priority and availability are required. For example, during a round the
            // item may be available yet outranked, and in that case an existing round badge
            // controller is removed.
            if (_bingoRoomPriorityService.IsTopPriority<RoundBadgePriority>(_roundBadgePriorityItem) && _roundBadgePriorityItem.IsAvailable)
            {
                if (!IsRoundPromoBadgeActive)
                {
                    AddRoundPromoBadgeController();
                }
            }
            else
            {
                if (IsRoundPromoBadgeActive)
                {
                    RemoveRoundPromoBadgeController();
                }
            }
        }

        private void OnPreRoundPromoBadgePriorityChanged()
        {
            // Same rule as the round badge, with ShowPreRoundBadge checked first. While it is
            // false, the pre-round controller is never added, and any existing one is removed on
            // the next change.
            if (_parameters.ShowPreRoundBadge && _bingoRoomPriorityService.IsTopPriority<PreRoundPromoTimerBadgePriority>(_preRoundPromoTimerBadgePriorityItem) && _preRoundPromoTimerBadgePriorityItem.IsAvailable)
            {
                if (!IsPreRoundPromoBadgeActive)
                {
                    AddPreRoundPromoBadgeController();
                }
            }
            else
            {
                if (IsPreRoundPromoBadgeActive)
                {
                    RemovePreRoundPromoBadgeController();
                }
            }
        }
        private void AddPreRoundPromoBadgeController()
        {
            // The pre-round badge controller is given, as its holder, the over-card-selection rack
            // placeholder at index 0 of the purchase bundles view.
            var preGameRackView = _bingoRoomLayoutView.GetPurchaseBundlesView();
            var holderPlaceHolder = preGameRackView.GetOverCardSelectionRackPlaceholder(0);
            _preRoundPromoTimerBadgeBadgeController = _createControllerCommand
                .CreateAndAddController<PreRoundPromoTimerBadgeController>
                    (
                        this,
                        null,
                        null,
                        holderPlaceHolder
                    );
        }
        private void RemovePreRoundPromoBadgeController()
        {
            RemoveController(_preRoundPromoTimerBadgeBadgeController);
            _preRoundPromoTimerBadgeBadgeController = null;
        }

        private void AddRoundPromoBadgeController()
        {
            // Unlike the pre-round badge, this controller gets no holder; it places its badge in
            // the top rank panel itself.
            _roundPromoTimerBadgeController = _createControllerCommand.CreateAndAddController<RoundPromoTimerBadgeController>(this);
        }
        private void RemoveRoundPromoBadgeController()
        {
            RemoveController(_roundPromoTimerBadgeController);
            _roundPromoTimerBadgeController = null;
        }
        
        public class Parameters
        {
            /// <summary>
            /// Set by the round events module from its BFF mode flag.
            /// </summary>
            public readonly bool ShowPreRoundBadge;
            public Parameters(bool showPreRoundBadge)
            {
                ShowPreRoundBadge = showPreRoundBadge;
            }
        }
    }
}
