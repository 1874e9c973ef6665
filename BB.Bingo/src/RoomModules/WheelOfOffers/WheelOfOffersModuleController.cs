/*
 * Wires the Wheel of Offers module into the bingo room flows. On initialize it registers a
 * room-start task that shows the wheel for the session's city. Between start and stop it listens
 * for the user's round starting. Each time that fires, it creates a fresh lifecycle unit and adds
 * it as an overlap unit to the end-of-round flow. Stop unsubscribes, so no further units are added
 * after that.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Controllers;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary;
using BB.Features.WheelOfOffers.Infra;
using BB.Flows;
using BB.Flows.Units;
using JetBrains.Annotations;
using XLog;

namespace BB.Bingo.RoomModules.WheelOfOffers
{
    internal class WheelOfOffersModuleController : ModuleControllerBase
    {
        [NotNull] private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        [NotNull] private readonly IBingoSession _bingoSession;
        [NotNull] private readonly IWheelOfOffersShowCommand _wheelOfOffersShowCommand;
        [NotNull] private readonly BingoEventAggregator _eventAggregator;
        [NotNull] private readonly Func<ControllerBase, IViewContext, IWheelOfOffersLifecycleUnit> _wheelOfOffersUnitFactory;

        public WheelOfOffersModuleController(
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IBingoSession bingoSession,
            IWheelOfOffersShowCommand wheelOfOffersShowCommand,
            BingoEventAggregator eventAggregator,
            Func<ControllerBase, IViewContext, IWheelOfOffersLifecycleUnit> wheelOfOffersUnitFactory)
        {
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _bingoSession = bingoSession;
            _wheelOfOffersShowCommand = wheelOfOffersShowCommand;
            _eventAggregator = eventAggregator;
            _wheelOfOffersUnitFactory = wheelOfOffersUnitFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _bingoRoomFlowBuilder.RoomStartFlowBuilder
                .WithTask(
                    task: ShowWheelOfOffersAsync,
                    priority: RoomShowFlowStepPriority.ShowWheelOfOffers);
        }

        protected override void OnStart()
        {
            // Subscribe and Unsubscribe receive the same method group, which is what lets OnStop
            // remove this handler.
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
        }

        protected override void OnDispose()
        {
        }

        private Task ShowWheelOfOffersAsync(BingoRoomFlowContext context, CancellationToken token)
        {
            // The wheel is shown through the flow's responsible controller, for the current
            // session city.
            return _wheelOfOffersShowCommand.ExecuteAsync(context.ResponsibleController, _bingoSession.City.Id, ViewContext);
        }

        private void OnUserRoundStarting()
        {
            // A new unit is created for every round, so per-round state such as the wheel result
            // is not carried into the next round.
            IWheelOfOffersLifecycleUnit unit = _wheelOfOffersUnitFactory.Invoke(this, ViewContext);

            // The provider ignores its arguments and always returns the unit created just above.
            _bingoRoomFlowBuilder.EndRoundFlowBuilder
                .WithOverlapUnit(
                    unitProvider: (c, t) => unit,
                    priority: EndRoundFlowStepPriority.ShowWheelOfOffers);
        }
    }
}
