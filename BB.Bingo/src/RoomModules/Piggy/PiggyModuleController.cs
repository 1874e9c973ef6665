/*
 * Runs the piggy module inside a bingo room. It opens the piggy on OpenPiggyEvent, and when the
 * room basis activates with bff active it adds the pre-game bff badge controller. After each
 * end-of-round flow it copies the collected showing source into the service, triggers the piggy,
 * and then requests a tooltip. The end-round subscription lasts from OnStart to OnStop.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Piggy.Common;
using BB.Bingo.RoomModules.Piggy.BffBadge;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Events;
using BB.Features.Piggy.Common.Views;
using BB.Logging;
using Ioc;

namespace BB.Bingo.RoomModules.Piggy
{
    internal class PiggyModuleController : ModuleControllerBase
    {
        private readonly IPiggyService _piggyService;
        private readonly IOpenPiggyCommand _openPiggyCommand;
        private readonly PiggyEventsAggregator _piggyEventsAggregator;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPiggyModuleInfoProvider _piggyModuleInfoProvider;
        private readonly ITriggerPiggyCommand _triggerPiggyCommand;


        public PiggyModuleController(
            IPiggyService piggyService,
            IOpenPiggyCommand openPiggyCommand,
            PiggyEventsAggregator piggyEventsAggregator,
            BingoEventAggregator bingoEventAggregator,
            Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider bffModuleInfoProvider,
            ICreateControllerCommand createControllerCommand,
            IPiggyModuleInfoProvider piggyModuleInfoProvider,
            ITriggerPiggyCommand triggerPiggyCommand)
        {
            _piggyService = piggyService;
            _openPiggyCommand = openPiggyCommand;
            _piggyEventsAggregator = piggyEventsAggregator;
            _bingoEventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _createControllerCommand = createControllerCommand;
            _piggyModuleInfoProvider = piggyModuleInfoProvider;
            _triggerPiggyCommand = triggerPiggyCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Paired with the Unsubscribe in OnStop using the same method group, so that removal
            // matches this handler.
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is OpenPiggyEvent)
            {
                // The open command's task is not awaited, so the event is reported as handled
                // immediately.
                _openPiggyCommand.ExecuteAsync(this, PiggySource.Game, ViewContext);
                return true;
            }

            if (e is RoomBasisWasActivated)
            {
                if (_bffModuleInfoProvider.IsActive)
                {
                    // The badge is added only when the bff module is active.
                    _createControllerCommand.CreateAndAddController<PiggyPreGameBffBadgeController>(this, null, ViewContext, Canvas);
                }

                // Returns true even when no badge was created, so the base never receives
                // RoomBasisWasActivated.
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// This is an async void event callback, so the event source gets no task to await.
        /// </summary>
        private async void OnEndRoundSummaryFlowCompleted()
        {
            // The showing source from the last collected update is stored on the service before
            // the trigger command runs.
            _piggyService.Info.ShowingSource = _piggyModuleInfoProvider.BingoInfo.ShowingSource;
            await _triggerPiggyCommand.ExecuteAsync(this, PiggySource.Game, ViewContext);

            // The trigger is awaited, so the controller may have stopped or been disposed in the
            // meantime. In that case no tooltip is requested.
            if (IsControllerAlive)
            {
                _piggyEventsAggregator.ShowTooltipRequested.Raise(new PiggyShowTooltipArgs
                {
                    IsPiggyUpdated = _piggyModuleInfoProvider.BingoInfo.CreditsAdded > .00001F
                });
            }
        }
    }
}
