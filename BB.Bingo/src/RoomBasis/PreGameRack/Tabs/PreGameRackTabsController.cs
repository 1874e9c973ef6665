/*
 * Controls the pre-game rack tabs and picks between a card purchase tab and a bundle purchase tab.
 * It also adds a mods controller and watches for a round that fails to start on time. Tab
 * controllers are built by type through the controller factory from a fixed key-to-type map. While
 * the controller is started, it listens to the room's round timer. When the timer reaches the
 * control second and the user is waiting for the round, a countdown is armed. When that countdown
 * stops, an error is reported if the round still is not playing.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.Mods;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards;
using BB.Bingo.Common.Session;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.BingoGame;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Utils;
using Ioc;
using Monosyne;

namespace BB.Bingo.RoomBasis.PreGameRack.Tabs
{
    internal class PreGameRackTabsController : MultiTabControllerWithResultBase<PurchaseCardsTypes>
    {
        /// <summary>
        /// Round-timer value, in seconds, at which the start-timeout check is armed.
        /// </summary>
        private const int ControlTimeToRoundS = 3;
        /// <summary>
        /// Time after arming, in milliseconds, at which the countdown target is set.
        /// </summary>
        private const int CriticalDelayBeforeRoundStartMs = 6000;

        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IControllerFactory _controllerFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSession _bingoSession;
        private readonly IErrorHandler _errorHandler;
        private readonly Countdown _roundStartCountdown;

        public PreGameRackTabsController(
            Game game,
            BingoEventAggregator eventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IControllerFactory controllerFactory,
            ICreateControllerCommand createControllerCommand,
            IBingoSession bingoSession,
            IErrorHandler errorHandler) : base(new PreGameConfigurationsProvider())
        {
            _eventAggregator = eventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _controllerFactory = controllerFactory;
            _createControllerCommand = createControllerCommand;
            _bingoSession = bingoSession;
            _errorHandler = errorHandler;

            _roundStartCountdown =
                new Countdown(game.FramePulse, 1000, 1000);
        }

        /// <summary>
        /// Only these two keys are mapped, so GetControllerBuilder throws KeyNotFoundException for
        /// any other tab key.
        /// </summary>
        private static readonly Dictionary<PurchaseCardsTypes, Type>
            TabKeyToControllerTypeMapper =
                new Dictionary<PurchaseCardsTypes, Type>
                {
                    {PurchaseCardsTypes.PurchaseCards, typeof(PurchaseCardsController)},
                    {PurchaseCardsTypes.PurchaseBundles, typeof(PurchaseBundlesController)},
                };

        protected override void OnInitialize()
        {
            _createControllerCommand
                .CreateAndAddController<PreGameRackModsController>(this, null, ViewContext, Canvas);

            // The bundles tab opens first when the module info provider reports its module active;
            // otherwise the cards tab opens first.
            ActivateInitialTab(_bffModuleInfoProvider.IsActive
                ? PurchaseCardsTypes.PurchaseBundles
                : PurchaseCardsTypes.PurchaseCards);
        }

        protected override IControllerBuilder GetControllerBuilder(PurchaseCardsTypes tabKey, bool isInitial)
        {
            return _controllerFactory.CreateExByType<ControllerBase>(TabKeyToControllerTypeMapper[tabKey])
                .WithCanvas(Canvas).WithContext(ViewContext);
        }

        /// <summary>
        /// Subscriptions are made on start and removed in reverse order on stop, so no timer or
        /// countdown callback runs while the controller is stopped.
        /// </summary>
        protected override void OnStart()
        {
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);
            _roundStartCountdown.Stopped += CheckRoundStarted;
        }

        protected override void OnStop()
        {
            _roundStartCountdown.Stopped -= CheckRoundStarted;
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
        }

        protected override void OnDisposeInternal()
        {
            // The countdown is disposed only here, after OnStop has already detached
            // CheckRoundStarted.
            _roundStartCountdown.Dispose();
        }

        /// <summary>
        /// Reports error 1012 only when the round is not in the Playing state and this controller is
        /// still alive.
        /// </summary>
        private void CheckRoundStarted(TimeSpan timeSpan)
        {
            if (_bingoSession.Round.State != BingoRoundState.Playing && IsControllerAlive)
            {
                _errorHandler.Handle(new ReportableError(1012, "Round start timeout check failed (3sec)", null)
                    .WithIxtalorErrorContextBase());
            }
        }

        private void OnRoundTimerUpdate(int time)
        {
            // Only a user in WaitForStart arms the check; spectators or users in other states
            // never trigger the error.
            if (_bingoSession.Round.UserState != BingoUserState.WaitForStart)
            {
                return;
            }

            // Example: the round timer ticks to 3 while the user waits, so the countdown is
            // started with a target 6000 ms from now. When it stops, CheckRoundStarted reports
            // error 1012 unless the round state is Playing by then.
            if (time == ControlTimeToRoundS)
            {
                _roundStartCountdown.Start(Time.Now.AddMilliseconds(CriticalDelayBeforeRoundStartMs));
            }
        }
    }
}
