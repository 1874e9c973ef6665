/*
 * Logs event and lobby openings. Arena purchase logging returns an IDisposable handle for the
 * given arena id.
 */
using System;

namespace BB.Features.Pvp.Logging
{
    internal interface IPvpEventLogger
    {
        void LogEventOpened();
        void LogEventClosed();
        void LogLobbyOpened();
        IDisposable LogPurchaseArena(int arenaId);
    }
}
