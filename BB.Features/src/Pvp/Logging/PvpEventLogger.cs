/*
 * Sends PVP lobby analytics to the event stream: event opened, event closed and lobby loaded. It
 * also times arena purchases through a disposable scope. The sends are not awaited.
 */
using System;
using BB.Features.Pvp.Core;
using EventStream;
using Monosyne.Utils;

namespace BB.Features.Pvp.Logging
{
    internal class PvpEventLogger : IPvpEventLogger
    {
        private readonly IPvpDataContext _context;
        private readonly IEventStream _eventStream;

        public PvpEventLogger(
            IPvpDataContext context,
            IEventStream eventStream)
        {
            _context = context;
            _eventStream = eventStream;
        }
        
        public void LogEventOpened()
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_EVENT_OPENED());
        }

        public void LogEventClosed()
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_EVENT_CLOSED());
        }

        public void LogLobbyOpened()
        {
            _eventStream.SendAsync(GeneratedEvents.PVP_LOBBY_LOADED());
        }

        /// <summary>
        /// Starts timing when called and sends PVP_ARENA_PURCHASED when the returned object is
        /// disposed. If disposed 2.5 seconds later, durationSec is 2.5.
        /// </summary>
        public IDisposable LogPurchaseArena(int arenaId)
        {
            var startTime = Time.Now;
            
            return new DisposableSource(() =>
            {
                var timeSpentInSeconds = (float) (Time.Now - startTime).TotalSeconds;
                // The game id is read when the scope is disposed, not when it starts, and falls
                // back to N\A without a current duel or matching.
                var gameId = _context.Event.CurrentDuel?.Matching?.GameId ?? "N\\A";
                _eventStream.SendAsync(GeneratedEvents.PVP_ARENA_PURCHASED(
                    arenaId: arenaId,
                    gameId: gameId,
                    durationSec: timeSpentInSeconds));
            });
        }
    }
}
