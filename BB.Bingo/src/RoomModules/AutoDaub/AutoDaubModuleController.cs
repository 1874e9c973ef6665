/*
 * Turns on auto-daub for a round's cards when turbo mode is active or the city has a happy-hour
 * event. When cards load, it creates one child card controller per card with a computed daub delay
 * and keeps track of them. When a reward arrives, it removes them all. The handlers are subscribed
 * in OnStart and removed in OnStop.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.AutoDaub.Common;
using BB.Bingo.RoomModules.AutoDaub.Round;
using BB.Commands;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Events;
using BB.Features.CityEvents.Models;

namespace BB.Bingo.RoomModules.AutoDaub
{
    internal class AutoDaubModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IAutoDaubInfoProvider _autoDaubInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICityEventsProvider _cityEventsProvider;

        /// <summary>
        /// Card controllers created since the last reward; each card load adds to the list and each
        /// reward empties it.
        /// </summary>
        private readonly List<AutoDaubCardController> _autoDaubControllers = new List<AutoDaubCardController>();

        public AutoDaubModuleController(
                BingoEventAggregator bingoEventAggregator,
                System.Func<int, ICityEventsProvider> cityEventsProviderFactory,
                IBingoSession bingoSession,
                IAutoDaubInfoProvider autoDaubInfoProvider,
                ICreateControllerCommand createControllerCommand
        ) {
            _bingoEventAggregator = bingoEventAggregator;
            _autoDaubInfoProvider = autoDaubInfoProvider;
            _createControllerCommand = createControllerCommand;
            // The events provider is fixed to the session's city when the controller is
            // constructed.
            _cityEventsProvider = cityEventsProviderFactory.Invoke(bingoSession.City.Id);
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RewardReceived.Subscribe(OnRewardReceived);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RewardReceived.Unsubscribe(OnRewardReceived);
        }

        protected override void OnDispose()
        {
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards) {

            // Either turbo mode or any happy-hour event is enough; with neither, no controllers
            // are created for these cards.
            if (_autoDaubInfoProvider.IsTurboModeActive || _cityEventsProvider.CheckEventExist(RoomEventTypes.HappyHour))
            {
                ActivateAutoDaubControllers(cards);
            }
        }

        private void OnRewardReceived(BBRewardSummaryDataModel model)
        {
            DeactivateAutoDaubControllers();
        }

        private void ActivateAutoDaubControllers(IReadOnlyList<IBingoCard> cards)
        {
            foreach (var card in cards) {

                var controllerParams = new AutoDaubCardController.Parameters(card, GetAutoDaubDelayMs());

                // Each card gets its own controller, created as a child of this one with its view
                // context and canvas.
                var controller = _createControllerCommand.CreateAndAddController<AutoDaubCardController, AutoDaubCardController.Parameters>(this, controllerParams, null, ViewContext, Canvas); 
                _autoDaubControllers.Add(controller);
            }
        }

        private void DeactivateAutoDaubControllers()
        {
            // Each child is removed through the base controller, and then the list is emptied for
            // the next card load.
            _autoDaubControllers.ForEach(c => RemoveController(c));
            _autoDaubControllers.Clear();
        }

        private int GetAutoDaubDelayMs()
        {
            // Turbo mode takes priority, and its ball call delay is used as it is. Otherwise the
            // shortest happy-hour auto_daub_delay_secs is turned into milliseconds: events with 3
            // and 5 seconds give 3000 ms. With no event, DefaultIfEmpty makes the result 0.
            if (!_autoDaubInfoProvider.IsTurboModeActive)
            {
                return _cityEventsProvider
                        .GetEvents(RoomEventTypes.HappyHour)
                        .Select(e => (int)e.GetEvent<AutoDaubEvent>() !.auto_daub_delay_secs)
                        .DefaultIfEmpty()
                        .Min() * 1000;
            }
            return _autoDaubInfoProvider.TurboModeModel.BallCallDelayMs;
        }
    }
}
