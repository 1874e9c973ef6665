/*
 * Holds the event sources for the PvP flow, so that publishers and subscribers sharing one
 * aggregator share the same sources. The top-level sources carry flow requests such as starting a
 * duel or opening the lobby. The nested Duel group carries in-duel events: card updates, daubs,
 * bingo calls and blocking. Every source is a readonly field created once per aggregator, so
 * subscriptions are never lost by replacing a source.
 */
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;
using Core.Events;

namespace BB.Features.Pvp.Core
{
    internal class PvpEventAggregator
    {
        public readonly PvpDuelEventAggregator Duel;
        public readonly EventSource DuelStartingStateCompleted = new EventSource();
        public readonly EventSource StartDuelRequested = new EventSource();
        public readonly EventSource CloseMinigameRequested = new EventSource();
        public readonly AsyncEventSource OpenLobbyRequested = new AsyncEventSource();
        public readonly EventSource StartLobbyFlowRequested = new EventSource();

        public PvpEventAggregator()
        {
            // Each aggregator gets its own nested duel group, so two aggregators never share duel
            // events.
            Duel = new PvpDuelEventAggregator();
        }

        public class PvpDuelEventAggregator
        {
            /// <summary>
            /// User and opponent card updates use separate sources with the same
            /// PvpUpdatedCardModel payload, although the model also carries IsUserCard.
            /// </summary>
            public readonly AsyncEventSource<PvpUpdatedCardModel> UserCardUpdated = new AsyncEventSource<PvpUpdatedCardModel>();
            public readonly AsyncEventSource<PvpUpdatedCardModel> OpponentCardUpdated = new AsyncEventSource<PvpUpdatedCardModel>();
            /// <summary>
            /// A normal daub request carries a PvpSquareDaubedModel, while a bad daub carries the
            /// square view component itself.
            /// </summary>
            public readonly EventSource<PvpSquareDaubedModel> SquareDaubRequested = new EventSource<PvpSquareDaubedModel>();
            public readonly AsyncEventSource<IPvpSquareComponent> SquareBadDaubRequested = new AsyncEventSource<IPvpSquareComponent>();
            public readonly EventSource BingoCallRequested = new EventSource();
            public readonly EventSource BlockOpponentRequested = new EventSource();
            public readonly EventSource UnblockOpponentRequested = new EventSource();
            public readonly AsyncEventSource<UserBlockingType> UserBlocked = new AsyncEventSource<UserBlockingType>();
            public readonly AsyncEventSource GoodBingoCalled = new AsyncEventSource();
            public readonly AsyncEventSource OpponentBingoCalled = new AsyncEventSource();
        }
    }
}
