/*
 * Sends the user's bingo calls and square daubs through the duel communication service. Between
 * OnStart and OnStop it listens for BingoCallRequested and SquareDaubRequested on the aggregator.
 * For each one it sends a BINGO_CALL or DAUB message with the user and round ids read from the
 * data context at send time.
 */
using BB.Controllers;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Requests;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpCardsCommunicatorController : ControllerBase
    {
        private readonly PvpEventAggregator              _eventAggregator;
        private readonly IPvpDataContext                 _context;
        private readonly IPvpDuelCommunicationService     _communicationService;

        public PvpCardsCommunicatorController(PvpEventAggregator eventAggregator, IPvpDataContext context, IPvpDuelCommunicationService communicationService)
        {
            _eventAggregator      = eventAggregator;
            _context              = context;
            _communicationService = communicationService;
        }


        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        /// <summary>
        /// Subscriptions start here and end in OnStop, so requests raised before start or after
        /// stop are not sent.
        /// </summary>
        protected override void OnStart()
        {
            _eventAggregator.Duel.BingoCallRequested.Subscribe(OnBingoCallRequested);
            _eventAggregator.Duel.SquareDaubRequested.Subscribe(OnSquareDaubRequested);
        }

        protected override void OnStop()
        {
            _eventAggregator.Duel.BingoCallRequested.Unsubscribe(OnBingoCallRequested);
            _eventAggregator.Duel.SquareDaubRequested.Unsubscribe(OnSquareDaubRequested);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The round id comes from the duel that is current when the request fires, not from the
        /// duel at subscription time.
        /// </summary>
        private void OnSquareDaubRequested(PvpSquareDaubedModel square)
        {
            _communicationService.Send("DAUB", new PvpSquareDaubRequest
            {
                index   = square.Index,
                roundId = _context.Event.CurrentDuel.Id,
                userId  = _context.Event.User.UserId
            });
        }

        /// <summary>
        /// One message is sent per BingoCallRequested; the bingo button blocks itself on click,
        /// which limits repeated requests.
        /// </summary>
        private void OnBingoCallRequested()
        {
            _communicationService.Send("BINGO_CALL", new PvpBingoCallRequest
            {
                userId   = _context.Event.User.UserId,
                roundId  = _context.Event.CurrentDuel.Id
            });
        }
    }
}
