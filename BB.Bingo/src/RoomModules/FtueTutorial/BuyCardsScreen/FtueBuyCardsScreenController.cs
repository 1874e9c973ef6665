/*
 * Hosts the buy-cards-screen tutorial for a room session. On start it creates
 * FtueBcsTutorialController as its child and subscribes to the user-round-starting and
 * round-summary events. When the player's round starts, it reports an impression and removes the
 * tutorial controller. A round summary only reports an analytics impression. Stopping drops both
 * subscriptions, and the tutorial controller is not removed there.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.FtueTutorial.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Analytics;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    internal class FtueBuyCardsScreenController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IFtueAnalytics _analytics;

        private FtueBcsTutorialController _bcsController;

        public FtueBuyCardsScreenController(ICreateControllerCommand createControllerCommand,
            BingoEventAggregator eventAggregator, IFtueAnalytics analytics)
        {
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
            _analytics = analytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // The tutorial controller is created first, so it already exists when the round events
            // below arrive.
            _bcsController = _createControllerCommand.CreateAndAddController<FtueBcsTutorialController>(this);

            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
        }

        private void OnUserRoundStarting()
        {
            _analytics.SendBcsRoundStartImpression();
            // Removes the tutorial once the player's round begins, so the tutorial does not stay
            // active during play.
            RemoveController(_bcsController, true);
        }

        private void OnRoundSummaryStarted()
        {
            _analytics.SendBcsRoundSummaryImpression();
        }
    }
}
