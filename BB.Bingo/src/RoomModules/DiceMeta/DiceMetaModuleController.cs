/*
 * Shows and removes the dice meta badges in the pre-game rack as the room moves between rounds. On
 * start it subscribes to room events. A user round starting removes the buy-card indicator and the
 * BFF widget, and the round summary starting or the room basis being activated creates them again.
 * When the end-of-round flow completes it raises a room error if the meta challenge and dice meta
 * modules are both active. The child controllers it creates are kept in fields so the deactivate
 * methods can remove them, and stopping unsubscribes and removes both.
 */
using System;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.DiceMeta.BffWidget;
using BB.Bingo.RoomModules.DiceMeta.Common;
using BB.Bingo.RoomModules.DiceMeta.TicketsIndicatorBadge;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DiceMeta
{
    internal class DiceMetaModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDiceMetaModuleInfoProvider _diceMetaModuleInfoProvider;
        private readonly IMetaChallengeModuleInfoProvider _metaChallengeModuleInfoProvider;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

        private DiceMetaTicketsBuyCardIndicatorController _indicatorController;
        private DiceMetaChallengePreRoundBffWidgetController _widgetController;

        public DiceMetaModuleController(
            BingoEventAggregator eventAggregator,
            IBingoRoomLayoutView roomLayoutView,
            ICreateControllerCommand createControllerCommand,
            IDiceMetaModuleInfoProvider diceMetaModuleInfoProvider,
            IMetaChallengeModuleInfoProvider metaChallengeModuleInfoProvider,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _eventAggregator = eventAggregator;
            _roomLayoutView = roomLayoutView;
            _createControllerCommand = createControllerCommand;
            _diceMetaModuleInfoProvider = diceMetaModuleInfoProvider;
            _metaChallengeModuleInfoProvider = metaChallengeModuleInfoProvider;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;
        }


        public override bool HasFastInitialization => true;

        protected override void OnStart()
        {
            // Each subscription here has a matching Unsubscribe in OnStop; adding one without the
            // other leaves a handler alive after the controller stops.
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);
            // Removes any badges still shown, because no round-start event reaches this controller
            // once the subscriptions end.
            DeactivateBuyCardIndicatorBadge();
            DeactivateBffBadge();
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Handled here without passing the event to the base handler; every other event
                // goes to the base.
                case RoomBasisWasActivated _:
                    ActivateBuyCardIndicatorBadge();
                    ActivateBffBadge();
                    return true;

                default:
                    return base.HandleEvent(e);
            }
        }

        private void OnEndRoundSummaryFlowCompleted()
        {
            // Both modules active at once is reported through the room error event with code 35017
            // rather than thrown.
            if (_metaChallengeModuleInfoProvider.IsActive && _diceMetaModuleInfoProvider.IsActive)
            {
                _eventAggregator
                    .Room.RoomError.Raise(new BingoGameException(35017,
                        "Meta challenge is became available, but Dice meta event is still active"));
            }
        }

        /// <summary>
        /// Both deactivate methods cope with badges that were never created, so a round can start
        /// with nothing shown.
        /// </summary>
        private void OnUserRoundStarting()
        {
            DeactivateBuyCardIndicatorBadge();
            DeactivateBffBadge();
        }

        private void OnRoundSummaryStarted()
        {
            ActivateBuyCardIndicatorBadge();
            ActivateBffBadge();
        }

        private void ActivateBuyCardIndicatorBadge()
        {
            // Places the indicator in the first over-card-selection placeholder of the purchase
            // bundles view, with this controller as its parent.
            _indicatorController =
                _createControllerCommand.CreateAndAddController<DiceMetaTicketsBuyCardIndicatorController>(
                    this,
                    null,
                    ViewContext,
                    _roomLayoutView.GetPurchaseBundlesView()
                        .GetOverCardSelectionRackPlaceholder(0));
        }

        /// <summary>
        /// Async void, so callers do not wait for it and the widget can appear after the method
        /// returns. It reads InfoModel directly, so the provider must already have collected dice
        /// meta data. Nothing is created when AddBffBadge is false.
        /// </summary>
        private async void ActivateBffBadge()
        {
            if (_diceMetaModuleInfoProvider.InfoModel.AddBffBadge)
            {
                await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
                // The await can outlast the controller; if the presenter did not initialize or the
                // controller died meanwhile, no widget is created.
                if (_preGameRackEventWidgetWrapPresenter.IsInitialized == false || IsControllerDead)
                {
                    return;
                }

                _widgetController =
                    _createControllerCommand.CreateAndAddController<DiceMetaChallengePreRoundBffWidgetController>(
                        this,
                        null,
                        ViewContext,
                        _preGameRackEventWidgetWrapPresenter.Placeholder);
            }
        }

        private void DeactivateBuyCardIndicatorBadge()
        {
            // Makes the method repeatable: once the controller is removed the field is null and
            // later calls do nothing.
            if (_indicatorController == null)
            {
                return;
            }

            RemoveController(_indicatorController);
            _indicatorController = null;
        }

        private void DeactivateBffBadge()
        {
            // The presenter is disposed on every call, even when no widget was created;
            // ActivateBffBadge initializes it again before the next widget is created.
            _preGameRackEventWidgetWrapPresenter.Dispose();

            if (_widgetController == null)
            {
                return;
            }

            RemoveController(_widgetController);
            _widgetController = null;
        }
    }
}
